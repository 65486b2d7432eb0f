/*
 * Wraps the spectrum graph to be cloned in an event argument whose only field is readonly.
 */
using System;
using Spect;

namespace USBSpect.Controls
{
    public class CloneGraphEventArgs : EventArgs
    {
        public readonly GammaGraph SpectrumGraph;

        public CloneGraphEventArgs(GammaGraph spectrumGraph)
        {
            SpectrumGraph = spectrumGraph;
        }
    }
}
