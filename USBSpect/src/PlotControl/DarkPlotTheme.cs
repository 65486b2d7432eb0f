/*
 * Supplies fixed colours for a black-background plot and hands out trace colours from a pool.
 * GetNextColour takes from the front of a list that starts with three colours, and ReturnColour
 * appends a colour to the back so it can be handed out again. When the pool is empty it makes a
 * random opaque colour with each channel in 128–255, which keeps it light.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace USBSpect.PlotControl
{
    public class DarkPlotTheme : IPlotTheme
    {
        /// <summary>
        /// The front entry is handed out first and returned colours join the back, so order decides
        /// reuse.
        /// </summary>
        private List<Color> _colours = new List<Color>();

        public DarkPlotTheme()
        {
            _colours.Add(Color.Yellow);
            _colours.Add(Color.LightBlue);
            _colours.Add(Color.LightCyan);
        }

        public string Name
        {
            get { return "Dark"; }
        }

        public Color Background
        {
            get { return Color.Black; }
        }

        public Color Axis
        {
            get { return Color.White; }
        }

        public Color ROIForeground
        {
            get { return Color.OrangeRed; }
        }

        public Color ROIBackground
        {
            get { return Color.DarkRed; }
        }

        public Color PeakROI
        {
            get { return Color.Blue; }
        }

        public Color PeakROIBackground
        {
            get { return Color.DarkBlue; }
        }

        public Color ZoomHighlight
        {
            // Alpha 128 makes the zoom highlight about half transparent.
            get { return Color.FromArgb(128, Color.LightGray); }
        }

        public Color GetNextColour()
        {
            // For example, the first three calls give Yellow, LightBlue and LightCyan, and a
            // fourth call with nothing returned gives a random colour.
            if (_colours.Count > 0)
            {
                Color colour = _colours.First();
                _colours.RemoveAt(0);
                return colour;
            }
            else
            {
                Random r = new Random();
                // r.Next(128) yields 0–127, so adding 128 puts each channel in 128–255.
                return Color.FromArgb(255, r.Next(128) + 128, r.Next(128) + 128, r.Next(128) + 128);
            }
        }

        public void ReturnColour(Color colour)
        {
            // Nothing is checked here, so returning the same colour twice puts it in the pool
            // twice.
            _colours.Add(colour);
        }
    }
}
