using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies the test conditions to use when checking continuity at a location on the DIB.
    /// </summary>
    public class FormulaBasedContinuityTestItem
    {
        private string _pin;
        private string _site;

        /// <summary>
        /// Gets or sets the pin on which to perform the continuity test.
        /// </summary>
        public string Pin
        {
            get
            {
                return _pin;
            }

            set
            {
                // Null and empty are rejected first, since IsValidIdentifier is called only on
                // non-empty text.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException(nameof(Pin));
                }
                else if (!Formula.IsValidIdentifier(value))
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidIdentifier, value));
                }

                _pin = value;
            }
        }
        /// <summary>
        /// Gets or sets the PXI sites that the pin is connected to.
        /// </summary>
        public string Site
        {
            get
            {
                return _site;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentException(nameof(Site));
                }

                // Whitespace only is stored as empty, meaning all sites; null alone throws.
                if (string.IsNullOrWhiteSpace(value))
                {
                    // an empty string signifies 'all' PXI sites.
                    _site = string.Empty;
                    return;
                }

                bool foundSystemSite = false;
                bool foundDutSite = false;
                SortedSet<int> siteSet = new SortedSet<int>();
                // Input is normalized, so " 3, 1,1 " is stored as "1, 3": sorted, without
                // duplicates, and joined with ", ".
                value = value.Trim();

                // iterate through all sites with system site replaced by -1
                foreach (string site in value.ToUpperInvariant().Split(',').Select(x => x.Trim()).Select(x => x == Resources.SystemPinKeyword.ToUpperInvariant() ? "-1" : x))
                {
                    // Empty entries such as the one in "1,,2" are rejected, as are values below
                    // -1. Anything int.TryParse cannot read, including overflow, fails as well.
                    if (string.IsNullOrWhiteSpace(site)
                        || !int.TryParse(site, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsedSite)
                        || parsedSite < -1)
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidSiteString, site));
                    }
                    else  // add site to sorted set
                    {
                        // Only newly added sites change the flags, so a repeated site never
                        // triggers the mixed-site check twice.
                        if (siteSet.Add(parsedSite))
                        {
                            if (parsedSite == -1)
                            {
                                foundSystemSite = true;
                            }
                            else
                            {
                                foundDutSite = true;
                            }
                            // don't allow system site and DUT sites
                            if (foundSystemSite && foundDutSite)
                            {
                                throw new FormatException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidSiteString_BothSystemAndDutSites, value));
                            }
                        }
                    }
                }
                // The stored string uses -1 for the system site, so SiteAsIntegers can parse it
                // again without error.
                _site = string.Join(", ", siteSet.Select(site => site.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Gets the site as an enumerable of integers.
        /// </summary>
        public IEnumerable<int> SiteAsIntegers
        {
            get
            {
                // An empty site means all sites and gives no integers, not an error.
                if (string.IsNullOrEmpty(Site))
                {
                    yield break;
                }
                foreach (var site in Site.ToUpperInvariant().Split(',').Select(x => x.Trim()).Select(x => x == Resources.SystemPinKeyword.ToUpperInvariant() ? "-1" : x))
                {
                    // Site always holds normalized integers written by the setter, so this parse
                    // is expected to succeed.
                    yield return int.Parse(site, NumberStyles.Integer, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets the expression defining the level of current, in amperes, to use when performing a continuity test.
        /// </summary>
        public Formula CurrentLevel { get; }

        /// <summary>
        /// Gets the expression defining the voltage limit, in volts, when performing a continuity test.
        /// </summary>
        public Formula VoltageLimit { get; }

        /// <summary>
        /// Gets the expression defining the maximum voltage drop to be considered passing, in volts, when performing a continuity test on this pin/site.
        /// </summary>
        public Formula MaxVoltageDrop { get; }

        /// <summary>
        /// Gets the expression defining the minimum voltage drop to be considered passing, in volts, when performing a continuity test on this pin/site.
        /// </summary>
        public Formula MinVoltageDrop { get; }

        /// <summary>
        /// Specifies the condition to measure when connecting non-digital, non-power pins during a DUT continuity test. These conditions are
        /// defined in the context of the TestStand deployment that this driver runs within.
        /// </summary>
        /// <param name="pin">The pin to perform a continuity test on.</param>
        /// <param name="site">The PXI sites that the pin is connected to.</param>
        /// <param name="currentLevel">The level of current, in amperes, to use when testing continuity of this pin.</param>
        /// <param name="voltageLimit">The voltage limit, in volts, when performing a continuity test.</param>
        /// <param name="maxVoltageDrop">The maximum voltage drop, in volts, to be considered passing.</param>
        /// <param name="minVoltageDrop">The minimum voltage drop, in volts, to be considered passing.</param>
        public FormulaBasedContinuityTestItem(string pin, string site, string currentLevel, string voltageLimit, string maxVoltageDrop, string minVoltageDrop)
        {
            // Pin and Site run their setters here, so an invalid value throws before any formula
            // is created.
            Pin = pin;
            Site = site;
            // The current formula uses amperes; the three voltage formulas below use volts.
            // Definitions are not evaluated at this point.
            CurrentLevel = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "A")
            {
                Definition = currentLevel,
            };
            VoltageLimit = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "V")
            {
                Definition = voltageLimit,
            };
            MaxVoltageDrop = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "V")
            {
                Definition = maxVoltageDrop,
            };
            MinVoltageDrop = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "V")
            {
                Definition = minVoltageDrop,
            };
        }

        /// <summary>
        /// Sets the expression to be evaluated to determine how much current, in amperes, to use for full scale when performing a continuity test on this pin.
        /// </summary>
        /// <param name="currentLevelDefinition">The expression to be evaluated.</param>
        public void SetCurrentLevel(string currentLevelDefinition)
        {
            CurrentLevel.Definition = currentLevelDefinition;
        }

        /// <summary>
        /// Sets the expression to be evaluated to determine the voltage limit, in volts, when performing a continuity test on this pin.
        /// </summary>
        /// <param name="voltageLimitDefinition">The expression to be evaluated.</param>
        public void SetVoltageLimit(string voltageLimitDefinition)
        {
            VoltageLimit.Definition = voltageLimitDefinition;
        }

        /// <summary>
        /// Sets the expression to be evaluated to determine the maximum voltage drop, in volts, to be considered passing, when performing a continuity test on this pin.
        /// </summary>
        /// <param name="maxVoltageDropDefinition">The expression to be evaluated.</param>
        public void SetMaxVoltageDrop(string maxVoltageDropDefinition)
        {
            MaxVoltageDrop.Definition = maxVoltageDropDefinition;
        }

        /// <summary>
        /// Sets the expression to be evaluated to determine the minimum voltage drop, in volts, to be considered passing, when performing a continuity test on this pin.
        /// </summary>
        /// <param name="minVoltageDropDefinition">The expression to be evaluated.</param>
        public void SetMinVoltageDrop(string minVoltageDropDefinition)
        {
            MinVoltageDrop.Definition = minVoltageDropDefinition;
        }
    }
}
