/*
 * Draws the peaks of a PeakInfoSet over the region-of-interest shading drawn by the base
 * ROIPlotLayer. Each visible peak gets a centre line, optional bound lines and a text label, and
 * the peak under the mouse is redrawn last, opaque and bold. Assigning or changing the set calls
 * InvalidateData, which rebuilds the ROI plot data and flags the hit zones for recalculation, and
 * a resize sets the same flag. The zones are rebuilt lazily in the next Draw because label sizes
 * need a Graphics to measure; this rebuild also sets each peak's TextArea, which DrawPeak uses to
 * place labels. OnMouseMove tests the zones to choose HighlightedPeak and refreshes only when it
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZenreRel.LayeredGraph;

namespace USBSpect.PlotControl
{
    class PeakInfoPlotLayer : ROIPlotLayer
    {
        /// <summary>
        /// This is the pixel gap between a peak's centre line and the left edge of its label.
        /// </summary>
        private const float TextOffsetX = 5;

        private PeakInfoSet _peakInfo;
        public PeakInfo HighlightedPeak { get; private set; }

        /// <summary>
        /// These are custom dash patterns in units of pen width: bounds use 5 on and 10 off, and
        /// invalid centres use a sparser 2 on and 10 off.
        /// </summary>
        private float[] _peakBoundsDashPattern = new float[] { 5f, 10f };
        private float[] _peakNotValidCentreDashPattern = new float[] { 2f, 10f };


        private Font _textFont = new Font("Microsoft Sans Serif", 8.25F);
        private Font _boldTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        /// <summary>
        /// InvalidateData and OnResize set this flag, and DrawPeakLines clears it after rebuilding
        /// the zones.
        /// </summary>
        private bool _recalculateMouseHitZones = false;

        /// <summary>
        /// Label zones are stored ahead of line zones, and OnMouseMove takes the first match, so a
        /// label wins where it overlaps a line zone.
        /// </summary>
        private List<MouseHitZone> _mouseZones = new List<MouseHitZone>();

        public PeakInfoPlotLayer()
        {
        }

        public PeakInfoSet PeakInfo
        {
            get
            {
                return _peakInfo;
            }
            set
            {
                // Handlers are removed from the old set before the swap so its events stop
                // invalidating this layer, and assigning the same set does nothing.
                if (_peakInfo != value)
                {
                    if (_peakInfo != null)
                    {
                        _peakInfo.Changed -= _peakInfo_Changed;
                        _peakInfo.TextChanged -= _peakInfo_TextChanged;
                    }

                    _peakInfo = value;

                    if (_peakInfo != null)
                    {
                        _peakInfo.Changed += _peakInfo_Changed;
                        _peakInfo.TextChanged += _peakInfo_TextChanged;
                    }

                    // This runs for null too, and UpdateROIData then leaves PlotData empty.
                    InvalidateData();
                }
            }
        }

        /// <summary>
        /// Zone sizes are measured with _textFont, so a new font changes them only after the next
        /// InvalidateData or resize.
        /// </summary>
        public Font TextFont
        {
            get
            {
                return _textFont;
            }
            set
            {
                if (_textFont != value)
                {
                    _textFont = value;
                }
            }
        }

        public Font BoldTextFont
        {
            get
            {
                return _boldTextFont;
            }
            set
            {
                if (_boldTextFont != value)
                {
                    _boldTextFont = value;
                }
            }
        }

        private void _peakInfo_TextChanged(object sender, PeakEventArgs e)
        {
            InvalidateData();
        }

        private void _peakInfo_Changed(object sender, EventArgs e)
        {
            InvalidateData();
        }

        /// <summary>
        /// The base is reset first, then the zones are flagged, and then the ROI data is rebuilt
        /// from the current peaks.
        /// </summary>
        public override void InvalidateData()
        {
            base.InvalidateData();
            _recalculateMouseHitZones = true;

            UpdateROIData();
        }

        public override void Draw(LayeredGraph ctrl, Graphics g)
        {
            // Without a peak set, neither the ROI shading nor the peak lines are drawn.
            if (_peakInfo == null)
            {
                return;
            }

            // The base shading is drawn first so the peak lines and labels sit on top of it.
            base.Draw(ctrl, g);

            DrawPeakLines(ctrl, g);
        }

        private void DetermineMouseHitZones(Graphics g, LayeredGraph parentCtrl)
        {
            // Zones are in control pixels, since plotArea.Left is added, which matches mouse
            // locations and the identity transform used for drawing.
            var plotArea = parentCtrl.PlotArea();
            // Labels stack downward from the top of the plot area, one row per visible peak in set
            // order.
            float topMostPositionOfLabel = plotArea.Top;
            _mouseZones.Clear();

            List<MouseHitZone> lineZones = new List<MouseHitZone>();

            foreach (PeakInfo peak in _peakInfo.Peaks)
            {
                // The left edge is exclusive and the right edge inclusive, the same test
                // DrawPeakLines uses, so zones exist only for peaks that are drawn.
                if (peak.CentreX > parentCtrl.VisibleMinX && peak.CentreX <= parentCtrl.VisibleMaxX)
                {
                    // For example, CentreX 250, VisibleMinX 200, XScale 1.5 and Left 40 give x =
                    // 75 + 40 = 115.
                    float x = (float)((peak.CentreX - parentCtrl.VisibleMinX) * parentCtrl.XScale) + plotArea.Left;

                    float startOfLine;
                    float endOfLine;

                    // With bounds shown, the line zone spans LowX to HighX clamped to the plot
                    // area; otherwise it is a 2-pixel strip around the centre line.
                    if (peak.BoundsVisible)
                    {
                        startOfLine = Math.Max((float)((peak.LowX - parentCtrl.VisibleMinX) * parentCtrl.XScale) + plotArea.Left, plotArea.Left);
                        endOfLine = Math.Min((float)((peak.HighX - parentCtrl.VisibleMinX) * parentCtrl.XScale) + plotArea.Left, plotArea.Right);
                    }
                    else
                    {
                        startOfLine = x - 1;
                        endOfLine = x + 1;
                    }
                    lineZones.Add(new MouseHitZone((int)startOfLine, (int)(plotArea.Top), (int)(endOfLine - startOfLine), (int)plotArea.Height, peak));

                    SizeF textSize = g.MeasureString(peak.GetFullString(), _textFont);
                    // When the next label would pass plotArea.Height, stacking restarts at the
                    // top, so labels can overlap earlier ones.
                    if (topMostPositionOfLabel + textSize.Height > plotArea.Height)
                    {
                        topMostPositionOfLabel = plotArea.Top;
                    }

                    // The label zone starts TextOffsetX right of the centre line, and the measured
                    // size is truncated to whole pixels.
                    MouseHitZone mouseHit = new MouseHitZone((int)(x + TextOffsetX), (int)topMostPositionOfLabel, (int)textSize.Width, (int)textSize.Height, peak);

                    _mouseZones.Add(mouseHit);
                    // DrawPeak places the label only at TextArea, so labels depend on this having
                    // run since the last invalidation.
                    peak.TextArea = mouseHit.Area;

                    topMostPositionOfLabel += textSize.Height;
                }
            }

            _mouseZones.AddRange(lineZones);
        }

        private void DrawPeak(Graphics g, LayeredGraph parentCtrl, PeakInfo peakInfo, bool highlighted)
        {
            var plotArea = parentCtrl.PlotArea();

            float x = (float)((peakInfo.CentreX - parentCtrl.VisibleMinX) * parentCtrl.XScale) + plotArea.Left;

            // Non-highlighted peaks use alpha 100 and width 1, and the highlighted peak is opaque
            // at width 1.5.
            var peakCentrePen = new Pen(highlighted ? peakInfo.CentreColor : Color.FromArgb(100, peakInfo.CentreColor), highlighted ? 1.5f : 1f);

            if (peakInfo.IsValid)
            {
                peakCentrePen.DashStyle = DashStyle.Dash;
            }
            else
            {
                peakCentrePen.DashStyle = DashStyle.Custom;
                peakCentrePen.DashPattern = _peakNotValidCentreDashPattern;
            }

            g.DrawLine(peakCentrePen, x, plotArea.Top, x, plotArea.Bottom);

            // The same pen is reused for bounds with the bound colour and dash pattern, and each
            // bound is drawn only if it is inside the visible range.
            if (peakInfo.BoundsVisible)
            {

                peakCentrePen.Color = highlighted ? peakInfo.BoundColor : Color.FromArgb(100, peakInfo.BoundColor);
                peakCentrePen.DashStyle = DashStyle.Custom;
                peakCentrePen.DashPattern = _peakBoundsDashPattern;

                if (peakInfo.LowX > parentCtrl.VisibleMinX && peakInfo.LowX <= parentCtrl.VisibleMaxX)
                {
                    float low = (float)((peakInfo.LowX - parentCtrl.VisibleMinX) * parentCtrl.XScale) + plotArea.Left;
                    g.DrawLine(peakCentrePen, low, plotArea.Top, low, plotArea.Bottom);
                }

                if (peakInfo.HighX > parentCtrl.VisibleMinX && peakInfo.HighX <= parentCtrl.VisibleMaxX)
                {
                    float high = (float)((peakInfo.HighX - parentCtrl.VisibleMinX) * parentCtrl.XScale) + plotArea.Left;
                    g.DrawLine(peakCentrePen, high, plotArea.Top, high, plotArea.Bottom);
                }
            }

            //Draw strings:
            var textFont = highlighted ? BoldTextFont : TextFont;
            var content = (peakInfo.GetFullString());
            // The label uses the same alpha rule as the lines, so only the highlighted label is
            // fully opaque.
            var textBrush = new SolidBrush(highlighted ? peakInfo.TextColor : Color.FromArgb(100, peakInfo.TextColor));
            g.DrawString(content, textFont, textBrush, peakInfo.TextArea.Location);
        }


        /// <summary>
        /// Draw peak highlight and labels
        /// </summary>
        private void DrawPeakLines(LayeredGraph parentCtrl, Graphics g)
        {
            // The zones are rebuilt here, not in InvalidateData, because MeasureString needs the
            // Graphics.
            if (_recalculateMouseHitZones)
            {
                DetermineMouseHitZones(g, parentCtrl);
                _recalculateMouseHitZones = false;
            }

            // Resetting to identity makes all peak coordinates control pixels, whatever transform
            // the Graphics carried before.
            g.Transform = new Matrix();
            g.CompositingQuality = CompositingQuality.HighSpeed;
            g.SmoothingMode = SmoothingMode.HighSpeed;

            foreach (PeakInfo peak in _peakInfo.Peaks)
            {
                //skip highlighted peak
                if (peak != HighlightedPeak)
                {
                    if (peak.CentreX > parentCtrl.VisibleMinX && peak.CentreX <= parentCtrl.VisibleMaxX)
                    {
                        DrawPeak(g, parentCtrl, peak, false);  //plot the peaks Centre Cursors
                    }
                }
            }

            //Draw currently highlighted peak
            if (HighlightedPeak != null)
            {
                DrawPeak(g, parentCtrl, HighlightedPeak, true);
            }
        }

        private void UpdateROIData()
        {
            // The data is rebuilt from scratch, and only peaks whose
            // EnergyLineAnalysis.IncludedInResults is set get ROI shading, while every visible
            // peak still gets lines and a label.
            PlotData.Clear();
            if (_peakInfo != null)
            {
                foreach (PeakInfo roi in _peakInfo.Peaks)
                {
                    if (roi.EnergyLineAnalysis.IncludedInResults)
                    {
                        PlotData.Add(new ROIPlotInfo(roi.LowX, roi.HighX, roi.BackgroundOffset, roi.BackgroundSlope));
                    }
                }
            }
        }

        public override void OnResize(LayeredGraph parentCtrl)
        {
            // This only flags the zones, which are rebuilt on the next Draw with the new plot
            // area.
            _recalculateMouseHitZones = true;
        }

        public override void OnMouseMove(LayeredGraph parentCtrl, MouseEventArgs e)
        {
            // The previous peak is kept so a refresh happens only when the highlight actually
            // changes.
            PeakInfo existingHighlightedPeak = HighlightedPeak;
            HighlightedPeak = null;
            if (_peakInfo != null || parentCtrl.CursorInGraph(e.Location))
            {
                foreach (MouseHitZone mouseZone in _mouseZones)
                {
                    // The first containing zone wins, so labels take precedence over line zones.
                    if (mouseZone.Area.Contains(e.Location))
                    {
                        HighlightedPeak = mouseZone.Peak;
                        break;
                    }
                }
            }

            if (existingHighlightedPeak != HighlightedPeak)
            {
                // Refreshing only on a change avoids redrawing the graph on every mouse move.
                parentCtrl.Refresh();
            }
        }

        /// <summary>
        /// Pairs a rectangle in control pixels with the peak it selects.
        /// </summary>
        private class MouseHitZone
        {
            public Rectangle Area { get; set; }
            public PeakInfo Peak { get; set; }
            public MouseHitZone(int x, int y, int width, int height, PeakInfo peak)
            {
                Area = new Rectangle(x, y, width, height);
                Peak = peak;
            }
        }
    }
}
