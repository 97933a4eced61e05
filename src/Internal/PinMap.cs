/*
 * Root of the pin map XML document and the connection base type shared by every connection kind.
 * PinMap holds instruments, pins, groups, sites, connections, relays and relay configurations as
 * wrapped arrays, and the XmlArrayItem type lists give the element names inside each array.
 * ConnectionBase exposes each connection through the same Instrument, PinOrRelay and
 * ChannelOrControlLine accessors and supplies site parsing. Subclasses that carry a siteNumber
 * string call ParseSiteList when it changes and return the result from Sites, while the rest
 * report the single site -1.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    /// <summary>
    /// XmlRoot fixes the namespace of the root element, so XmlSerializer rejects a document whose
    /// root is in another namespace.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.ni.com/TestStand/SemiconductorModule/PinMap.xsd", IsNullable = false)]
    public class PinMap
    {
        /// <summary>
        /// Each XmlArrayItem maps one child element name of Instruments to a subclass, and an
        /// element whose name is not listed is not read as an instrument.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIDCPowerInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIDigitalPatternInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIDmmInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIFGenInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIScopeInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIRelayDriverModule), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIRFPMInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIRFSAInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NORTARIAInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIVSTInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NIModelBasedInstrument), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(NISwitchExecutiveVirtualDevice), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(Multiplexer), IsNullable = false)]
        public InstrumentBase[] Instruments
        {
            get; set;
        }

        /// <summary>
        /// The array is typed object[], so it accepts any object at compile time, but only DUTPin
        /// and SystemPin are mapped, and writing an item of any other type fails.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(DUTPin), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SystemPin), IsNullable = false)]
        public object[] Pins
        {
            get; set;
        }

        /// <summary>
        /// Items are written as PinGroup elements inside a PinGroups wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("PinGroup", IsNullable = false)]
        public PinMapPinGroup[] PinGroups
        {
            get; set;
        }

        /// <summary>
        /// With no type or name given, items use the default element name Site.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Site[] Sites
        {
            get; set;
        }

        /// <summary>
        /// Each listed type maps an element name to a connection class; a subclass that is not
        /// listed, such as FlattenedMultiplexedConnection, cannot be written through this array.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(Connection), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SystemConnection), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(RelayConnection), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SystemRelayConnection), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(MultiplexedConnection), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SwitchExecutiveConnection), IsNullable = false)]
        public ConnectionBase[] Connections
        {
            get; set;
        }

        /// <summary>
        /// decimal keeps the schema version exactly as written, for example 1.5, with no binary
        /// rounding.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal schemaVersion
        {
            get; set;
        }

        /// <summary>
        /// Relay items map to SiteRelay or SystemRelay elements; Relay itself is abstract and has
        /// no element of its own.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SiteRelay), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SystemRelay), IsNullable = false)]
        public Relay[] Relays
        {
            get; set;
        }

        /// <summary>
        /// Items are written as RelayGroup elements inside a RelayGroups wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("RelayGroup", IsNullable = false)]
        public RelayGroup[] RelayGroups
        {
            get; set;
        }

        /// <summary>
        /// Each RelayConfiguration element names a set of relay positions.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RelayConfiguration[] RelayConfigurations
        {
            get; set;
        }
    }

    /// <summary>
    /// Common view over pin, relay, multiplexed and switch connections, so callers can read the
    /// instrument, the pin or relay, and the channel or control line without knowing the subclass.
    /// </summary>
    [System.SerializableAttribute()]
    public abstract class ConnectionBase
    {
        /// <summary>
        /// Pin connections return instrument, and relay connections return relayDriverModule.
        /// </summary>
        public abstract string Instrument
        {
            get;
        }

        /// <summary>
        /// Gives the pin name for pin connections and the relay name for relay connections;
        /// MultiplexedConnection returns "" because its pins sit in its routes.
        /// </summary>
        public abstract string PinOrRelay
        {
            get;
        }

        /// <summary>
        /// Gives the channel for pin and multiplexed connections and the control line for relay
        /// connections; both the pin and relay bases start this value at "".
        /// </summary>
        public abstract string ChannelOrControlLine
        {
            get;
        }

        /// <summary>
        /// Gets if the instance is for a site specific connection
        /// </summary>
        public virtual bool IsSiteConnection { get { return false; } }

        /// <summary>
        /// Returns the value "-1"
        /// </summary>
        protected const int SiteNotApplicable = -1;
        /// <summary>
        /// Returns an array with one element filled with the value "-1"
        /// </summary>
        private static readonly int[] SitesNotApplicableArray = new int[] { SiteNotApplicable };

        /// <summary>
        /// Gets the sites in the connection
        /// </summary>
        public virtual int[] Sites { get { return SitesNotApplicableArray; } }

        /// <summary>
        /// Parses integers from a comma separated string
        /// </summary>
        /// <param name="siteNumbers">A comma separated string of sites</param>
        protected static IEnumerable<int> ParseSiteList(string siteNumbers)
        {
            // Splits on commas only, so entries keep their spaces: "0, 1" gives "0" and " 1".
            // Because this is an iterator, nothing runs until enumeration starts, and the callers
            // force it at once with ToArray.
            string[] siteStrings = siteNumbers.Split(',');
            foreach (var siteString in siteStrings)
            {
                int site;
                // NumberStyles.Integer allows surrounding white space and a sign, so " 1" parses
                // to 1 and "-1" to -1. An empty entry, as in "1,,2", or a value beyond int range
                // fails and throws XmlException naming the trimmed entry.
                if (!int.TryParse(siteString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out site))
                    throw new XmlException(string.Format(CultureInfo.CurrentCulture, "Invalid site {0} in siteNumber list", siteString.Trim()));
                // Sites are yielded in input order with duplicates kept, so "2,2" gives [2, 2].
                yield return site;
            }
        }
    }
}
