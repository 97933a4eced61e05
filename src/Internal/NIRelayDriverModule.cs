/*
 * Instrument entry with a control line count; a missing attribute reads as 0.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIRelayDriverModule : InstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfControlLines
        {
            get; set;
        }
    }
}
