using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies the test conditions for the DUT bring-up continuity test.
    /// </summary>
    public class ContinuityTestConfiguration
    {
        /// <summary>
        /// Reads go straight through to this instance, so nothing is cached.
        /// </summary>
        private readonly FormulaBasedContinuityTestConfiguration _internalConfiguration;

        /// <summary>
        /// Gets the continuity test items that are defined for the DUT bring-up continuity test.
        /// </summary>
        public ContinuityTestItem[] ContinuityTestItems
        {
            get
            {
                // A new array of wrappers is created on every access, so edits to the returned
                // array are not stored back.
                return _internalConfiguration.ContinuityTestItems
                    .Select(x => new ContinuityTestItem(x))
                    .ToArray();
            }
        }

        /// <summary>
        /// Gets the amount of time in seconds to wait for pins to measure before measuring their voltage.
        /// </summary>
        public double ApertureTime
        {
            get
            {
                // Throws when the formula failed to evaluate, including when it was never
                // evaluated correctly, instead of returning a fallback value.
                return _internalConfiguration.ApertureTime.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Gets the amount of time in seconds to wait between driving a continuity pin offline and measuring the pin voltage.
        /// </summary>
        public double SettlingTime
        {
            get
            {
                // Throws in the same way as ApertureTime when the formula cannot give a value.
                return _internalConfiguration.SettlingTime.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContinuityTestConfiguration"/> class with the previously evaluated
        /// formulas from the continuity test.
        /// </summary>
        /// <param name="internalConfiguration">The internal configuration for this driver.</param>
        public ContinuityTestConfiguration(FormulaBasedContinuityTestConfiguration internalConfiguration)
        {
            // No null check is made; a null argument fails only once a property is read.
            _internalConfiguration = internalConfiguration;
        }
    }
}
