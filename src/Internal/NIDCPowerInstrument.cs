/*
 * DC power instrument with a channel count attribute and, through its base, named channel groups.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIDCPowerInstrument : ChannelGroupableInstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfChannels
        {
            get; set;
        }
    }
}
