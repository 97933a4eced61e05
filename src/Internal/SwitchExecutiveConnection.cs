/*
 * Site-specific pin connection that also names a switch executive virtual device. Its
 * comma-separated siteNumber string is parsed into integers whenever it changes and returned from
 * Sites.
 */
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    /// <summary>
    /// Route connections for the switch executive model between:
    ///   Sites
    ///   DUTs
    ///   DUT Relays
    /// </summary>
    public class SwitchExecutiveConnection : PinConnectionBase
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
                // An equal value skips reparsing; otherwise "0,1" yields [0, 1], and an entry that
                // is not an integer throws XmlException during assignment.
                if (value != _siteNumber)
                {
                    _siteNumber = value;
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

        /// <summary>
        /// Null leaves the attribute out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string switchExecutiveVirtualDevice
        {
            get; set;
        }
    }
}
