/*
 * Pairs one relay with the position value it should take within a relay configuration.
 */
namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc cref="IRelayPosition"/>
    public class RelayPosition : IRelayPosition
    {
        /// <inheritdoc/>
        public IRelay Relay { get; }

        /// <inheritdoc/>
        public RelayPositionValue PositionValue { get; }

        /// <summary/>
        public RelayPosition(IRelay relay, RelayPositionValue relayPositionValue)
        {
            Relay = relay;
            PositionValue = relayPositionValue;
        }
    }
}
