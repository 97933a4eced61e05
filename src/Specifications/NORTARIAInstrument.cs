/*
 * Public view of an instrument of the NORTARIA type from the pin map: it copies the name, reports
 * its class name as the instrument type, and exposes one same-named resource.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NORTARIAInstrument : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NORTARIAInstrument(Internal.NORTARIAInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NORTARIAInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
