/*
 * Presents a multiplexer from the internal pin-map data as a public instrument, copying its name
 * and type ID and reporting the class name as its instrument type.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class Multiplexer : IMultiplexer
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <inheritdoc/>
        public string MultiplexerTypeId { get; }

        /// <summary/>
        public Multiplexer(Internal.Multiplexer internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(Multiplexer);
            // The single instrument resource built below reuses the multiplexer name, so resource
            // name and instrument name always match.
            MultiplexerTypeId = internalInstrument.multiplexerTypeId;

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };
        }
    }
}
