using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    /// <summary>
    /// One instrument channel shared by several routes, each naming a pin, a multiplexer and sites.
    /// Sites and IsSiteConnection keep the base defaults here, {-1} and false, because per-site
    /// data lives on the routes.
    /// </summary>
    [System.SerializableAttribute()]
    public class MultiplexedConnection : ConnectionBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string instrument
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string channel
        {
            get; set;
        }

        /// <summary>
        /// Routes are repeated elements with no wrapper; the property is null when there are none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MultiplexedDUTPinRoute")]
        public MultiplexedDUTPinRoute[] MultiplexedDUTPinRoute
        {
            get; set;
        }

        public override string Instrument
        {
            get { return instrument; }
        }

        public override string PinOrRelay
        {
            // Pins sit on the routes, so the connection itself reports none.
            get { return string.Empty; }
        }

        public override string ChannelOrControlLine
        {
            get { return channel; }
        }
    }

    /// <summary>
    /// Holds its own site list, but IsSiteConnection is not overridden and reports false.
    /// </summary>
    [System.SerializableAttribute()]
    public class MultiplexedDUTPinRoute : PinConnectionBase
    {
        /// <summary>
        /// These two defaults agree, so setting "-1" skips parsing and Sites stays {-1}.
        /// </summary>
        private string _siteNumber = SiteNotApplicable.ToString(CultureInfo.InvariantCulture);
        private int[] _sites = new int[] { SiteNotApplicable };

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string multiplexer
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string routeName
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string siteNumber
        {
            get
            {
                return this._siteNumber;
            }
            set
            {
                // Parses only on change, keeping Sites in step with the string. A malformed list
                // throws XmlException.
                if (value != _siteNumber)
                {
                    _siteNumber = value;
                    _sites = ParseSiteList(_siteNumber).ToArray();
                }
            }
        }

        public override int[] Sites
        {
            get { return _sites; }
        }
    }

    /// <summary>
    /// A connection flattened from a multiplexed connection and one of its routes. It not only uses the usual connection, but also uses the route 
    /// in the connection to derive its multiplexer
    /// </summary>
    public class FlattenedMultiplexedConnection : Connection
    {
        /// <summary>
        /// The name of the multiplexer in this connection
        /// </summary>
        public string multiplexer { get; set; }
        /// <summary>
        /// The name of the route under the multiplexer
        /// </summary>
        public string routeName { get; set; }

        /// <summary>
        /// Constructs a flattened connection
        /// </summary>
        /// <param name="connection">The top-level connection</param>
        /// <param name="route">The connection route</param>
        public FlattenedMultiplexedConnection(MultiplexedConnection connection, MultiplexedDUTPinRoute route)
        {
            // Instrument and channel come from the parent connection. Pin, sites, multiplexer,
            // route name and de-embedding come from the route.
            this.instrument = connection.instrument;
            this.channel = connection.channel;
            this.pin = route.pin;
            // Goes through the Connection setter, so the route's list is parsed again. A route
            // left at "-1" keeps Sites {-1}, and a malformed one throws here.
            this.siteNumber = route.siteNumber;

            this.multiplexer = route.multiplexer;
            this.routeName = route.routeName;

            // De-embedding is taken from the route because MultiplexedConnection carries none.
            this.deembeddingFilePath = route.deembeddingFilePath;
            this.deembeddingOrientation = route.deembeddingOrientation;
            this.deembeddingOrientationSpecified = route.deembeddingOrientationSpecified;
        }
    }
}
