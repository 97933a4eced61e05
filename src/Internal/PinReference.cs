/*
 * Reference from a pin group to a pin by name, held in the pin attribute.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class PinReference
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pin
        {
            get; set;
        }
    }
}
