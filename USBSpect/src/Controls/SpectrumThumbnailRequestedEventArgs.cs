using System;
using Spect;

namespace USBSpect.Controls {

    /// <summary>
    /// The <see cref="AggregationInputTable.SpectrumThumbnailRequested"/> event, which allows the parent to resource the input display items.
    /// This can apply when the spectrum has been opened ad-hoc, from the aggregation spectrum, so isn't related to any project object.
    /// </summary>
    public class SpectrumThumbnailRequestedEventArgs : EventArgs {
        public readonly Spectrum Spectrum;
        /// <summary>
        /// Left null unless a handler assigns it, so callers must allow for no thumbnail.
        /// </summary>
        public GammaThumbnail Thumbnail;

        public SpectrumThumbnailRequestedEventArgs(Spectrum spectrum) {
            this.Spectrum = spectrum;
        }
    }
}
