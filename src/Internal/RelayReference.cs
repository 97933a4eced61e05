/*
 * Reference from a relay group to a relay by name, held in the relay attribute.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class RelayReference
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string relay
        {
            get; set;
        }
    }
}
