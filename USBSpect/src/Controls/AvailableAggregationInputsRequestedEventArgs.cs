using System;
using System.Collections.Generic;
using Spect;

namespace USBSpect.Controls {
    /// <summary>
    /// The <see cref="AggregationInputTable.AvailableAggregationInputsRequested"/> event, which allows the parent to resource the input display items.
    /// This can apply when the spectrum has been opened ad-hoc, from the aggregation spectrum, so isn't related to any project object.
    /// </summary>
    public class AvailableAggregationInputsRequestedEventArgs : EventArgs {
        /// <summary>
        /// The spectrum whose available inputs are requested; fixed at construction.
        /// </summary>
        public readonly Spectrum Spectrum;
        /// <summary>
        /// The inputs to provide for display.
        /// As this isn't passed as argument to the function, it is a class member.
        /// </summary>
        public readonly List<GammaGraph> AvailableInputs = new List<GammaGraph>();

        public AvailableAggregationInputsRequestedEventArgs(Spectrum spectrum) {
            this.Spectrum = spectrum;
        }
    }
}
