/*
 * Lets the user edit the energy calibration of one spectrum: a grid of channel/energy pairs, a
 * fit-order combo, a read-only coefficient grid, and a chart of the points with the fitted
 * polynomial curve. Setting EditSpectrum subscribes to that spectrum's CalibrationChanged event
 * and calls readCalibrationData, which fills the grid and _points, refits the curve and lists the
 * coefficients. Edits to the grid or the combo call writeCalibrationData, which resolves
 * near-duplicate points through a dialog, stores the points and fit order on the spectrum, and
 * then reads them back. IgnoreEditEvents stops that read-back from triggering another write, and
 * the CalibrationChanged handler is detached while a write is in progress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Chart;

using USBSpect.Controls;
using System.Drawing;

namespace USBSpect.Controls
{
    /// <summary>
    /// A WinForms user control that holds its designer layout in the same class; most actions also
    /// go through the global USBSpectrometer.USBSpectrometerInstance.
    /// </summary>
    public class CalibrationControl : UserControl
    {
        /// <summary>
        /// The color used for information text in controls for the logging.
        /// </summary>
        public static Color COLOR_INFOTEXT = Color.DarkGreen;

        /// <summary>
        /// The color used for error (alarm)  texts in controls for the logging.
        /// </summary>
        public static Color COLOR_ERRORTEXT = Color.Red;

        /// <summary>
        /// The color used for default texts in controls for the logging.
        /// </summary>
        public static Color COLOR_CONTROLTEXT = SystemColors.ControlText;

        /// <summary>
        /// Passed to inputGrid.SetData on every read as the point limit for the calibration grid.
        /// </summary>
        public const int MAX_NUMBER_CALPOINTS = 40; //!< Max Value of Calibration points
        /// <summary>
        /// writeToLabelText tests only for STATUSBAR_DISPLAYERROR; any other action value gets the
        /// info colour.
        /// </summary>
        public const int STATUSBAR_DISPLAYTEXT = 1; //!< Display Message type 1 for the Calibration controls
        public const int STATUSBAR_DISPLAYERROR = 2; //!< Display Message type 2 for the Calibration controls
        public const int FORMTEXT_DISPLAYTEXT = 1; //!< Display Message type 1 for the Calibration controls
        public const int FORMTEXT_DISPLAYERROR = 2; //!< Display Message type 2 for the Calibration controls

        /// <summary>
        /// The same instance is the custom function of the red curve on the chart, so replacing its
        /// coefficients in updateCalibrationGraph changes the drawn curve.
        /// </summary>
        private PolynomialEnergyPlotter _energyPlottingFunction;

        /// <summary>
        /// Calibration points read from the edited spectrum
        /// </summary>
        private List<EnergyCalibration.CalibrationPoint> _points = new List<EnergyCalibration.CalibrationPoint>();
        /// <summary>
        /// True while readCalibrationData repopulates the grid and combo, so the change events this
        /// raises do not write the data straight back to the spectrum.
        /// </summary>
        private bool IgnoreEditEvents { get; set; }

        /// <summary>
        /// The Plotting function that calculates the curve between the calibration points when plotted
        /// </summary>
        public class PolynomialEnergyPlotter : ISimpleFunction
        {
            /// <summary>
            /// Evaluates c0 + c1·x + c2·x² + … over the whole coefficient array; e.g. {1, 2, 0.5}
            /// at x = 4 gives 1 + 8 + 0.5·16 = 17. Indices 0 and 1 are read without a check, so the
            /// array must hold at least two values.
            /// </summary>
            public double Calculate(double x)
            {
                double energy = FittingCoefficients[0] + FittingCoefficients[1] * x;
                for (int i = 2; i < FittingCoefficients.Length; ++i)
                {
                    energy += FittingCoefficients[i] * Math.Pow(x, i);
                }
                return energy;
            }

            /// <summary>
            /// Starts as two zeros, so the curve is the line y = 0 until a fit assigns
            /// coefficients.
            /// </summary>
            public double[] FittingCoefficients { get; set; } = new double[2];
        }

        /// <summary>
        /// Initializes a new instance of the CalibrationControl class.
        /// </summary>
        public CalibrationControl()
        {
            InitializeComponent();

            // The fitted curve is added to the chart before the early return below, so it is
            // present even when no spectrometer instance exists.
            YFunction fittingCurve = new YFunction();
            fittingCurve.LineStyle.Color = System.Drawing.Color.Red;
            _energyPlottingFunction = new PolynomialEnergyPlotter();
            fittingCurve.CustomFunction = _energyPlottingFunction;
            xyPlotCalibration.ChartGroups.Group0.ChartData.FunctionsList.Add(fittingCurve);

            // Without a spectrometer instance the title, fit-order choices and grid event hook are
            // left unset.
            if (USBSpectrometer.USBSpectrometerInstance == null)
            {
                return;
            }
            Text = ProgramInformation.NameText + " Calibration";

            orderOfFitCombo.DisplayMember = "Key";
            orderOfFitCombo.ValueMember = "Value";
            // Choices are "Linear" for 1 and "2" to "7" for 2 to 7; SelectedValue therefore yields
            // the int order that writeCalibrationData stores.
            var orderOfFit = new List<KeyValuePair<string, int>>();
            orderOfFit.Add(new KeyValuePair<string, int>("Linear", 1));
            for (int i = 2; i < 8; ++i)
            {
                orderOfFit.Add(new KeyValuePair<string, int>(i.ToString(), i));
            }
            orderOfFitCombo.DataSource = orderOfFit;

            // Every change in the point grid goes to inputGrid_OnChanged, which decides whether to
            // write.
            inputGrid.DataChanged += inputGrid_OnChanged;
            // The coefficient grid only displays values computed from the fit.
            coefficientGrid.IsReadOnly = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control can respond to user interaction.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return inputGrid.Enabled;
            }
            // Toggles the toolbar buttons and combo; the point grid becomes read-only rather than
            // disabled, which also makes inputGrid_OnChanged skip writing. The coefficient grid
            // stays read-only either way, and the chart header shows only while editing is off.
            set
            {
                addCursorPointButton.Enabled = value;
                deletePointButton.Enabled = value;
                clearAllButton.Enabled = value;
                copyCalibrationFromButton.Enabled = value;
                inputGrid.IsReadOnly = !value;
                coefficientGrid.IsReadOnly = true;
                orderOfFitCombo.Enabled = value;
                xyPlotCalibration.Header.Visible = !value;
            }
        }

        private Spectrum _spectrum;

        public Spectrum EditSpectrum
        {
            get
            {
                return _spectrum;
            }
            set
            {
                // Nothing happens when the same spectrum is assigned again; otherwise the handler
                // moves from the old calibration to the new one, so the old spectrum no longer
                // refreshes this control.
                if (_spectrum != value)
                {
                    if (_spectrum != null)
                    {
                        _spectrum.energyCalib.CalibrationChanged -= energyCalibration_CalibrationChanged;
                    }
                    _spectrum = value;

                    if (_spectrum != null)
                    {
                        _spectrum.energyCalib.CalibrationChanged += energyCalibration_CalibrationChanged;
                    }
                    readCalibrationData();
                    updateCalibrationGraph();
                }
            }
        }

        /// <summary>
        /// Channel position of the main cursor, used as the channel of a new point.
        /// </summary>
        private int MainCursorIndex
        {
            get
            {
                return USBSpectrometer.USBSpectrometerInstance.MainCursorIndex;
            }
        }

        /// <summary>
        /// Raised when the spectrum's calibration changes outside a write from this control;
        /// reloads the grid, coefficients and chart.
        /// </summary>
        private void energyCalibration_CalibrationChanged(Object sender, EventArgs e)
        {
            readCalibrationData();
            updateCalibrationGraph();
        }

        /// <summary>
        /// Marks the spectrum dirty so its display picks up the new calibration; does nothing
        /// without a spectrum.
        /// </summary>
        private void InvalidatePlot()
        {
            if (EditSpectrum != null)
            {
                EditSpectrum.SetDirty();
            }
        }

        /// <summary>
        /// Adds a row for the current cursor index to the end of the input grid
        /// </summary>
        private void buttonAddCursorPoint_Click(object sender, EventArgs e)
        {
            // Only the channel is supplied, so the energy cell of the new row starts empty.
            inputGrid.AddData(new double?[] { MainCursorIndex });
            defaultFocus();
        }

        /// <summary>
        /// Resets all points that have been energy calibrated.
        /// </summary>
        private void buttonClearAllPoints_Click(object sender, System.EventArgs e)
        {
            // Two confirmations guard the reset; cancelling either leaves the grid and spectrum
            // untouched.
            if(MessageBox.Show(
                "Resetting the calibration will delete all calibration points. Continue?",
                "Confirm Reset",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation) == DialogResult.Cancel)
            {
                return;
            }

            if (USBSpectrometer.USBSpectrometerInstance.IsUsedInAggregation(EditSpectrum))
            {
                if (MessageBox.Show(
                    "Removing the calibration from this measurement will also remove it from all aggregate spectra. Continue?",
                    "Remove from aggregates?",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    return;
                }
            }

            // After the spectrum calibration is reset, writeCalibrationData stores the now-empty
            // grid, and may ask the aggregate question again if the spectrum is still reported as
            // aggregated.
            inputGrid.Clear();
            EditSpectrum.resetEnergyCalibration();
            InvalidatePlot();
            writeCalibrationData();
            defaultFocus();
        }

        /// <summary>
        /// Deletes the currently selected input from the input grid
        /// </summary>
        private void buttonDeletePoint_Click(object sender, System.EventArgs e)
        {
            // Removes the selected grid row and flags the spectrum for redraw.
            inputGrid.DeleteRow();
            InvalidatePlot();
            defaultFocus();
        }

        /// <summary>
        /// Read calibration data from the edited spectrum into the grid
        /// </summary>
        private void readCalibrationData()
        {
            // Suppress handling changes to the UI by code/database
            IgnoreEditEvents = true;

            // _points mirrors the spectrum's stored points and feeds the chart and fit; grid edits
            // only reach it after a write and the read that follows it.
            _points.Clear();

            var columnDesc = new CalibrationInputGrid.ColumnDesc[]
            {
                new CalibrationInputGrid.ColumnDesc() { Title="Channel", Format="0.00" },
                new CalibrationInputGrid.ColumnDesc() { Title="Energy", Format="0.00" },
            };

            var data = new List<double?[]>();

            if (EditSpectrum != null)
            {
                // Setting the combo value raises SelectedIndexChanged, which the flag set above
                // turns into a no-op.
                orderOfFitCombo.SelectedValue = EditSpectrum.energyCalib.FitOrder;

                foreach (EnergyCalibration.CalibrationPoint item in EditSpectrum.energyCalib.Points)
                {
                    data.Add(new double?[] { item.Channel, item.Energy });
                    _points.Add(item);
                }
            }

            // Loads the channel and energy rows with MAX_NUMBER_CALPOINTS as the point limit.
            inputGrid.SetData(columnDesc, data.ToArray(), true, MAX_NUMBER_CALPOINTS, 1);

            updateCalibrationGraph();
            UpdateCoefficients();

            IgnoreEditEvents = false;
        }

        /// <summary>
        /// Lists each fitted coefficient in its own row (exponential format, five decimals) and
        /// builds the matching formula label.
        /// </summary>
        private void UpdateCoefficients()
        {
            // Lookup tables indexed directly by coefficient index, covering digits 0 to 9.
            string[] subscript = new string[] { "₀", "₁", "₂", "₃", "₄", "₅", "₆", "₇", "₈", "₉" };
            string[] superscript = new string[] { "⁰", "¹", "²", "³", "⁴", "⁵", "⁶", "⁷", "⁸", "⁹" };

            var columnDesc = new CalibrationInputGrid.ColumnDesc[]
            {
                new CalibrationInputGrid.ColumnDesc() { Title="Value", Format="E5" },
            };

            var data = new List<double?[]>();

            // With no spectrum an empty array is used, giving an empty coefficient grid.
            foreach (double coeff in EditSpectrum?.energyCalib.FittingCoefficients ?? new double[0])
            {
                data.Add(new double?[] { coeff });
            }
            coefficientGrid.SetData(columnDesc, data.ToArray(), true, data.Count, 0);

            // The first two terms are always printed; e.g. three coefficients give "E = c₀ + c₁x +
            // c₂x²".
            StringBuilder sb = new StringBuilder("E = c₀ + c₁x");

            for (int i = 2; i < (EditSpectrum?.energyCalib.FittingCoefficients.Length ?? 0); ++i)
            {
                sb.AppendFormat(" + c{0}x{1}", subscript[i], superscript[i]);
            }
            coefficientNotationLabel.Text = sb.ToString();
        }

        /// <summary>
        /// Write calibration data from the grid to the edited spectrum
        /// </summary>
        private void writeCalibrationData()
        {
            // Without a spectrum there is nowhere to write.
            if (EditSpectrum == null)
            {
                return;
            }
            // Detached so the changes below do not call back into readCalibrationData mid-write;
            // reattached at the end.
            EditSpectrum.energyCalib.CalibrationChanged -= energyCalibration_CalibrationChanged;
            EditSpectrum.energyCalib.FitOrder = (int)orderOfFitCombo.SelectedValue;

            // Grab valid rows
            List<double[]> rows = new List<double[]>(inputGrid.GetValidRows());

            List<double[]> checkedRows = new List<double[]>();

            // Each pass takes the last remaining row and compares it with every earlier row. Two
            // rows conflict when their channels or their energies differ by less than 1. Choosing
            // First in the dialog drops the earlier row and keeps the new one; the other choice
            // drops the new row. The last row then leaves the list, so checkedRows ends up in
            // reverse grid order.
            while (rows.Count > 0)
            {
                double[] lastRow = rows.Last();

                bool needRemove = true;

                int i = 0;
                // Example: rows (100, 662), (100.5, 1173), (200, 1332). (200, 1332) has no
                // conflict and is kept; (100.5, 1173) conflicts on channel (0.5 < 1) with (100,
                // 662), and choosing First removes (100, 662).
                while (i < rows.Count - 1)
                {
                    if (Math.Abs(rows[i][0] - lastRow[0]) < 1 || Math.Abs(rows[i][1] - lastRow[1]) < 1)
                    {
                        string newPoint = string.Format("Channel {0}, Energy {1}keV", lastRow[0], lastRow[1]);
                        string existingPoint = string.Format("Channel {0}, Energy {1}keV", rows[i][0], rows[i][1]);

                        CalibrationConflictForm form = new CalibrationConflictForm(newPoint, existingPoint);
                        form.ShowDialog();
                        if (form.SelectedOption == CalibrationConflictForm.Options.First)
                        {
                            rows.Remove(rows[i]);
                            // i is not advanced after a removal because the next row has shifted
                            // into index i.
                            continue;
                        }
                        else
                        {
                            needRemove = false;
                            break;
                        }
                    }
                    i++;
                }
                if (needRemove)
                {
                    checkedRows.Add(lastRow);
                }

                // Removals happen only at indices below the last, so the row examined in this pass
                // is still the last element.
                rows.RemoveAt(rows.Count() - 1);
            }

            // Fewer than two points yields a calibration that cannot be used; if the spectrum is
            // aggregated the user must confirm, and cancelling reloads the grid from the unchanged
            // spectrum.
            if (checkedRows.Count < 2
                && USBSpectrometer.USBSpectrometerInstance.IsUsedInAggregation(EditSpectrum))
            {
                if (MessageBox.Show(
                    "Changing the calibration will result in an invalid energy calibration for this measurement. This will remove it from all aggregate spectra. Continue?",
                    "Remove from aggregates?",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    readCalibrationData();
                    return;
                }
            }

            // The stored points are replaced as a whole by the deduplicated rows.
            EditSpectrum.energyCalib.Points.Clear();
            foreach (double[] row in checkedRows)
            {
                EditSpectrum.energyCalib.Points.Add(new EnergyCalibration.CalibrationPoint() { Channel = row[0], Energy = row[1] });
            }

            EditSpectrum.energyCalib.IsSaved = false;

            // For PHDDT spectra the detector's last-calibrated time is stamped and saved to the
            // database.
            if (EditSpectrum.SpectrumType == SpectrumType.PHDDT)
            {
                var detector = DeviceMgr.Instance.GetDetector(_spectrum.DetectorID);
                detector.LastCalibrated = DateTime.Now;
                detector.SaveToDB();
            }

            // Reloading shows the deduplicated points and refreshes _points, the curve and the
            // coefficients; IgnoreEditEvents keeps this from writing again.
            readCalibrationData();
            InvalidatePlot();
            EditSpectrum.energyCalib.CalibrationChanged += energyCalibration_CalibrationChanged;
        }

        /// <summary>
        /// Update the calibration graph chart with current data
        /// </summary>
        private void updateCalibrationGraph()
        {
            //Create channel and energy arrays and min/max values
            double[] channels = _points
                .Select(x => x.Channel)
                .ToArray();

            double[] energies = _points
                .Select(x => x.Energy)
                .ToArray();

            //Set axes to fixed range with 10% margin
            if (_points.Count > 0)
            {
                // Each axis gets a margin of 10 % of the data range, truncated and at least 1.
                // Channels 100 to 1100 give a margin of 100, so the axis runs 0 to 1200; a range
                // of 5 gives 0.5, truncated to 0, so the margin becomes 1.
                double minimumX = channels.Min();
                double maximumX = channels.Max();

                //Math.Max to ensure at least 1 unit margin. Prevents charting issues when data
                //contains identical channel values
                double margin = Math.Max(Math.Truncate((maximumX - minimumX) * 0.1), 1);

                xyPlotCalibration.ChartArea.AxisX.Min = minimumX - margin;
                xyPlotCalibration.ChartArea.AxisX.Max = maximumX + margin;

                double minimumY = energies.Min();
                double maximumY = energies.Max();

                margin = Math.Max(Math.Truncate((maximumY - minimumY) * 0.1), 1);

                xyPlotCalibration.ChartArea.AxisY.Min = minimumY - margin;
                xyPlotCalibration.ChartArea.AxisY.Max = maximumY + margin;
            }
            else
            {
                // With no points the axes fall back to channels 0 to 4095 and energies 0 to 1.
                xyPlotCalibration.ChartArea.AxisX.Min = 0;
                xyPlotCalibration.ChartArea.AxisX.Max = 4095;

                xyPlotCalibration.ChartArea.AxisY.Min = 0;
                xyPlotCalibration.ChartArea.AxisY.Max = 1;
            }

            if (EditSpectrum != null)
            {
                //Create and apply new function delegate
                renbelix.dotnet.PolyFit fitter = new renbelix.dotnet.PolyFit();
                // Fits a polynomial of the spectrum's FitOrder through the stored points; the
                // returned coefficients are what PolynomialEnergyPlotter evaluates.
                fitter.Calculate(_points.Select(x => x.Channel).ToArray(), _points.Select(x => x.Energy).ToArray(), EditSpectrum.energyCalib.FitOrder);

                _energyPlottingFunction.FittingCoefficients = fitter.GetCoefficients();
            }

            // The first series shows the raw points as channel/energy pairs.
            xyPlotCalibration.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(channels);
            xyPlotCalibration.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(energies);
        }

        /// <summary>
        /// Set the default focus of the calibration control
        /// </summary>
        private void defaultFocus()
        {
            inputGrid.Focus();
        }

        /// <summary>
        /// This method writes to the information label of the object with the required color format
        /// </summary>
        /// <param name="labelobject">reference of the object to write text</param>
        /// <param name="text">string to be displayed</param>
        /// <param name="action">type of string to be displayed: error text for STATUSBAR_DISPLAYERROR, information text otherwise</param>
        public void writeToLabelText(Label labelobject, string text, int action)
        {
            // STATUSBAR_DISPLAYERROR gives red text; any other action gives green. Invalidate
            // forces a repaint afterwards.
            switch (action)
            {
                case STATUSBAR_DISPLAYERROR:
                    labelobject.ForeColor = COLOR_ERRORTEXT;
                    labelobject.Text = text;
                    break;
                default:
                    labelobject.ForeColor = COLOR_INFOTEXT;
                    labelobject.Text = text;
                    break;
            }
            labelobject.Invalidate();
        }

        /// <summary>
        /// Rebuilt on every opening, so the list tracks the current graphs. It offers every other
        /// graph whose spectrum has a calibration and is not a tagged spectrum, and each item's Tag
        /// carries that calibration.
        /// </summary>
        private void copyCalibrationFromButton_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripDropDown dropDown = new ToolStripDropDown();

            foreach (GammaGraph graph in USBSpectrometer.USBSpectrometerInstance.GammaArray)
            {
                if (graph.Spectrum != _spectrum
                    && graph.Spectrum.energyCalib != null
                    && graph.Spectrum.SpectrumType != SpectrumType.TaggedSpectrum)
                {
                    ToolStripItem item = new ToolStripButton(graph.Name);
                    item.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    item.Tag = graph.Spectrum.energyCalib;
                    dropDown.Items.Add(item);
                }
            }

            // A disabled placeholder keeps the menu from opening empty.
            if (dropDown.Items.Count == 0)
            {
                ToolStripItem item = new ToolStripButton("(None)");
                item.Enabled = false;
                dropDown.Items.Add(item);
            }

            // The copy is hooked on the drop-down itself: Mono raises no DropDownItemClicked on the
            // button for the items of a drop-down given to it, nor closes it for a clicked button.
            dropDown.ItemClicked += delegate { dropDown.Close(); };
            // Wired to the drop-down rather than the button, in line with the note above.
            dropDown.ItemClicked += copyCalibrationFromButton_DropDownItemClicked;
            copyCalibrationFromButton.DropDown = dropDown;
        }

        private void copyCalibrationFromButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (MessageBox.Show(
                "Copying the calibration will overwrite existing values. Continue?",
                "Confirm Copy",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation) == DialogResult.Cancel)
            {
                return;
            }

            // The Tag set when the menu was built; the "(None)" entry is disabled and never gets
            // here.
            EnergyCalibration item = e.ClickedItem.Tag as EnergyCalibration;

            // Copies the chosen calibration into the edited spectrum's own calibration object.
            _spectrum.energyCalib.Copy(item);

            // PHDDT spectra get the same detector timestamp and save as in writeCalibrationData.
            if(_spectrum.SpectrumType == SpectrumType.PHDDT)
            {
                var detector = DeviceMgr.Instance.GetDetector(_spectrum.DetectorID);
                detector.LastCalibrated = DateTime.Now;
                detector.SaveToDB();
            }

            InvalidatePlot();
        }

        /// <summary>
        /// Only user edits are written: changes made during a read are skipped, and so is a grid
        /// made read-only by Enabled.
        /// </summary>
        private void inputGrid_OnChanged(CalibrationInputGrid sender)
        {
            if (!IgnoreEditEvents && !inputGrid.IsReadOnly)
            {
                writeCalibrationData();
            }
        }

        /// <summary>
        /// A new fit order is written and refitted immediately, except while a read is setting the
        /// combo.
        /// </summary>
        private void orderOfFitCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IgnoreEditEvents)
            {
                writeCalibrationData();
            }
        }

        #region "Component Designer generated code"

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer creates it, in which case it is disposed
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the toolbar sits on top and a filling panel holds the tab pages with
        /// both grids, the fit-order combo and the chart. Both grids are created editable here, and
        /// the constructor then makes the coefficient grid read-only.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addCursorPointButton = new System.Windows.Forms.ToolStripButton();
            this.deletePointButton = new System.Windows.Forms.ToolStripButton();
            this.clearAllButton = new System.Windows.Forms.ToolStripButton();
            this.copyCalibrationFromButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.exampleMenuListItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.energyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.containerPanel = new System.Windows.Forms.Panel();
            this.tabPageCtrl = new System.Windows.Forms.TabControl();
            this.channelEnergyPage = new System.Windows.Forms.TabPage();
            this.inputGrid = new CalibrationInputGrid();
            this.coefficientsPage = new System.Windows.Forms.TabPage();
            this.coefficientGrid = new CalibrationInputGrid();
            this.coefficientNotationLabel = new System.Windows.Forms.Label();
            this.orderOfFitCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.xyPlotCalibration = new C1.Win.C1Chart.C1Chart();
            this.toolStrip1.SuspendLayout();
            this.containerPanel.SuspendLayout();
            this.tabPageCtrl.SuspendLayout();
            this.channelEnergyPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inputGrid)).BeginInit();
            this.coefficientsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.coefficientGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xyPlotCalibration)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCursorPointButton,
            this.deletePointButton,
            this.clearAllButton,
            this.copyCalibrationFromButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(624, 25);
            this.toolStrip1.TabIndex = 38;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // addCursorPointButton
            // 
            this.addCursorPointButton.Image = USBSpect.Properties.Resources.Add;
            this.addCursorPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addCursorPointButton.Name = "addCursorPointButton";
            this.addCursorPointButton.Size = new System.Drawing.Size(118, 22);
            this.addCursorPointButton.Text = "Add Cursor Point";
            this.addCursorPointButton.Click += new System.EventHandler(this.buttonAddCursorPoint_Click);
            // 
            // deletePointButton
            // 
            this.deletePointButton.Image = USBSpect.Properties.Resources.Delete;
            this.deletePointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deletePointButton.Name = "deletePointButton";
            this.deletePointButton.Size = new System.Drawing.Size(91, 22);
            this.deletePointButton.Text = "Delete Point";
            this.deletePointButton.Click += new System.EventHandler(this.buttonDeletePoint_Click);
            // 
            // clearAllButton
            // 
            this.clearAllButton.Image = USBSpect.Properties.Resources.Delete;
            this.clearAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.Size = new System.Drawing.Size(55, 22);
            this.clearAllButton.Text = "Reset";
            this.clearAllButton.Click += new System.EventHandler(this.buttonClearAllPoints_Click);
            // 
            // copyCalibrationFromButton
            // 
            this.copyCalibrationFromButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyCalibrationFromButton.Image = USBSpect.Properties.Resources.Import;
            this.copyCalibrationFromButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyCalibrationFromButton.Name = "copyCalibrationFromButton";
            this.copyCalibrationFromButton.Size = new System.Drawing.Size(149, 22);
            this.copyCalibrationFromButton.Text = "Copy Calibration From...";
            this.copyCalibrationFromButton.ToolTipText = "Copy Calibration from another measurement";
            this.copyCalibrationFromButton.DropDownOpening += new System.EventHandler(this.copyCalibrationFromButton_DropDownOpening);
            // 
            // exampleMenuListItemToolStripMenuItem
            // 
            this.exampleMenuListItemToolStripMenuItem.Name = "exampleMenuListItemToolStripMenuItem";
            this.exampleMenuListItemToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.exampleMenuListItemToolStripMenuItem.Text = "Example Menu List Item";
            // 
            // channelColumn
            // 
            this.channelColumn.Name = "channelColumn";
            // 
            // energyColumn
            // 
            this.energyColumn.Name = "energyColumn";
            // 
            // containerPanel
            // 
            this.containerPanel.Controls.Add(this.tabPageCtrl);
            this.containerPanel.Controls.Add(this.orderOfFitCombo);
            this.containerPanel.Controls.Add(this.label1);
            this.containerPanel.Controls.Add(this.xyPlotCalibration);
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new System.Drawing.Point(0, 25);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new System.Drawing.Size(624, 335);
            this.containerPanel.TabIndex = 39;
            // 
            // tabPageCtrl
            // 
            this.tabPageCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tabPageCtrl.Controls.Add(this.channelEnergyPage);
            this.tabPageCtrl.Controls.Add(this.coefficientsPage);
            this.tabPageCtrl.Location = new System.Drawing.Point(2, 2);
            this.tabPageCtrl.Name = "tabPageCtrl";
            this.tabPageCtrl.SelectedIndex = 0;
            this.tabPageCtrl.Size = new System.Drawing.Size(217, 300);
            this.tabPageCtrl.TabIndex = 57;
            // 
            // channelEnergyPage
            // 
            this.channelEnergyPage.Controls.Add(this.inputGrid);
            this.channelEnergyPage.Location = new System.Drawing.Point(4, 22);
            this.channelEnergyPage.Name = "channelEnergyPage";
            this.channelEnergyPage.Padding = new System.Windows.Forms.Padding(3);
            this.channelEnergyPage.Size = new System.Drawing.Size(209, 274);
            this.channelEnergyPage.TabIndex = 0;
            this.channelEnergyPage.Text = "Calibration Points";
            this.channelEnergyPage.UseVisualStyleBackColor = true;
            // 
            // inputGrid
            // 
            this.inputGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.inputGrid.AutoClipboard = true;
            this.inputGrid.ColumnInfo = resources.GetString("inputGrid.ColumnInfo");
            this.inputGrid.DataSource = null;
            this.inputGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.inputGrid.IsReadOnly = false;
            this.inputGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.inputGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.inputGrid.Location = new System.Drawing.Point(3, 3);
            this.inputGrid.Name = "inputGrid";
            this.inputGrid.Rows.DefaultSize = 19;
            this.inputGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.inputGrid.ShowErrors = true;
            this.inputGrid.Size = new System.Drawing.Size(203, 268);
            this.inputGrid.StyleInfo = resources.GetString("inputGrid.StyleInfo");
            this.inputGrid.TabIndex = 40;
            // 
            // coefficientsPage
            // 
            this.coefficientsPage.Controls.Add(this.coefficientGrid);
            this.coefficientsPage.Controls.Add(this.coefficientNotationLabel);
            this.coefficientsPage.Location = new System.Drawing.Point(4, 22);
            this.coefficientsPage.Name = "coefficientsPage";
            this.coefficientsPage.Padding = new System.Windows.Forms.Padding(3);
            this.coefficientsPage.Size = new System.Drawing.Size(209, 274);
            this.coefficientsPage.TabIndex = 1;
            this.coefficientsPage.Text = "Coefficients";
            this.coefficientsPage.UseVisualStyleBackColor = true;
            // 
            // coefficientGrid
            // 
            this.coefficientGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.coefficientGrid.AutoClipboard = true;
            this.coefficientGrid.ColumnInfo = resources.GetString("coefficientGrid.ColumnInfo");
            this.coefficientGrid.DataSource = null;
            this.coefficientGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.coefficientGrid.IsReadOnly = false;
            this.coefficientGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.coefficientGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.coefficientGrid.Location = new System.Drawing.Point(3, 3);
            this.coefficientGrid.Name = "coefficientGrid";
            this.coefficientGrid.Rows.DefaultSize = 19;
            this.coefficientGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.coefficientGrid.ShowErrors = true;
            this.coefficientGrid.Size = new System.Drawing.Size(203, 219);
            this.coefficientGrid.StyleInfo = resources.GetString("coefficientGrid.StyleInfo");
            this.coefficientGrid.TabIndex = 41;
            // 
            // coefficientNotationLabel
            // 
            this.coefficientNotationLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.coefficientNotationLabel.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.coefficientNotationLabel.Location = new System.Drawing.Point(3, 222);
            this.coefficientNotationLabel.Name = "coefficientNotationLabel";
            this.coefficientNotationLabel.Size = new System.Drawing.Size(203, 49);
            this.coefficientNotationLabel.TabIndex = 42;
            this.coefficientNotationLabel.Text = "E = c0 + c1 * x";
            this.coefficientNotationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // orderOfFitCombo
            // 
            this.orderOfFitCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.orderOfFitCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orderOfFitCombo.FormattingEnabled = true;
            this.orderOfFitCombo.Location = new System.Drawing.Point(98, 308);
            this.orderOfFitCombo.Name = "orderOfFitCombo";
            this.orderOfFitCombo.Size = new System.Drawing.Size(93, 21);
            this.orderOfFitCombo.TabIndex = 56;
            this.orderOfFitCombo.SelectedIndexChanged += new System.EventHandler(this.orderOfFitCombo_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 311);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 55;
            this.label1.Text = "Order of fit";
            // 
            // xyPlotCalibration
            // 
            this.xyPlotCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.xyPlotCalibration.Location = new System.Drawing.Point(225, 2);
            this.xyPlotCalibration.Name = "xyPlotCalibration";
            this.xyPlotCalibration.PropBag = resources.GetString("xyPlotCalibration.PropBag");
            this.xyPlotCalibration.Size = new System.Drawing.Size(398, 331);
            this.xyPlotCalibration.TabIndex = 54;
            // 
            // CalibrationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.containerPanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "CalibrationControl";
            this.Size = new System.Drawing.Size(624, 360);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.containerPanel.ResumeLayout(false);
            this.containerPanel.PerformLayout();
            this.tabPageCtrl.ResumeLayout(false);
            this.channelEnergyPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.inputGrid)).EndInit();
            this.coefficientsPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.coefficientGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xyPlotCalibration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addCursorPointButton;
        private System.Windows.Forms.ToolStripButton deletePointButton;
        private System.Windows.Forms.ToolStripButton clearAllButton;
        private System.Windows.Forms.ToolStripDropDownButton copyCalibrationFromButton;
        private System.Windows.Forms.ToolStripMenuItem exampleMenuListItemToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn channelColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn energyColumn;
        private System.Windows.Forms.Panel containerPanel;
        private System.Windows.Forms.TabControl tabPageCtrl;
        private System.Windows.Forms.TabPage channelEnergyPage;
        /// <summary>
        /// Source of the calibration points that writeCalibrationData reads through GetValidRows.
        /// </summary>
        private CalibrationInputGrid inputGrid;
        private System.Windows.Forms.TabPage coefficientsPage;
        /// <summary>
        /// Shows the fitted coefficients; UpdateCoefficients refills it on every read.
        /// </summary>
        private CalibrationInputGrid coefficientGrid;
        private System.Windows.Forms.Label coefficientNotationLabel;
        private System.Windows.Forms.ComboBox orderOfFitCombo;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the point series and the fitted curve; its axes are reset on every graph update.
        /// </summary>
        private C1.Win.C1Chart.C1Chart xyPlotCalibration;
        #endregion
    }
}
