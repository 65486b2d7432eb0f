/*
 * Carries a spectrum graph and whether it became selected or deselected, in readonly fields set
 * once by the constructor.
 */
using System;
using Spect;

namespace USBSpect.Controls {
    public class AggregationInputSelectionChangedEventArgs : EventArgs {
        public readonly GammaGraph SpectrumGraph;
        public readonly bool IsSelected;

        public AggregationInputSelectionChangedEventArgs(GammaGraph spectrumGraph, bool isSelected) {
            SpectrumGraph = spectrumGraph;
            IsSelected = isSelected;
        }
    }
}
