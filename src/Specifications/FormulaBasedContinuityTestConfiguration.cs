using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies the test conditions for the DUT bring-up continuity test.
    /// </summary>
    public class FormulaBasedContinuityTestConfiguration
    {
        /// <summary>
        /// Items are kept in insertion order and are not checked for duplicate pin and site pairs.
        /// </summary>
        private readonly List<FormulaBasedContinuityTestItem> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBasedContinuityTestConfiguration"/> class.
        /// </summary>
        public FormulaBasedContinuityTestConfiguration()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBasedContinuityTestConfiguration"/> class.
        /// </summary>
        public FormulaBasedContinuityTestConfiguration(string apertureTime, string settlingTime)
        {
            _items = new List<FormulaBasedContinuityTestItem>();
            // Both time formulas use seconds and may reference other formulas. They are created
            // once and only their definitions change later.
            ApertureTime = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "s")
            {
                Definition = apertureTime,
            };
            SettlingTime = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "s")
            {
                Definition = settlingTime,
            };
        }

        /// <summary>
        /// Gets the continuity test items that are defined for the DUT bring-up continuity test.
        /// </summary>
        public IReadOnlyList<FormulaBasedContinuityTestItem> ContinuityTestItems
        {
            get
            {
                // Exposed as read-only; AddContinuityTestItem is the only way to add items.
                return _items;
            }
        }

        /// <summary>
        /// Gets the expression defining the amount of time in seconds to wait for pins to measure before measuring their voltage.
        /// </summary>
        public Formula ApertureTime { get; }

        /// <summary>
        /// Gets the expression defining the amount of time in seconds to wait between driving a continuity pin offline and measuring the pin voltage.
        /// </summary>
        public Formula SettlingTime { get; }

        /// <summary>
        /// Specifies the condition to measure when connecting non-digital, non-power pins during a DUT continuity test. These conditions are
        /// defined in the context of the TestStand deployment that this driver runs within.
        /// </summary>
        /// <param name="item">The configuration parameters for the relay channel to connect.</param>
        public void AddContinuityTestItem(FormulaBasedContinuityTestItem item)
        {
            // Pin and site were already checked by the item itself; this list accepts any item,
            // including null.
            _items.Add(item);
        }
        /// <summary>
        /// Sets the expression to be evaluated to determine how much time, in seconds, to wait for pins to measure before measuring their voltage.
        /// </summary>
        /// <param name="apertureTimeDefinition">The expression to be evaluated.</param>
        public void SetApertureTime(string apertureTimeDefinition)
        {
            // Only the expression is updated; evaluation happens later through the owning
            // resolver.
            ApertureTime.Definition = apertureTimeDefinition;
        }

        /// <summary>
        /// Sets the expression to be evaluated to determine how much time, in seconds, to wait between driving a continuity pin offline and measuring the pin voltage.
        /// </summary>
        /// <param name="settlingTimeDefinition">The expression to be evaluated.</param>
        public void SetSettlingTime(string settlingTimeDefinition)
        {
            SettlingTime.Definition = settlingTimeDefinition;
        }
    }
}
