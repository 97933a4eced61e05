/*
 * Instrument entry with a channel count; a missing numberOfChannels attribute reads as 0.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIFGenInstrument : InstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfChannels
        {
            get; set;
        }
    }
}
