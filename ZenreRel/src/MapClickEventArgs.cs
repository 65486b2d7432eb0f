/*
 * Event data for a map click that parses its text position into a GeoLocation field.
 */
using System;

namespace ZenreRel
{
    using System;



    public class MapClickEventArgs : EventArgs
    {
        public GeoLocation Location = GeoLocation.Empty;

        public MapClickEventArgs(string latLng)
        {
            GeoLocation.TryParse(latLng, out this.Location);
        }
    }
}
