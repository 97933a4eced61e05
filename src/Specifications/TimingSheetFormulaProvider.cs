/*
 * Exposes a formula-based timing sheet's formulas to a formula resolver, and also offers a
 * TimingSheet view built over the same sheet object. Formulas is an iterator that reads the sheet
 * again on each enumeration, so it picks up pin edges and time sets added after construction.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    internal class TimingSheetFormulaProvider : IFormulaProvider
    {
        private readonly IFormulaBasedTimingSheet _formulaBasedTimingSheet;
        private readonly ITimingSheet _timingSheet;

        public IFormulaBasedTimingSheet FormulaBasedTimingSheet
        {
            get { return _formulaBasedTimingSheet; }
        }

        public ITimingSheet TimingSheet
        {
            get { return _timingSheet; }
        }

        public TimingSheetFormulaProvider(IFormulaBasedTimingSheet formulaBasedTimingSheet)
        {
            _formulaBasedTimingSheet = formulaBasedTimingSheet;
            // The view reprojects the wrapped sheet on each property read, so both properties stay
            // in step with the sheet's current contents.
            _timingSheet = new TimingSheet(formulaBasedTimingSheet);
        }

        // IFormulaProvider interface
        public FormulaResolver OwningFormulaResolver { get; set; }
        public bool VariablesAreReferenceable
        {
            get { return false; }
        }
        public IEnumerable<Formula> Formulas
        {
            get
            {
                foreach (var pinEdge in _formulaBasedTimingSheet.PinEdges)
                {
                    // All eight slots are yielded for every pin edge, whatever its drive format or
                    // edge multiplier, unlike the file writer, which reads DriveReturn only for
                    // return formats and the second-edge formulas only for 2x edges.
                    yield return pinEdge.DriveOn;
                    yield return pinEdge.DriveData;
                    yield return pinEdge.DriveReturn;
                    yield return pinEdge.DriveData2;
                    yield return pinEdge.DriveReturn2;
                    yield return pinEdge.DriveOff;
                    yield return pinEdge.CompareStrobe;
                    yield return pinEdge.CompareStrobe2;
                }
                // Periods follow all pin-edge formulas, so a sheet with two edges and one time set
                // yields seventeen formulas.
                foreach (var timeSet in _formulaBasedTimingSheet.TimeSets)
                {
                    yield return timeSet.Period;
                }
            }
        }
    }
}
