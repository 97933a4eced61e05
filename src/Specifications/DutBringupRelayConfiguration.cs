using System;
using System.Globalization;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies the configuration for a relay configuration used when performing PXI DUT bring-up.
    /// </summary>
    public class DutBringupRelayConfiguration
    {
        /// <summary>
        /// Held only when its base unit is seconds, or null when no post delay is set.
        /// </summary>
        private UnitAwareNumericValue _postDelay;

        /// <summary>
        /// Gets or sets the name of the relay configuration that is selected by default for a DUT bring-up session, if any.
        /// </summary>
        public string RelayConfigurationName { get; set; }

        /// <summary>
        /// Gets or sets the post delay to wait after selecting the relay configuration, if any.
        /// </summary>
        public UnitAwareNumericValue PostDelay
        {
            get
            {
                return _postDelay;
            }
            set
            {
                // Null is accepted to clear the delay; any value whose base unit is not "s" is
                // rejected before it is stored, so the getter never returns a non-second value.
                if (value != null && value.BaseUnit != "s")
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidBaseUnit, value));
                }
                _postDelay = value;
            }
        }
    }
}
