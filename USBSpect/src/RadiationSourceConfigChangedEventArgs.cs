using System;

namespace USBSpect
{
    // Event args used when a radiation source config changes.
    public class RadiationSourceConfigChangedEventArgs : EventArgs
    {
        public readonly RadiationSourceConfig RadiationSourceConfig;

        public RadiationSourceConfigChangedEventArgs(RadiationSourceConfig radiationSourceConfig)
        {
            this.RadiationSourceConfig = radiationSourceConfig;
        }
    }
}
