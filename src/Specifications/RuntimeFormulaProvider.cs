/*
 * Makes an independent copy of an edit-time formula provider. Each source formula is rebuilt with
 * the same flags, base unit, namespaced name and definition. The copies go into a private list
 * that Formulas returns, so changing them leaves the originals untouched.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Represents a universe that has all the formula information within the IFormulaProvider container.
    /// </summary>
    internal class RuntimeFormulaProvider : IFormulaProvider
    {
        public RuntimeFormulaProvider(IFormulaProvider editTimeFormulaProvider)
        {
            _variablesAreReferenceable = editTimeFormulaProvider.VariablesAreReferenceable;
            foreach (var originalFormula in editTimeFormulaProvider.Formulas)
            {
                // The original was built with the same flag pair, so passing its flags cannot trip
                // the constructor's empty-and-referenceable check.
                var clonedFormula = new Formula(originalFormula.AllowEmpty, originalFormula.CanBeReferenced, originalFormula.BaseUnit);
                clonedFormula.NamespacedSymbol = originalFormula.NamespacedSymbol; // This also sets the Section for clonedFormula
                // Setting Definition reruns unit normalization and namespacing, so unqualified
                // identifiers in the copy get the section set on the line above.
                clonedFormula.Definition = originalFormula.Definition;
                _formulas.Add(clonedFormula);
            }
        }

        public FormulaResolver OwningFormulaResolver { get; set; }

        public bool VariablesAreReferenceable
        {
            get
            {
                return _variablesAreReferenceable;
            }
        }

        public IEnumerable<Formula> Formulas
        {
            get
            {
                return _formulas;
            }
        }

        private readonly bool _variablesAreReferenceable;
        private readonly List<Formula> _formulas = new List<Formula>();
    }
}
