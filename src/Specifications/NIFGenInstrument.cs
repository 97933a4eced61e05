/*
 * Public view of a function generator instrument from the pin map: it copies name and channel
 * count, and reports its class name as the instrument type.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIFGenInstrument : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public int NumberOfChannels { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NIFGenInstrument(Internal.NIFGenInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            // The channel count is copied without checks; zero or other values pass through
            // unchanged.
            NumberOfChannels = internalInstrument.numberOfChannels;
            InstrumentType = nameof(NIFGenInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
