/*
 * Public view of a relay driver module from the pin map: it copies the name and control line
 * count, and reports its class name as the instrument type.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIRelayDriverModule : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <inheritdoc/>
        public int NumberOfControlLines { get; }

        /// <summary/>
        public NIRelayDriverModule(Internal.NIRelayDriverModule internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NIRelayDriverModule);

            // The control line count is copied as given, with no range check.
            NumberOfControlLines = internalInstrument.numberOfControlLines;

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
