/*
 * Public view of a DMM instrument from the pin map: it copies the name, reports its class name as
 * the instrument type, and exposes one instrument resource with the same name.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIDmmInstrument : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NIDmmInstrument(Internal.NIDmmInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NIDmmInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
