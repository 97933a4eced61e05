/*
 * Abstract connection from a relay to a control line of a relay driver module, mapping
 * relayDriverModule, relay and controlLine onto ConnectionBase's generic accessors.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemRelayConnection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelayConnection))]
    public abstract class RelayConnectionBase : ConnectionBase
    {
        /// <summary>
        /// Starting controlLine at "" matches DefaultValue(""), so a missing attribute reads as ""
        /// rather than null, and an empty value is not written back.
        /// </summary>
        protected RelayConnectionBase()
        {
            this.controlLine = "";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string relay
        {
            get;set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string relayDriverModule
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue("")]
        public string controlLine
        {
            get; set;
        }

        /// <summary>
        /// Relay connections report the driver module as their instrument.
        /// </summary>
        public override string Instrument
        {
            get { return relayDriverModule; }
        }

        public override string PinOrRelay
        {
            get { return relay; }
        }

        public override string ChannelOrControlLine
        {
            get { return controlLine; }
        }
    }
}
