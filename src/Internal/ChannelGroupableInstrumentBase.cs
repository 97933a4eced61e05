/*
 * Abstract instrument base that carries named channel groups, with NIDCPowerInstrument registered
 * as a derived type for XML serialization.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIDCPowerInstrument))]
    public abstract class ChannelGroupableInstrumentBase : InstrumentBase
    {
        /// <summary>
        /// Written as repeated ChannelGroup elements directly under the instrument, with no wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ChannelGroup")]
        public NamedChannelGroup[] ChannelGroup
        {
            get;set;
        }
    }
}
