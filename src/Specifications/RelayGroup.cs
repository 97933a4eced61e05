/*
 * A named group of relays that keeps them in the given order as an array and also indexes them by
 * name for lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc cref="IRelayGroup"/>
    public class RelayGroup : IRelayGroup
    {
        private readonly Dictionary<string, IRelay> _relayReferencesByName;

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public IRelay[] RelayReferences { get; }

        /// <inheritdoc/>
        public IEnumerable<IRelay> Items => RelayReferences;

        /// <summary/>
        public RelayGroup(string name, List<IRelay> relayReferences)
        {
            // ToDictionary throws ArgumentException if two relays share a name, so duplicate relay
            // names stop construction.
            _relayReferencesByName = relayReferences.ToDictionary(x => x.Name);

            Name = name;
            RelayReferences = relayReferences.ToArray();
        }

        /// <inheritdoc/>
        public IRelay TryGetRelayReferenceByName(string relayName)
        {
            // TryGetValue already sets relay to null on a miss; the method returns null instead of
            // throwing.
            if (!_relayReferencesByName.TryGetValue(relayName, out IRelay relay))
            {
                relay = null;
            }

            return relay;
        }
    }
}
