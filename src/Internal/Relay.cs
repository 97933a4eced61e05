/*
 * Abstract named relay, specialized as SiteRelay or SystemRelay, with optional display labels for
 * its open and closed states stored as XML attributes.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SiteRelay))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemRelay))]
    public abstract class Relay
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get; set;
        }

        /// <summary>
        /// Labels are plain strings with no default, and a null label leaves its attribute out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string openStateDisplayLabel
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string closedStateDisplayLabel
        {
            get; set;
        }
    }
}
