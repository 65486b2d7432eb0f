using System;
using USBSpect.Model;

namespace USBSpect
{
    // Event args used when an energy line config changes. Includes the radiation source config
    // and the energy line config.
    public class EnergyLineConfigChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are fixed at construction. The energy line config may already have been
        /// removed from its parent when the event is raised.
        /// </summary>
        public readonly RadiationSourceConfig RadiationSourceConfig;
        public readonly EnergyLineConfig EnergyLineConfig;

        public EnergyLineConfigChangedEventArgs(RadiationSourceConfig radiationSourceConfig,
            EnergyLineConfig energyLineConfig)
        {
            this.RadiationSourceConfig = radiationSourceConfig;
            this.EnergyLineConfig = energyLineConfig;
        }
    }
}
