/*
 * Abstract named pin, specialized as SystemPin or DUTPin; XmlInclude lets a PinBase value be
 * serialized as either subtype.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemPin))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DUTPin))]
    public abstract class PinBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get; set;
        }
    }
}
