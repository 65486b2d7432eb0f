using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenreRel
{
    using System;

    /// <summary>
    /// Interoperability class raising click events from a map to display GeoLocation.
    /// </summary>
    [ComVisible(true)]
    public class MapInterop
    {
        /// <summary>
        /// ComVisible lets script in a hosted page reach this object and call RaiseMapClick with
        /// the clicked position.
        /// </summary>
        public event EventHandler<MapClickEventArgs> MapClick;

        public void RaiseMapClick(string latLng)
        {
            OnMapClick(latLng);
        }

        private void OnMapClick(string latLng)
        {
            // With no subscribers, the click is dropped.
            if (MapClick != null)
            {
                MapClick(this, new MapClickEventArgs(latLng));
            }
        }

    }
}
