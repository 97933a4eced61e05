/*
 * Relay connection with no site list, keeping the default single site -1 and IsSiteConnection
 * false.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class SystemRelayConnection : RelayConnectionBase
    {
        public SystemRelayConnection()
        {
        }
    }
}
