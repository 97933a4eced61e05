/*
 * Exposes every formula of one FormulaBasedDutBringupConfiguration to its owning FormulaResolver
 * and builds a DutBringupConfiguration over the same object. Formulas is rebuilt on each read:
 * post-source delays in item order, then aperture and settling time, then four formulas per
 * continuity item. For example, 2 power items and 3 continuity items give 2 + 2 + 12 = 16
 * formulas.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Provides formulas for DUT bring-up.
    /// </summary>
    internal class DutBringupFormulaProvider : IFormulaProvider
    {
        public DutBringupFormulaProvider(FormulaBasedDutBringupConfiguration formulaBasedDutBringup)
        {
            FormulaBasedDutBringup = formulaBasedDutBringup;
            DutBringup = new DutBringupConfiguration(formulaBasedDutBringup);
        }

        /// <inheritdoc/>
        public FormulaResolver OwningFormulaResolver { get; set; }

        /// <inheritdoc/>
        public bool VariablesAreReferenceable => false;

        /// <inheritdoc/>
        public IEnumerable<Formula> Formulas => FormulaBasedDutBringup.PowerSequence.PowerSequenceItems.Select(item => item.PostSourceDelay)
            .Concat(new[] { FormulaBasedDutBringup.ContinuityTest.ApertureTime, FormulaBasedDutBringup.ContinuityTest.SettlingTime })
            .Concat(FormulaBasedDutBringup.ContinuityTest.ContinuityTestItems.SelectMany(item => new[] { item.CurrentLevel, item.VoltageLimit, item.MaxVoltageDrop, item.MinVoltageDrop }));

        public FormulaBasedDutBringupConfiguration FormulaBasedDutBringup { get; }

        public DutBringupConfiguration DutBringup { get; }
    }
}
