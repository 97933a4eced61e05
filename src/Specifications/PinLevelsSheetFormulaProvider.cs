/*
 * Adapts a formula-based pin levels sheet to IFormulaProvider, exposing every formula the sheet
 * holds along with a read-only PinLevelsSheet view over the same sheet. The formulas are produced
 * lazily, in a fixed order, each time Formulas is enumerated, so they always reflect the sheet's
 * current sets.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    class PinLevelsSheetFormulaProvider : IFormulaProvider
    {
        private readonly IFormulaBasedPinLevelsSheet _formulaBasedPinLevelsSheet;
        private readonly IPinLevelsSheet _pinLevelsSheet;

        public IFormulaBasedPinLevelsSheet FormulaBasedPinLevelsSheet
        {
            get { return _formulaBasedPinLevelsSheet; }
        }

        public IPinLevelsSheet PinLevelsSheet
        {
            get { return _pinLevelsSheet; }
        }

        public PinLevelsSheetFormulaProvider(IFormulaBasedPinLevelsSheet formulaBasedPinLevelsSheet)
        {
            _formulaBasedPinLevelsSheet = formulaBasedPinLevelsSheet;
            // The view wraps the same sheet rather than a copy, and its set arrays are rebuilt on
            // every property read, so sets added to the sheet later still show through.
            _pinLevelsSheet = new PinLevelsSheet(formulaBasedPinLevelsSheet);
        }

        /// <summary>
        /// Assigned from outside; nothing in this class reads it.
        /// </summary>
        public FormulaResolver OwningFormulaResolver { get; set; }

        public bool VariablesAreReferenceable
        {
            // A constant false for every sheet, whatever the sheet contains.
            get { return false; }
        }

        public IEnumerable<Formula> Formulas
        {
            // The order is all digital sets (8 formulas each), then PPMU sets (5 each), then power
            // sets (6 each); for example, 2 digital sets and 1 power set give 16 + 6 = 22
            // formulas. Because this is an iterator, the sheet's lists are read anew on each
            // enumeration, and formulas with empty definitions are yielded too.
            get
            {
                foreach (var digitalPinLevels in _formulaBasedPinLevelsSheet.DigitalPinLevelSets)
                {
                    yield return digitalPinLevels.Vil;
                    yield return digitalPinLevels.Vih;
                    yield return digitalPinLevels.Vol;
                    yield return digitalPinLevels.Voh;
                    yield return digitalPinLevels.Vterm;
                    yield return digitalPinLevels.Iol;
                    yield return digitalPinLevels.Ioh;
                    yield return digitalPinLevels.Vcom;
                }
                foreach (var ppmuPinLevels in _formulaBasedPinLevelsSheet.PpmuPinLevelSets)
                {
                    yield return ppmuPinLevels.Vf;
                    yield return ppmuPinLevels.If;
                    yield return ppmuPinLevels.Vch;
                    yield return ppmuPinLevels.Vcl;
                    yield return ppmuPinLevels.IRange;
                }
                foreach (var powerPinLevels in _formulaBasedPinLevelsSheet.PowerPinLevelSets)
                {
                    yield return powerPinLevels.Vf;
                    yield return powerPinLevels.Ic;
                    yield return powerPinLevels.If;
                    yield return powerPinLevels.Vc;
                    yield return powerPinLevels.IRange;
                    yield return powerPinLevels.VRange;
                }
            }
        }
    }
}
