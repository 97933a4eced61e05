/*
 * Public view of an oscilloscope instrument from the pin map: it copies name, channel count and
 * group, and reports its class name as the instrument type. It exposes one instrument resource
 * named after the instrument, and the group is not checked.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIScopeInstrument : IGroupableInstrument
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
        public NIScopeInstrument(Internal.NIScopeInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            NumberOfChannels = internalInstrument.numberOfChannels;
            Group = internalInstrument.group;
            InstrumentType = nameof(NIScopeInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
