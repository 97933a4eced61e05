using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// This class groups formulas into a group of related formulas. It can be serialized
    /// by the FormulaFileFormat for XML files, and named collections are also exposed
    /// through the UI for convenient display and editing.
    /// </summary>
    internal sealed class SpecificationsSection
    {
        /// <summary>
        /// Copy constructor for SpecificationsSection. Makes a new object to contain
        /// the enumerable's contained formulas.
        /// </summary>
        /// <param name="formulas">Gets turned into the contained Formula objects.</param>
        public SpecificationsSection(IEnumerable<Formula> formulas)
        {
            // The formulas are copied, so later changes to the source enumerable do not change
            // this section.
            Formulas = new List<Formula>();
            foreach(Formula formula in formulas)
            {
                Formulas.Add(formula);
            }

            // An empty input leaves Name null; the name comes from the first formula, relying on
            // the caller grouping by section.
            if (Formulas.Count != 0)
            {
                Name = Formulas[0].Section;
            }
        }

        /// <summary>
        /// The formulas contained in this section.
        /// </summary>
        public List<Formula> Formulas
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of this section.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }


        /// <summary>
        /// LINQ-backed FirstOrDefaut() on the collection of formula objects
        /// to find the one with matching symbol.
        /// </summary>
        /// <param name="symbolString">A valid symbol string. fails with exception if it is invalid.</param>
        /// <returns>A Formula object matching the applicable symbol.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the symbol cannot be found in the section.</exception>
        public Formula this[string symbolString]
        {
            get
            {
                // An invalid symbol is reported as FormatException, kept apart from the
                // InvalidOperationException for a valid but unknown symbol.
                if(Formula.IsValidSymbol(symbolString))
                {
                    // Matches the bare symbol, not the namespaced one, and is case-sensitive.
                    Formula item = Formulas.FirstOrDefault(x => x.Symbol.Equals(symbolString));	//yields null if the symbol could not be found
                    if (item != null) { return item;}
                    else
                        throw new InvalidOperationException(string.Format("The symbol \"{0}\" could not be found in section \"{1}\"", symbolString, Name));
                }
                else
                {
                    throw new FormatException(string.Format("The symbol identifier \"{0}\" includes one or more illegal characters.", symbolString));
                }
            }
        }
    }
}
