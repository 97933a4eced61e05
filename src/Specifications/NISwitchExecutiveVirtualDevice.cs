/*
 * Public view of a switch executive virtual device from the pin map: it copies the name, reports
 * its class name as the instrument type, and exposes one same-named instrument resource.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NISwitchExecutiveVirtualDevice : ISwitchExecutiveVirtualDevice
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NISwitchExecutiveVirtualDevice(Internal.NISwitchExecutiveVirtualDevice internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NISwitchExecutiveVirtualDevice);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
