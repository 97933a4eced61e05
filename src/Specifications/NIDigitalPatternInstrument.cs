/*
 * Public view of a digital pattern instrument from the pin map: it copies name, channel count and
 * group, and reports its class name as the instrument type. It exposes one instrument resource
 * named after the instrument.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIDigitalPatternInstrument : IGroupableInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public int NumberOfChannels { get; }

        /// <inheritdoc/>
        public string Group { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NIDigitalPatternInstrument(Internal.NIDigitalPatternInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            NumberOfChannels = internalInstrument.numberOfChannels;
            // The group name is copied as given, with no check that it is present.
            Group = internalInstrument.group;
            InstrumentType = nameof(NIDigitalPatternInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
