/*
 * Named relay configuration made of RelayPosition elements, each pairing a relay name with a
 * position value.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class RelayConfiguration
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get; set;
        }

        /// <summary>
        /// Written as repeated RelayPosition elements with no wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RelayPosition")]
        public RelayPosition[] RelayPosition
        {
            get;set;
        }
    }
}
