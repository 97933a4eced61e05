/*
 * Multiplexer entry in the instruments list, identified by a type id that defaults to
 * NIGenericMultiplexer.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class Multiplexer : InstrumentBase
    {
        public Multiplexer()
        {
            // Matches DefaultValue, so a missing attribute leaves the generic id and that value is
            // not written back.
            this.multiplexerTypeId = "NIGenericMultiplexer";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue("NIGenericMultiplexer")]
        public string multiplexerTypeId
        {
            get; set;
        }
    }
}
