/*
 * Abstract connection between a pin and an instrument channel, with an optional de-embedding file
 * and orientation. It maps instrument, pin and channel onto ConnectionBase's generic Instrument,
 * PinOrRelay and ChannelOrControlLine accessors. Site handling is left to subclasses; those
 * without a site list keep the single site -1.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemConnection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Connection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiplexedDUTPinRoute))]
    public abstract class PinConnectionBase : ConnectionBase
    {
        /// <summary>
        /// Starting channel at "" matches DefaultValue(""), so an element without a channel
        /// attribute reads as "" rather than null, and an empty channel is not written back.
        /// </summary>
        protected PinConnectionBase()
        {
            this.channel = "";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pin
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string instrument
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue("")]
        public string channel
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deembeddingFilePath
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DeembeddingOrientationEnum deembeddingOrientation
        {
            get; set;
        }

        /// <summary>
        /// Specified flag for deembeddingOrientation: the enum attribute is written only when this
        /// is true, and reading the attribute sets it to true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool deembeddingOrientationSpecified
        {
            get; set;
        }

        public override string Instrument
        {
            get { return instrument; }
        }

        /// <summary>
        /// PinOrRelay is the pin name here; relay connections return the relay instead.
        /// </summary>
        public override string PinOrRelay
        {
            get { return pin; }
        }

        public override string ChannelOrControlLine
        {
            get { return channel; }
        }
    }
}
