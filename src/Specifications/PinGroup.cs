/*
 * A named group of pins that keeps the pins in the given order as an array and also indexes them
 * by name for lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class PinGroup : IPinGroup
    {
        private readonly Dictionary<string, IPin> _pinReferencesByName;

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public IPin[] PinReferences { get; }

        /// <inheritdoc/>
        public IEnumerable<IPin> Items { get; }

        /// <summary/>
        public PinGroup(string name, List<IPin> pinReferences)
        {
            // ToDictionary throws ArgumentException when two pins share a name, so a group cannot
            // list the same pin name twice.
            _pinReferencesByName = pinReferences.ToDictionary(x => x.Name);
            Name = name;
            PinReferences = pinReferences.ToArray();
            Items = PinReferences;
        }

        /// <inheritdoc/>
        public IPin TryGetPinReferenceByName(string pinName)
        {
            // Returns null for an unknown name instead of throwing.
            _pinReferencesByName.TryGetValue(pinName, out IPin pin);
            return pin;
        }
    }
}
