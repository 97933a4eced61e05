using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies a list of power items that should be written to offline PXI pins during DUT bring-up. This sequence is written to
    /// the hardware before writing the continuity test data in the event that the specifications are invalid.
    /// </summary>
    public class PowerSequenceConfiguration
    {
        /// <summary>
        /// Shares the formula-based items, so the evaluated view follows any later additions.
        /// </summary>
        private readonly FormulaBasedPowerSequenceConfiguration _internalConfiguration;

        /// <summary>
        /// Gets the configurations for performing a DUT bring-up power sequence.
        /// </summary>
        public PowerSequenceItemConfiguration[] PowerSequenceItems
        {
            get
            {
                // A new array of wrappers is built on each access; values are only computed when
                // an item's properties are read.
                return _internalConfiguration.PowerSequenceItems
                    .Select(x => new PowerSequenceItemConfiguration(x))
                    .ToArray();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSequenceConfiguration"/> class with the previously evaluated
        /// formulas from the power sequence.
        /// </summary>
        /// <param name="internalConfiguration">The internal configuration for this driver.</param>
        public PowerSequenceConfiguration(FormulaBasedPowerSequenceConfiguration internalConfiguration)
        {
            _internalConfiguration = internalConfiguration;
        }
    }
}
