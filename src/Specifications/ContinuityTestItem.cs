using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies the test conditions to use when checking continuity at a location on the DIB.
    /// </summary>
    public class ContinuityTestItem
    {
        /// <summary>
        /// Only a reference is held; every value is read from the formula-based item when accessed.
        /// </summary>
        private readonly FormulaBasedContinuityTestItem _internalConfiguration;

        /// <summary>
        /// Gets the pin on which to perform the continuity test.
        /// </summary>
        public string Pin
        {
            get
            {
                return _internalConfiguration.Pin;
            }
        }
        /// <summary>
        /// Gets the PXI sites that the pin is connected to.
        /// </summary>
        public string Site
        {
            get
            {
                return _internalConfiguration.Site;
            }
        }

        /// <summary>
        /// Gets the site as an enumerable of integers.
        /// </summary>
        public IEnumerable<int> SiteAsIntegers
        {
            get
            {
                // Empty when Site is empty, which stands for all sites; the system site comes back
                // as -1.
                return _internalConfiguration.SiteAsIntegers;
            }
        }
        /// <summary>
        /// Gets the level of current, in amperes, to use when performing a continuity test.
        /// </summary>
        public double CurrentLevel
        {
            get
            {
                // Throws when the current formula has an evaluation error; the value is in
                // amperes.
                return _internalConfiguration.CurrentLevel.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Gets the voltage limit, in volts, when performing a continuity test.
        /// </summary>
        public double VoltageLimit
        {
            get
            {
                return _internalConfiguration.VoltageLimit.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Gets the maximum voltage drop to be considered passing, in volts, when performing a continuity test on this pin/site.
        /// </summary>
        public double MaxVoltageDrop
        {
            get
            {
                // Throws on evaluation error like the other limits; nothing here checks that the
                // maximum is at least the minimum.
                return _internalConfiguration.MaxVoltageDrop.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Gets the minimum voltage drop to be considered passing, in volts, when performing a continuity test on this pin/site.
        /// </summary>
        public double MinVoltageDrop
        {
            get
            {
                return _internalConfiguration.MinVoltageDrop.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContinuityTestItem"/> class with the previously evaluated
        /// formulas from the continuity test item.
        /// </summary>
        /// <param name="internalConfiguration">The internal configuration from the DriverInterface pre-deployment step.</param>
        public ContinuityTestItem(FormulaBasedContinuityTestItem internalConfiguration)
        {
            // No null check is made; a null argument fails on first property access.
            _internalConfiguration = internalConfiguration;
        }
    }
}
