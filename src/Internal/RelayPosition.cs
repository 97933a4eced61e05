/*
 * One relay's setting within a configuration: the relay name and an enum position value.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class RelayPosition
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string relay
        {
            get; set;
        }

        /// <summary>
        /// An enum value with no Specified flag, so it is always written.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RelayPositionValueEnum position
        {
            get; set;
        }
    }
}
