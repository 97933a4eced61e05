/*
 * A named relay configuration that copies the given positions into an array, so later changes to
 * the caller's list do not alter RelayPositions.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc cref="IRelayConfiguration"/>
    public class RelayConfiguration : IRelayConfiguration
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public IRelayPosition[] RelayPositions { get; }

        /// <summary/>
        public RelayConfiguration(string name, List<IRelayPosition> relayPositions)
        {
            Name = name;
            RelayPositions = relayPositions.ToArray();
        }
    }
}
