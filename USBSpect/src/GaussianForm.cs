/*
 * Fits a Gaussian peak on a straight-line background to a chosen channel region of a spectrum,
 * plots the result and shows its statistics. The region can be changed from the numeric boxes or
 * by dragging two handles on the x axis. Either path sets the clamped RoiStart/RoiEnd properties
 * and then calls UpdateGraph, which refits through renbelix GaussianFit and redraws the counts,
 * shading, centroid marker and statistics. The fit parameters are kept in fields that the chart's
 * YFunction callback reads whenever the curve is drawn. Energy figures come from the spectrum's
 * calibration, or from a centroid energy the user types, which takes over from the calibration.
 */
using C1.Win.C1Chart;
using renbelix.dotnet;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace USBSpect
{
    public partial class GaussianForm : Form
    {
        /// <summary>
        /// Last successful fit, all in channel units: the peak height above the background, the
        /// centre, the width, and the slope and intercept of the linear background. FitPeak writes
        /// these fields, and CalculateGaussianFit and UpdateGraph read them.
        /// </summary>
        private double _gaussianAmplitude;
        private double _gaussianMean;
        private double _gaussianSigma;
        private double _gaussianM;
        private double _gaussianC;

        /// <summary>
        /// Supplies the spectrum counts and the energy calibration.
        /// </summary>
        private ROIAnalysis roiAnalysis { get; set; }
        private int _roiStart;
        private int _roiEnd;
        /// <summary>
        /// The chart evaluates this curve point by point through _plottingFunction_CalculateY, so
        /// it always follows the current fit fields.
        /// </summary>
        private YFunction _plottingFunction { get; set; }
        /// <summary>
        /// Movable x-axis labels that act as drag handles for the region ends. UpdateGraph keeps
        /// them when it clears the other labels.
        /// </summary>
        private ValueLabel _roiStartHandle { get; set; }
        private ValueLabel _roiEndHandle { get; set; }

        private EnergyCalibration EnergyCal { get; set; }

        /// <summary>
        /// When true the x axis is in keV, and every channel position is passed through
        /// ChannelToAxis before it is plotted.
        /// </summary>
        private bool DisplayInEnergy { get; set; }

        /// <summary>
        /// Setting the same value does nothing, and that includes skipping the clamp. A new value
        /// is clamped to 0..roiStartNumeric.Maximum so that the NumericUpDown can accept it; for
        /// example, -5 becomes 0.
        /// </summary>
        private int RoiStart
        {
            get => _roiStart;
            set
            {
                if (value != _roiStart)
                {
                    _roiStart = Math.Max(0, Math.Min((int)roiStartNumeric.Maximum, value));
                    roiStartNumeric.Value = _roiStart;
                    // Without a valid calibration the keV label shows a placeholder instead of an
                    // energy.
                    if (EnergyCal != null && EnergyCal.IsValid)
                    {
                        roiStartKevLabel.Text = $"({EnergyCal.ToEnergy(_roiStart):0.##} keV)";
                    }
                    else
                    {
                        roiStartKevLabel.Text = $"(--) keV)";
                    }
                }
            }
        }
        /// <summary>
        /// Clamped to 1..roiEndNumeric.Maximum. For example, an end of 0 becomes 1, so the region
        /// never ends on channel 0.
        /// </summary>
        private int RoiEnd
        {
            get => _roiEnd;
            set
            {
                if (value != _roiEnd)
                {
                    _roiEnd = Math.Max(1, Math.Min((int)roiEndNumeric.Maximum, value));
                    roiEndNumeric.Value = _roiEnd;
                    if (EnergyCal != null && EnergyCal.IsValid)
                    {
                        roiStopKevLabel.Text = $"({EnergyCal.ToEnergy(_roiEnd):0.##} keV)";
                    }
                    else
                    {
                        roiStopKevLabel.Text = $"(--) keV)";
                    }
                }
            }
        }
        /// <summary>
        /// Fitted centre in channels, and its energy. CentroidEnergy is NaN when no energy is
        /// available.
        /// </summary>
        private double CentroidChannel { get; set; }
        private double CentroidEnergy { get; set; }
        /// <summary>
        /// Null until the user types a centroid energy. Once set, it replaces the calibration in
        /// every later refit for the life of the form.
        /// </summary>
        private double? _typedEnergy;

        public GaussianForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// EnergyCal is assigned before RoiStart and RoiEnd so that their setters can fill in the
        /// keV labels. The ValueChanged handlers are attached only after these first assignments,
        /// so setting up the boxes does not run UpdateGraph before the chart is built.
        /// </summary>
        public GaussianForm(ROIAnalysis roiAnalysis, int roiStart, int roiEnd, bool displayEnergy)
        {
            InitializeComponent();
            this.roiAnalysis = roiAnalysis;

            roiStartNumeric.Minimum = 0M;
            // The start may go up to the second-to-last channel, which leaves room for an end
            // above it.
            roiStartNumeric.Maximum = roiAnalysis.Graph.Counts.Count() - 2;
            roiEndNumeric.Minimum = 1M;
            roiEndNumeric.Maximum = roiStartNumeric.Maximum = roiAnalysis.Graph.Counts.Count() - 1;

            EnergyCal = roiAnalysis.EnergyCal;
            RoiStart = roiStart;
            // The end is forced at least one channel past the start. For example, start 50 with
            // end 40 gives end 51.
            RoiEnd = Math.Max(roiEnd, roiStart + 1);
            DisplayInEnergy = displayEnergy;

            // Typing an energy is allowed only while the axis is in channels.
            centroidEnergyText.Enabled = !DisplayInEnergy;
            
            roiStartNumeric.ValueChanged += roiStartNumeric_ValChanged;
            roiEndNumeric.ValueChanged += roiEndNumeric_ValChanged;

            // Create the fit line
            var fitSeries = plotChart.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
            fitSeries.FitType = FitTypeEnum.None;
            fitSeries.LineStyle.Color = Color.Green;
            fitSeries.LineStyle.Thickness = 2;
            fitSeries.LineStyle.Pattern = LinePatternEnum.Solid;
            fitSeries.SymbolStyle.Color = Color.Green;
            fitSeries.SymbolStyle.OutlineColor = Color.Green;
            fitSeries.SymbolStyle.Shape = SymbolShapeEnum.Circle;
            fitSeries.SymbolStyle.Size = 3;

            // Add the region markers
            _roiStartHandle = plotChart.ChartArea.AxisX.ValueLabels.AddNewLabel();
            _roiStartHandle.Color = SystemColors.ControlText;
            _roiStartHandle.GridLine = true;
            _roiStartHandle.Appearance = ValueLabelAppearanceEnum.Custom;
            _roiStartHandle.Moveable = true;
            _roiStartHandle.ValueChanged += RoiStartHandle_ValueChanged;
            _roiStartHandle.MarkerSize = 15;

            _roiEndHandle = plotChart.ChartArea.AxisX.ValueLabels.AddNewLabel();
            _roiEndHandle.Color = SystemColors.ControlText;
            _roiEndHandle.GridLine = true;
            _roiEndHandle.Appearance = ValueLabelAppearanceEnum.Custom;
            _roiEndHandle.Moveable = true;
            _roiEndHandle.ValueChanged += RoiEndHandle_ValueChanged;
            _roiEndHandle.MarkerSize = 15;

            // Create the function to display the Gaussian and add to the Chart
            _plottingFunction = new YFunction();
            _plottingFunction.LineStyle.Color = Color.Blue;
            _plottingFunction.LineStyle.Thickness = 3;
            _plottingFunction.CalculateY += _plottingFunction_CalculateY;

            plotChart.ChartGroups.Group0.ChartData.FunctionsList.Add(_plottingFunction);

            plotChart.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
            plotChart.ChartArea.AxisX.TickLabels = TickLabelsEnum.SameAsAutomatic;
            plotChart.ChartArea.AxisX.AnnoFormat = FormatEnum.DefaultNumeric;
            plotChart.ChartArea.AxisX.AnnoFormatString = "0";
            plotChart.ChartArea.AxisX.TickMinor = TickMarksEnum.None;
            plotChart.ChartArea.AxisX.NoAnnoOverlap = true;

            UpdateGraph();
        }

        /// <summary>
        /// A * exp(-(x-mean)^2 / (2*sigma^2)) + (m*x + c), with x in channels. At x = mean the
        /// result is the amplitude plus the background line at that channel.
        /// </summary>
        private double CalculateGaussianFit(double x)
        {
            return _gaussianAmplitude * Math.Exp(
                - Math.Pow(x - _gaussianMean, 2) / (Math.Pow(_gaussianSigma, 2) * 2)
                ) + (_gaussianM * x + _gaussianC) ;
        }

        /// <summary>
        /// The chart passes an x in axis units. In energy mode it is turned back into a channel,
        /// because the fit parameters are in channels.
        /// </summary>
        private void _plottingFunction_CalculateY(object sender, CalculateFunctionEventArgs e)
        {
            double x = e.Parameter;

            if (DisplayInEnergy)
            {
                x = EnergyCal.ToChannel(x);
            }

            e.Result = CalculateGaussianFit(x);
        }

        /// <summary>
        /// Seeds GaussianFit with the start values and fits the samples from roiStart to roiEnd.
        /// Only a successful fit replaces the stored parameters; on failure the fields are left as
        /// they were.
        /// </summary>
        private bool FitPeak(double amplitude, double mean, double sigma, double backgroundM, double backgroundC, double[] xVals, double[] yVals, UInt32 roiStart, UInt32 roiEnd)
        {
            // Call the actual underlying fitting routine
            renbelix.dotnet.GaussianFit gf = new renbelix.dotnet.GaussianFit(amplitude, mean, sigma, backgroundM, backgroundC);
            bool fitSuccess = gf.Fit(xVals, yVals, roiStart, roiEnd);
            if (fitSuccess)
            {
                // Get the relevant data
                _gaussianAmplitude = gf.Amplitude;
                _gaussianMean = gf.Mean;
                _gaussianSigma = gf.Sigma;
                _gaussianM = gf.BackgroundM;
                _gaussianC = gf.BackgroundC;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The handle is dragged in axis units. The position is turned into a channel, rounded to
        /// the nearest whole channel, and the handle is snapped back onto that channel's exact axis
        /// position.
        /// </summary>
        private void RoiStartHandle_ValueChanged(object sender, EventArgs e)
        {
            ValueLabel roiStartMarker = sender as ValueLabel;

            if (DisplayInEnergy)
            {
                RoiStart = (int)Math.Round(roiAnalysis.EnergyCal.ToChannel(roiStartMarker.NumericValue));
            }
            else
            {
                RoiStart = (int)Math.Round(roiStartMarker.NumericValue);
            }

            if (roiStartMarker.NumericValue != ChannelToAxis(RoiStart))
            {
                roiStartMarker.NumericValue = ChannelToAxis(RoiStart);
            }

            // If the start reaches the end, the end is pushed 10 channels further on. The RoiEnd
            // setter clamps this to the last channel.
            if (RoiEnd <= RoiStart)
            {
                RoiEnd = RoiStart + 10;
            }

            UpdateGraph();
        }

        /// <summary>
        /// Uses Ceiling rather than Round, so the end is never drawn in below where it was dropped.
        /// For example, 120.2 becomes channel 121.
        /// </summary>
        private void RoiEndHandle_ValueChanged(object sender, EventArgs e)
        {
            ValueLabel roiEndMarker = sender as ValueLabel;

            if (DisplayInEnergy)
            {
                RoiEnd = (int)Math.Ceiling(roiAnalysis.EnergyCal.ToChannel(roiEndMarker.NumericValue));
            }
            else
            {
                RoiEnd = (int)Math.Ceiling(roiEndMarker.NumericValue);
            }

            if (roiEndMarker.NumericValue != ChannelToAxis(RoiEnd))
            {
                roiEndMarker.NumericValue = ChannelToAxis(RoiEnd);
            }

            // If the end falls to or below the start, the start moves 10 channels below it. The
            // setter raises a negative result to 0; for example, end 5 gives start 0.
            if (RoiStart >= RoiEnd)
            {
                RoiStart = RoiEnd - 10;
            }

            UpdateGraph();
        }

        /// <summary>
        /// Draws a one-pixel grid line at x on plotChart's axis, plus a bordered text box tied to
        /// the data point (x, y). The box is offset 10 pixels towards the given compass side and
        /// joined to the point by a connector.
        /// </summary>
        private void AddXAxisLabel(C1Chart chart, double x, double y, string text, Color colour, LabelCompassEnum location = LabelCompassEnum.West)
        {
            // Add a marker to the x axis
            var label = plotChart.ChartArea.AxisX.ValueLabels.AddNewLabel();
            label.Color = colour;
            label.GridLine = true;
            label.NumericValue = x;
            label.Appearance = ValueLabelAppearanceEnum.OneScalePixel;
            label.MarkerSize = 1;

            var chanLabel = plotChart.ChartLabels.LabelsCollection.AddNewLabel();
            chanLabel.AttachMethod = AttachMethodEnum.DataCoordinate;
            chanLabel.AttachMethodData.X = x;
            chanLabel.AttachMethodData.Y = y;
            chanLabel.AttachMethodData.GroupIndex = 0;
            chanLabel.AttachMethodData.SeriesIndex = 0;
            chanLabel.Compass = location;
            chanLabel.Offset = 10;
            chanLabel.Text = text;
            chanLabel.Connected = true;
            chanLabel.Style.Border.BorderStyle = BorderStyleEnum.Solid;
            chanLabel.Style.BackColor = SystemColors.Window;
            chanLabel.Visible = true;
        }

        /// <summary>
        /// Shades the area under the chosen series between RoiStart and RoiEnd. Series points are
        /// indexed by channel, so this suits a full-spectrum series. For region 100..110 the
        /// polygon gets 11 data points and then two points on y = 0 that close it.
        /// </summary>
        private AlarmZone FillShape(C1Chart chart, int groupIndex, int seriesIndex, Color colour)
        {
            // Get the chart series that we want to fill under
            ChartDataSeries series = chart.ChartGroups.ChartGroupsCollection[groupIndex].ChartData.SeriesList[seriesIndex];

            AlarmZone filler = plotChart.ChartArea.PlotArea.AlarmZones.AddNewZone();
            filler.Shape = AlarmZoneShapeEnum.Polygon;
            filler.PolygonData.PolygonSource = PolygonSourceEnum.DataSeries;
            filler.GroupIndex = groupIndex;
            filler.PolygonData.SeriesIndex = seriesIndex;
            filler.PatternVisible = false;
            filler.ForeColor = Color.Transparent;
            filler.BackColor = colour;
            
            for (int i = RoiStart; i <= RoiEnd; i++)
            {
                filler.PolygonData.PointData.Add(series.PointData[i]);
            }

            // Add the closing points to complete the polygon shape
            filler.PolygonData.PointData.Add(new PointF(Convert.ToSingle(series.X[RoiEnd]), 0));
            filler.PolygonData.PointData.Add(new PointF(Convert.ToSingle(series.X[RoiStart]), 0));

            // The zone's extents cover the whole series, so the polygon decides alone what gets
            // filled.
            filler.UpperExtent = series.MaxY;
            filler.LowerExtent = 0;
            filler.NearExtent = series.MinX;
            filler.FarExtent = series.MaxX;
            filler.Visible = true;

            return filler;
        }

        /// <summary>
        /// Like FillShape, except that each point is lowered to the background line at that channel
        /// when the line is below the count. The filled part is then the background under the peak.
        /// For example, a count of 50 over a line value of 30 gives a vertex at 30.
        /// </summary>
        private AlarmZone FillBackground(C1Chart chart, double[] xChannels, int groupIndex, int seriesIndex, Color colour, double backgroundM, double backgroundC)
        {
            // Get the chart series that we want to fill under
            ChartDataSeries series = chart.ChartGroups.ChartGroupsCollection[groupIndex].ChartData.SeriesList[seriesIndex];

            AlarmZone filler = plotChart.ChartArea.PlotArea.AlarmZones.AddNewZone();
            filler.Shape = AlarmZoneShapeEnum.Polygon;
            filler.PolygonData.PolygonSource = PolygonSourceEnum.DataSeries;
            filler.GroupIndex = groupIndex;
            filler.PolygonData.SeriesIndex = seriesIndex;
            filler.PatternVisible = false;
            filler.ForeColor = Color.Transparent;
            filler.BackColor = colour;

            for (int i = RoiStart; i <= RoiEnd; i++)
            {
                // The line is worked out from channel numbers, not axis values, because m and c
                // come from a fit in channels.
                double backgroundY = xChannels[i] * backgroundM + backgroundC;

                PointF data = (PointF)series.PointData[i];
                data.Y = Math.Min(data.Y, (float)backgroundY);

                filler.PolygonData.PointData.Add(data);
            }

            // Add the closing points to complete the polygon shape
            filler.PolygonData.PointData.Add(new PointF(Convert.ToSingle(series.X[RoiEnd]), 0));
            filler.PolygonData.PointData.Add(new PointF(Convert.ToSingle(series.X[RoiStart]), 0));

            filler.UpperExtent = series.MaxY;
            filler.LowerExtent = 0;
            filler.NearExtent = series.MinX;
            filler.FarExtent = series.MaxX;
            filler.Visible = true;

            return filler;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void roiStartNumeric_ValChanged(object sender, EventArgs e)
        {
            // Setting RoiStart also updates the numeric box. Its ValueChanged then sets the same
            // value again, which the setter ignores.
            RoiStart = (int)roiStartNumeric.Value;
            if (RoiEnd <= RoiStart)
            {
                RoiEnd = RoiStart + 10;
            }
            UpdateGraph();
        }
        private void roiEndNumeric_ValChanged(object sender, EventArgs e)
        {
            RoiEnd = (int)roiEndNumeric.Value;
            if (RoiEnd <= RoiStart)
            {
                RoiStart = RoiEnd - 10;
            }
            UpdateGraph();
        }

        /// <summary>
        /// Escape puts back the last computed centroid energy. Return moves focus on, which runs
        /// Validating and Validated.
        /// </summary>
        private void centroidEnergyText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                centroidEnergyText.Text = CentroidEnergy.ToString();
                e.Handled = true;
            }
            if (e.KeyChar == (char)Keys.Return)
            {
                e.Handled = true;
                SelectNextControl(centroidEnergyText, true, true, true, true);
            }
        }

        /// <summary>
        /// Focus cannot leave the box while its text is not a number.
        /// </summary>
        private void centroidEnergyText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (double.TryParse(centroidEnergyText.Text, out var newEnergy))
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void centroidEnergyText_TextChanged(object sender, EventArgs e)
        {

            bool valid = double.TryParse(centroidEnergyText.Text, out double _);
            // Text that is not a number is shown with a salmon background as it is typed.
            centroidEnergyText.BackColor = valid ? SystemColors.Window : Color.LightSalmon;
        }

        /// <summary>
        /// Requires EnergyCal to be set. ChannelToAxis calls this only in energy mode.
        /// </summary>
        private double ChannelToEnergy(double x)
        {
            return EnergyCal.ToEnergy(x);
        }

        private double ChannelToAxis(double x)
        {
            return DisplayInEnergy ? ChannelToEnergy(x) : x;
        }

        /// <summary>
        /// A typed peak energy gives the keV figures through energy/channel at the centroid, in
        /// place of the spectrum's calibration.
        /// </summary>
        private void centroidEnergyText_Validated(object sender, EventArgs e)
        {
            // Only a parsed value that differs from the current centroid energy is stored. Storing
            // it triggers a refit that uses it.
            if (double.TryParse(centroidEnergyText.Text, out var newEnergy) && newEnergy != CentroidEnergy)
            {
                _typedEnergy = newEnergy;
                UpdateGraph();
            }
        }

        /// <summary>
        /// Fits the Gaussian to the region and redraws the counts, the fitted curve, the region
        /// handles and shading, and the statistics.
        /// </summary>
        private void UpdateGraph()
        {
            // Series 0 always gets the whole spectrum, with the x values in axis units.
            double[] counts = roiAnalysis.Graph.Counts.Select(c => (double)c).ToArray();
            double[] channels = Enumerable.Range(0, counts.Length).Select(i => (double)i).ToArray();
            var seriesList = plotChart.ChartGroups.Group0.ChartData.SeriesList;
            seriesList[0].X.CopyDataIn(channels.Select(ChannelToAxis).ToArray());
            seriesList[0].Y.CopyDataIn(counts);

            // Start values: the highest channel of the region over the line joining its ends.
            double backgroundM = (counts[RoiEnd] - counts[RoiStart]) / (RoiEnd - RoiStart);
            double backgroundC = counts[RoiStart] - backgroundM * RoiStart;
            int peak = RoiStart;
            for (int i = RoiStart; i <= RoiEnd; i++)
            {
                if (counts[i] > counts[peak])
                    peak = i;
            }
            // Start amplitude is the highest count above the line, and start sigma is one sixth of
            // the region width. Both are at least 1; for example, a 30-channel region starts with
            // sigma 5.
            bool fitted = FitPeak(Math.Max(1.0, counts[peak] - (backgroundM * peak + backgroundC)), peak, Math.Max(1.0, (RoiEnd - RoiStart) / 6.0),
                backgroundM, backgroundC, channels, counts, (uint)RoiStart, (uint)RoiEnd);

            // Series 1 holds only the counts inside the region, RoiEnd-RoiStart+1 points.
            seriesList[1].X.CopyDataIn(channels.Skip(RoiStart).Take(RoiEnd - RoiStart + 1).Select(ChannelToAxis).ToArray());
            seriesList[1].Y.CopyDataIn(counts.Skip(RoiStart).Take(RoiEnd - RoiStart + 1).ToArray());

            // Only the two handles stay; markers, labels and shading are drawn again.
            var valueLabels = plotChart.ChartArea.AxisX.ValueLabels;
            // Runs backwards so that RemoveAt does not shift labels that have not been checked
            // yet.
            for (int i = valueLabels.Count - 1; i >= 0; i--)
            {
                if (valueLabels[i] != _roiStartHandle && valueLabels[i] != _roiEndHandle)
                    valueLabels.RemoveAt(i);
            }
            plotChart.ChartLabels.LabelsCollection.Clear();
            plotChart.ChartArea.PlotArea.AlarmZones.Clear();
            // The handles are moved without their handlers, which would read them back.
            _roiStartHandle.ValueChanged -= RoiStartHandle_ValueChanged;
            _roiEndHandle.ValueChanged -= RoiEndHandle_ValueChanged;
            _roiStartHandle.NumericValue = ChannelToAxis(RoiStart);
            _roiEndHandle.NumericValue = ChannelToAxis(RoiEnd);
            _roiStartHandle.ValueChanged += RoiStartHandle_ValueChanged;
            _roiEndHandle.ValueChanged += RoiEndHandle_ValueChanged;

            // Show a margin of two region widths either side.
            int margin = 2 * (RoiEnd - RoiStart);
            plotChart.ChartArea.AxisX.Min = ChannelToAxis(Math.Max(0, RoiStart - margin));
            plotChart.ChartArea.AxisX.Max = ChannelToAxis(Math.Min(counts.Length - 1, RoiEnd + margin));

            FillShape(plotChart, 0, 0, Color.FromArgb(80, Color.LightBlue));
            // The background shading uses the stored fit fields, not the start values worked out
            // above.
            FillBackground(plotChart, channels, 0, 0, Color.FromArgb(80, Color.Gray), _gaussianM, _gaussianC);

            if (!fitted)
            {
                amplitudeText.Text = centroidText.Text = sigmaText.Text = fwhmText.Text = areaText.Text = "---";
                fwhmEnergyLabel.Text = "--- keV";
                return;
            }

            // FWHM = 2*sqrt(2 ln 2)*sigma, about 2.355*sigma; for example, sigma 2 gives about
            // 4.71 channels.
            double fwhm = 2 * Math.Sqrt(2 * Math.Log(2)) * _gaussianSigma;
            CentroidChannel = _gaussianMean;
            double keVPerChannel;
            if (_typedEnergy.HasValue)
            {
                CentroidEnergy = _typedEnergy.Value;
                // A typed energy assumes energy is proportional to channel through zero. For
                // example, 662 keV at channel 331 gives 2 keV per channel, and a FWHM of 4.71
                // channels becomes 9.42 keV.
                keVPerChannel = CentroidChannel != 0 ? CentroidEnergy / CentroidChannel : double.NaN;
            }
            else if (EnergyCal != null && EnergyCal.IsValid)
            {
                CentroidEnergy = EnergyCal.ToEnergy(CentroidChannel);
                // Average keV per channel across the FWHM span around the centroid, which also
                // holds for a calibration that is not linear.
                keVPerChannel = (EnergyCal.ToEnergy(CentroidChannel + fwhm / 2) - EnergyCal.ToEnergy(CentroidChannel - fwhm / 2)) / fwhm;
            }
            else
            {
                CentroidEnergy = double.NaN;
                keVPerChannel = double.NaN;
            }

            amplitudeText.Text = _gaussianAmplitude.ToString("0.##");
            centroidText.Text = CentroidChannel.ToString("0.##");
            sigmaText.Text = _gaussianSigma.ToString("0.###");
            fwhmText.Text = fwhm.ToString("0.###");
            // Area under the Gaussian alone, A*sigma*sqrt(2*pi), in counts because each channel is
            // one unit wide. For example, A=100 and sigma=2 give about 501.
            areaText.Text = (_gaussianAmplitude * _gaussianSigma * Math.Sqrt(2 * Math.PI)).ToString("0");
            centroidEnergyText.Text = double.IsNaN(CentroidEnergy) ? "" : CentroidEnergy.ToString("0.##");
            fwhmEnergyLabel.Text = double.IsNaN(keVPerChannel) ? "--- keV" : $"{fwhm * keVPerChannel:0.###} keV";

            // Red marker at the fitted centre, with its box at the height of the fitted curve
            // there.
            AddXAxisLabel(plotChart, ChannelToAxis(CentroidChannel), CalculateGaussianFit(CentroidChannel),
                DisplayInEnergy ? $"{CentroidEnergy:0.##} keV" : $"Channel {CentroidChannel:0.##}", Color.Red);
        }
    }
}
