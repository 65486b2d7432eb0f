/*
 * Pairs a spectrum graph with a chosen color for an event; both readonly fields are fixed at
 * construction.
 */
using Spect;
using System;
using System.Drawing;

namespace USBSpect.Controls {
    public class ColorSelectedEventArgs : EventArgs {
        public readonly GammaGraph SpectrumGraph;
        public readonly Color Color;

        public ColorSelectedEventArgs(GammaGraph spectrumGraph, Color color) {
            SpectrumGraph = spectrumGraph;
            Color = color;
        }
    }
}
