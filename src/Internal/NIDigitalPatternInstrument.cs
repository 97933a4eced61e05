/*
 * Digital pattern instrument with a channel count and an optional group name, both stored as XML
 * attributes.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIDigitalPatternInstrument : InstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfChannels
        {
            get; set;
        }

        /// <summary>
        /// A null group leaves the attribute out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string group
        {
            get; set;
        }
    }
}
