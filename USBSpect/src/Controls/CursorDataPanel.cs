/*
 * Shows the counts, channel and energy at the graph cursor and lets the user add an energy
 * calibration point by clicking the energy label. The owner sets the graph through
 * ActiveSpectrumGraph and passes each cursor position to UpdateCursor, which redraws the labels.
 * Clicking the label swaps it for a text box; Enter parses the typed keV, asks before replacing a
 * conflicting point, adds the point and marks the spectrum dirty. Escape, focus loss, a graph
 * change or turning off AllowCursorKevEntry swap the label back.
 */
using System;
using System.Windows.Forms;

namespace USBSpect.Controls
{
    public partial class CursorDataPanel : UserControl
    {
        private const string CLICK_TO_ENTER_KEV_TOOLTIP = "Click to enter energy for energy calibration";
        private const string CANNOT_ENTER_KEV_TOOLTIP = "Please change to channel mode to enter energy calibration";

        /// <summary>
        /// Cursor channel and its energy, stored by UpdateCursor and read by UpdateDisplay and the
        /// Enter handler.
        /// </summary>
        private int _cursorIndex;
        private double _cursorEnergy;
        private bool _allowCursorKevEntry = true;
        private GammaGraph _spectrumGraph = null;

        public bool AllowCursorKevEntry
        {
            get
            {
                return _allowCursorKevEntry;
            }
            set
            {
                // Acts only on a real change; disabling closes an open entry box, while enabling
                // does not open one.
                if(_allowCursorKevEntry != value)
                {
                    _allowCursorKevEntry = value;
                    if (!_allowCursorKevEntry)
                    {
                        this.EnableCursorEnergyEntry(false);
                    }
                    toolTip1.SetToolTip(labelCursorKeV, _allowCursorKevEntry ? CLICK_TO_ENTER_KEV_TOOLTIP : CANNOT_ENTER_KEV_TOOLTIP);
                }
            }
        }

        public GammaGraph ActiveSpectrumGraph
        {
            get { return _spectrumGraph; }
            set
            {
                // On a new graph the labels are redrawn and any half-typed energy is dropped; the
                // text box is then re-enabled only when a graph exists, but stays hidden until the
                // label is clicked.
                if (_spectrumGraph != value)
                {
                    _spectrumGraph = value;
                    UpdateDisplay();
                    this.EnableCursorEnergyEntry(false);
                    textBoxCursorKeV.Enabled = _spectrumGraph != null;
                }
            }
        }

        public CursorDataPanel()
        {
            InitializeComponent();

            // Set here because the AllowCursorKevEntry setter only updates the tooltip when the
            // value changes.
            toolTip1.SetToolTip(labelCursorKeV, _allowCursorKevEntry ? CLICK_TO_ENTER_KEV_TOOLTIP : CANNOT_ENTER_KEV_TOOLTIP);
            
            // The box opens only when the energy label is clicked.
            this.EnableCursorEnergyEntry(false);
            UpdateDisplay();
        }

        /// <summary>
        /// Sets the calculated cursor values.
        /// </summary>
        public void UpdateCursor(int cursorIndex, double cursorEnergy)
        {
            _cursorIndex = cursorIndex;
            _cursorEnergy = cursorEnergy;
            UpdateDisplay();
        }

        /// <summary>
        /// Updates the datafields displayed under the graph.
        /// </summary>
        private void UpdateDisplay()
        {
            // Values appear only when a graph is set and the index lies inside its counts, e.g.
            // with 1024 counts index 1023 shows data and 1024 shows dashes.
            if (ActiveSpectrumGraph != null && ActiveSpectrumGraph.Counts.Count > _cursorIndex)
            {
                long count = ActiveSpectrumGraph.Counts[_cursorIndex];
                // Fields are right-aligned to fixed widths of 10, 5 and 9 characters so they line
                // up in the fixed-size labels.
                labelCursorCnts.Text = string.Format("{0,10:F0} counts", count);
                labelCursorCh.Text = string.Format("{0,5:F0} chs", _cursorIndex);

                // Energy needs a valid calibration; counts and channel are shown without one.
                if (ActiveSpectrumGraph.Spectrum.CalibrationValid)
                {
                    labelCursorKeV.Text = string.Format("{0,9:F2} keV", _cursorEnergy);
                }
                else
                {
                    labelCursorKeV.Text = "----- keV";
                }
            }
            else
            {
                labelCursorCnts.Text = "----- counts";
                labelCursorCh.Text = "----- chs";
                labelCursorKeV.Text = "----- keV";
            }
            labelCursorCnts.Refresh();
            labelCursorCh.Refresh();
            labelCursorKeV.Refresh();
        }

        /// <summary>
        /// The label and text box share one location and size, so toggling their visibility swaps
        /// one for the other; the typed text is cleared either way.
        /// </summary>
        public void EnableCursorEnergyEntry(bool enableentry)
        {
            if (enableentry)
            {
                textBoxCursorKeV.Text = "";
                labelCursorKeV.Visible = false;
                // Enabled is set before Focus, since a disabled control cannot take focus.
                textBoxCursorKeV.Enabled = true;
                textBoxCursorKeV.Visible = true;
                textBoxCursorKeV.Focus();
            }
            else
            {
                textBoxCursorKeV.Text = "";
                textBoxCursorKeV.Enabled = false;
                textBoxCursorKeV.Visible = false;
                labelCursorKeV.Visible = true;
            }
        }

        private void textBoxCursorKeV_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x1b')
            {
                // Escape key
                this.EnableCursorEnergyEntry(false);
            }

            // 13 == return key
            if (e.KeyChar == 13)
            {
                double kevnumber;
                // Text that does not parse goes straight to closing the box with no message.
                if (Double.TryParse(textBoxCursorKeV.Text, out kevnumber))
                {
                    EnergyCalibration.CalibrationPoint? pointToRemoveChannelMatch = null;
                    EnergyCalibration.CalibrationPoint? pointToRemoveEnergyMatch = null;

                    // A point conflicts when its channel differs from the cursor by less than 1,
                    // or otherwise when its energy differs from the entry by less than 1 keV; e.g.
                    // entering 662.0 at channel 500 conflicts with a point of 661.5 keV at channel
                    // 480. Declining any prompt leaves the calibration untouched.
                    foreach (EnergyCalibration.CalibrationPoint point in ActiveSpectrumGraph.Spectrum.energyCalib.Points)
                    {
                        if (Math.Abs(point.Channel - _cursorIndex) < 1)
                        {
                            if (MessageBox.Show(String.Format("A calibration point already exists for this channel with energy {0:0.00} keV.\nDo you want to replace it with the new energy value?", point.Energy), "Replace calibration point?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                pointToRemoveChannelMatch = point;
                            }
                            else
                            {
                                this.EnableCursorEnergyEntry(false);
                                e.Handled = true;
                                return;
                            }
                        }
                        else if (Math.Abs(point.Energy - kevnumber) < 1)
                        {
                            if (MessageBox.Show(String.Format("A calibration point already exists for this energy at channel {0}.\nDo you want to replace it with the new channel value?", point.Channel), "Replace calibration point?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                pointToRemoveEnergyMatch = point;
                            }
                            else
                            {
                                this.EnableCursorEnergyEntry(false);
                                e.Handled = true;
                                return;
                            }
                        }
                    }

                    // Removals wait until the loop ends so Points is not changed while it is being
                    // enumerated.
                    if (pointToRemoveChannelMatch.HasValue)
                    {
                        ActiveSpectrumGraph.Spectrum.energyCalib.Points.Remove(pointToRemoveChannelMatch.Value);
                    }

                    if(pointToRemoveEnergyMatch.HasValue)
                    {
                        ActiveSpectrumGraph.Spectrum.energyCalib.Points.Remove(pointToRemoveEnergyMatch.Value);
                    }                    

                    EnergyCalibration.CalibrationPoint newcalpoint = new EnergyCalibration.CalibrationPoint();
                    newcalpoint.Channel = _cursorIndex;
                    newcalpoint.Energy = kevnumber;
                    ActiveSpectrumGraph.Spectrum.energyCalib.Points.Add(newcalpoint);
                    ActiveSpectrumGraph.Spectrum.SetDirty();

                    MessageBox.Show(this, string.Format("Energy calibration point added\nChannel {0} = {1}keV", _cursorIndex, kevnumber),
                        "Calibration updated", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                this.EnableCursorEnergyEntry(false);
                // Marking Enter handled keeps the text box from processing the character itself.
                e.Handled = true;
            }
        }

        private void textBoxCursorKeV_Leave(object sender, EventArgs e)
        {
            // Moving focus elsewhere abandons the entry and discards the typed text.
            this.EnableCursorEnergyEntry(false);
        }

        private void labelCursorKeV_Click(object sender, EventArgs e)
        {
            // The box opens only with entry allowed and a graph set, and clearing the graph closes
            // it, so the Enter handler works with a set ActiveSpectrumGraph.
            if (AllowCursorKevEntry && ActiveSpectrumGraph != null)
            {
                this.EnableCursorEnergyEntry(true);
            }
        }
    }
}
