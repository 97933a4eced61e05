namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A safe way of modifying a formual without modifying the actual formula.
    /// This is intended to be used in public APIs while allowing internal scope
    /// to modify the actual classes.
    /// </summary>
    public sealed class SpecificationsFormulaReference : IFormulaReference
    {
        private readonly Formula _formula;
        private readonly Specifications _specifications;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="specifications">Specifications object the formula belongs to</param>
        /// <param name="formula">Formula object.</param>
        public SpecificationsFormulaReference(Specifications specifications, Formula formula)
        {
            _specifications = specifications;
            _formula = formula;
        }

        /// <summary>
        /// Expose the underlying Formula object, in case it is needed.
        /// </summary>
        public Formula Formula
        {
            get {return _formula;}
        }

        /// <summary>
        /// The definition of the formula that has no units and no namespaced identifiers.
        /// </summary>
        public string DefinitionWithNoUnits
        {
            get { return _formula.DefinitionWithNoUnits; }
        }

        /// <summary>
        /// The definition of a formula that has no units and has namespaced identifiers.
        /// </summary>
        public string DefinitionWithNoUnitsAndNamespacedIdentifiers
        {
            get { return _formula.DefinitionWithNoUnitsAndNamespacedIdentifiers; }
        }

        /// <summary>
        /// The real definition string, including units.
        /// </summary>
        public string Definition
        {
            get
            {
                return _formula.Definition;
            }
            set
            {
                // Refresh is called only when the text really changes, avoiding needless
                // invalidation of every formula.
                if (_formula.Definition != value)
                {
                    _formula.Definition = value;
                    _specifications.Refresh();
                }
            }
        }

        /// <summary>
        /// The comment, should this formula require some explanation.
        /// </summary>
        public string Comment 
        { 
            get{return _formula.Comment;}
            // Comment changes skip Refresh because a comment does not affect any value.
            set { _formula.Comment = value; }
        }

        /// <summary>
        /// The namespaced symbol combines both the Group and the Symbol, which
        /// have been separated for the sake of the UI.
        /// </summary>
        public string NamespacedSymbol
        {
            get
            { 
                return _formula.NamespacedSymbol;
            }
            set
            {
                if (_formula.NamespacedSymbol != value)
                {
                    // Rename goes through Specifications so the duplicate-symbol check applies; if
                    // it throws, Refresh is not called.
                    Rename(value);
                    _specifications.Refresh();
                }
            }
        }

        /// <summary>
        /// The non-namespaced symbol of the formula. The section
        /// name will be unchanged, but the symbol will change.
        /// </summary>
        public string Symbol
        {
            get 
            { 
                return _formula.Symbol;
            }
            set
            {
                if (_formula.Symbol != value)
                {
                    // Keeps the current section and swaps only the symbol part; example: section
                    // "Power", symbol "Vdd2" gives "Power.Vdd2".
                    Rename(Section + "." + value);
                    _specifications.Refresh();
                }
            }
        }

        /// <summary>
        /// The numeric value of the definition attribute.
        /// </summary>
        public double Value
        {
            get 
            { 
                return _formula.Value;
            }
        }

        /// <summary>
        /// The name of the section to which the formula belongs.
        /// </summary>
        public string Section
        {
            get 
            { 
                return _formula.Section;
            }
            set
            {
                if (_formula.Section != value)
                {
                    // Keeps the symbol and swaps the section; example: section "Clock" and symbol
                    // "Vdd" give "Clock.Vdd", which must not already exist.
                    string updatedSymbol = value + "." + _formula.Symbol;
                    _specifications.RenameFormula(_formula.NamespacedSymbol, updatedSymbol);
                    _specifications.Refresh();
                }
            }
        }
                
        #region Utility Functions

        /// <summary>
        /// Given a symbol string, this function returns whether it is a valid symbol. A valid
        /// symbol must begin with a letter and may also have numbers.
        /// </summary>
        /// <param name="symbol">Unknown string</param>
        /// <returns>Whether the string is a valid symbol.</returns>
        public static bool IsValidSymbol(string symbol)
        {
            return Formula.IsValidSymbol(symbol);
        }

        /// <summary>
        /// Method to rename a formula.
        /// </summary>
        /// <param name="newNamespacedSymbol">The new namespaced symbol of formula.</param>
        public void Rename(string newNamespacedSymbol)
        {
            _specifications.RenameFormula(_formula.NamespacedSymbol, newNamespacedSymbol);
        }

        /// <summary>
        /// Whether any changes were made to this formula but have yet to be reflected in its Value.
        /// </summary>
        public bool IsDirty
        {
            get 
            { 
                return _formula.IsDirty;
            }
        }
        #endregion // Utility Functions
    }
}
