/*
 * Site-specific connection from a relay to a relay driver control line. Its comma-separated
 * siteNumber string is parsed into integers whenever it changes and returned from Sites.
 */
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    /// <summary>
    /// Route connections between:
    ///   Sites
    ///   DUTs
    ///   DUT Relays
    ///   DUT <-> Relay Driver & Lines
    /// </summary>
    [System.SerializableAttribute()]
    public class RelayConnection : RelayConnectionBase
    {
        /// <summary>
        /// Both defaults stand for SiteNotApplicable (-1), so an unassigned siteNumber reports the
        /// single site -1.
        /// </summary>
        private string _siteNumber = SiteNotApplicable.ToString(CultureInfo.InvariantCulture);
        private int[] _sites = new int[] { SiteNotApplicable };

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string siteNumber
        {
            get
            {
                return this._siteNumber;
            }
            set
            {
                if (value != _siteNumber)
                {
                    _siteNumber = value;
                    // Parsing happens here, so "1,x" throws XmlException on assignment and "1,3"
                    // yields [1, 3]; an equal value skips this step.
                    _sites = ParseSiteList(_siteNumber).ToArray();
                }
            }
        }

        public override bool IsSiteConnection
        {
            get { return true; }
        }

        public override int[] Sites
        {
            get { return _sites; }
        }
    }
}
