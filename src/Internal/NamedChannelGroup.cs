/*
 * Named subset of an instrument's channels; channels is kept as one unparsed attribute string.
 */
using System;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NamedChannelGroup
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string channels
        {
            get; set;
        }
    }
}
