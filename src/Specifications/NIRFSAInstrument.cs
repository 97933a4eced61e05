/*
 * Public view of an RF signal analyzer instrument from the pin map: it copies the name, reports
 * its class name as the instrument type, and exposes one same-named instrument resource.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIRFSAInstrument : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NIRFSAInstrument(Internal.NIRFSAInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NIRFSAInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
