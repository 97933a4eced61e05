using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies a list of power items that should be written to offline PXI pins during DUT bring-up. This sequence is written to
    /// the hardware before writing the continuity test data in the event that the specifications are invalid.
    /// </summary>
    public class FormulaBasedPowerSequenceConfiguration
    {
        /// <summary>
        /// Insertion order is kept and is the order of the power sequence; duplicate pins are not
        /// rejected.
        /// </summary>
        private readonly List<FormulaBasedPowerSequenceItemConfiguration> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBasedPowerSequenceConfiguration"/> class.
        /// </summary>
        public FormulaBasedPowerSequenceConfiguration()
        {
            _items = new List<FormulaBasedPowerSequenceItemConfiguration>();
        }

        /// <summary>
        /// Gets the configurations for performing a DUT bring-up power sequence.
        /// </summary>
        public IReadOnlyList<FormulaBasedPowerSequenceItemConfiguration> PowerSequenceItems
        {
            get
            {
                // Returned as a read-only view of the live list, so callers see later additions
                // but must use AddPowerSequenceItem to change it.
                return _items;
            }
        }

        /// <summary>
        /// Adds a new power item definition to the DUT bring-up power sequence configuration that is serialized to the PXI DUT bring-up file.
        /// </summary>
        /// <param name="item">The item to add to the PXI DUT bring-up sequence configuration.</param>
        public void AddPowerSequenceItem(FormulaBasedPowerSequenceItemConfiguration item)
        {
            // No null or duplicate check is made here; a null item would fail later when saved or
            // evaluated.
            _items.Add(item);
        }
    }
}
