using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Consolidated type for all information in a Specifications file
    /// Provides access to a list of collections of spec formulas.
    /// The CreateFormula functions can be used to create new formulas to be added
    /// The this[string, string] indexer can be used to retrieve formulas that are
    /// already created. Any members of the Spec formulas such as the section or
    /// symbol can be changed and the file can be stored back using ToXml functions.
    /// </summary>
    public class Specifications : IFormulaProvider
    {
        #region Consolidated API Members

        /// <summary>
        /// Empty constructor for the Specifications class. Creates an empty list
        /// of unconstrained formulas.
        /// </summary>
        public Specifications()
        {
            _allFormulas = new List<Formula>();
        }

        #region Indexers

        /// <summary>
        /// Indexer for this Specifications object.
        /// </summary>
        /// <param name="namespacedSymbol">The full formula symbol string.</param>
        /// <returns>The formula associated with the specified symbol</returns>
        /// <exception cref="InvalidOperationException">Thrown if the symbol identifier does not exist.</exception>
        public SpecificationsFormulaReference this[string namespacedSymbol]
        {
            get {return GetFormulaReference(namespacedSymbol);}
        }
        #endregion // Indexers

        #region Properties

        /// <summary>
        /// Sections represented in the file, determined by the Group attribute of each formula. Each section's name
        /// also corresponds to an enumeration member. The purpose of sections is to simplify
        /// scanning the list for formulas that are associated with, say, PowerSupply resources,
        /// and represent a very simple form of namespace-ing for formulas.
        /// It provides for IntelliSense and simplified access to the data.
        /// </summary>
        internal IEnumerable<SpecificationsSection> Sections
        {
            get
            {
                // Sections are rebuilt on every enumeration from the current formula list, so a
                // formula moved to another section shows up there without any bookkeeping; the
                // cost is one grouping pass per read.
                return from formula in _allFormulas
                       group formula by formula.Section into groupedFormulas
                       select new SpecificationsSection(groupedFormulas);
            }
        }

        /// <summary>
        /// Optional comment for the file. Can be any kind of text to communicate
        /// to future readers of this file what the file's definition.
        /// </summary>
        public string Comment
        {
            get
            {
                return _commentField;
            }
            set
            {
                _commentField = value;
            }
        }
        #endregion // Properties

        #region Formula Manipulation Methods

        /// <summary>
        /// Adds a formula object. Used by the FileLoader.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal SpecificationsFormulaReference AddFormula(Formula value)
        {
            _allFormulas.Add(value);
            return new SpecificationsFormulaReference(this, value);
        }

        /// <summary>
        /// Adds a formula with the specified namespaced symbol and definition.
        /// </summary>
        /// <param name="namespacedSymbol">The symbol for the new formula. Must follow formula syntax.</param>
        /// <param name="definition">The definition for the new formula.</param>
        /// <returns></returns>
        public SpecificationsFormulaReference AddFormula(string namespacedSymbol, string definition)
        {
            // A symbol already in use is refused, as RenameFormula refuses it.
            if (FormulaExists(namespacedSymbol))
            {
                throw new InvalidOperationException("A formula with that symbol already exists.");
            }
            Formula newFormula = new Formula(false, true, string.Empty) { NamespacedSymbol = namespacedSymbol, Definition = definition};
            SpecificationsFormulaReference newFormulaReference = AddFormula(newFormula);
            // Marked dirty after adding so the resolver recomputes its value on the next
            // evaluation rather than trusting an unset value.
            newFormula.IsDirty = true;
            // Refresh runs after the add so the resolver sees the new formula; with no resolver
            // attached it does nothing.
            Refresh();
            return newFormulaReference;
        }

        /// <summary>
        /// Removes a formula based on the specified symbol.
        /// </summary>
        /// <param name="value">The symbol of the formula to remove.</param>
        /// <returns>Returns true if the removal was successful, otherwise false.</returns>
        private bool RemoveFormula(Formula value)
        {
            // List.Remove compares by reference and removes only the first match, so a second
            // formula with the same symbol stays in the list.
            bool removed = _allFormulas.Remove(value);
            Refresh();
            return removed;
        }

        /// <summary>
        /// Removes a formula based on the specified symbol.
        /// </summary>
        /// <param name="namespacedSymbol">The symbol of the formula to remove. Throws an InvalidOperationException if the formula does not exist.</param>
        /// <returns>Returns true if the removal was successful, otherwise false.</returns>
        public bool RemoveFormula(string namespacedSymbol)
        {
            // GetFormula throws for an unknown symbol, so this overload never returns false for a
            // missing formula; the exception comes first.
            return RemoveFormula(GetFormula(namespacedSymbol));   
        }

        /// <summary>
        /// Renames a formula based on the specified symbol without affecting the formula's definition.
        /// </summary>
        /// <param name="oldNamespacedSymbol">The old formula symbol. Throws an InvalidOperationException if the formula does not exist.</param>
        /// <param name="newNamespacedSymbol">The new formula symbol.</param>
        public void RenameFormula(string oldNamespacedSymbol, string newNamespacedSymbol)
        {
            // If the requested new name is already in use by some other formula, we can't do it.
            if (!oldNamespacedSymbol.Equals(newNamespacedSymbol))
            {
                // The existence check runs only when the names differ; renaming a formula to its
                // own symbol is a silent no-op and never throws.
                if (FormulaExists(newNamespacedSymbol))
                {
                    throw new InvalidOperationException("A formula with that symbol already exists.");
                }
                else
                {
                    // Only the symbol changes; formulas that reference the old symbol in their
                    // definitions are not rewritten here.
                    GetFormula(oldNamespacedSymbol).NamespacedSymbol = newNamespacedSymbol;
                    Refresh();
                    return;
                }
            }
        }

        /// <summary>
        /// Checks whether a formula exists with specified symbol.
        /// </summary>
        /// <param name="namespacedSymbol">The symbol of the formula.</param>
        /// <returns>True if a formula exists with matching symbol, otherwise false.</returns>
        public bool FormulaExists(string namespacedSymbol)
        {
            // Ordinal string equality, so symbols differing only in case count as distinct
            // formulas.
            return _allFormulas.Find(x => x.NamespacedSymbol == namespacedSymbol) != null;
        }

        /// <summary>
        /// Returns the formula associated with the specified namespaced symbol.
        /// </summary>
        /// <param name="namespacedSymbol">The formula's symbol string.</param>
        /// <returns>SpecificationsFormula - returns the formula with matching symbol. Throws exception if it cannot be found.</returns>
        internal Formula GetFormula(string namespacedSymbol)
        {
            // Find returns the first match in insertion order, so if duplicates exist the earliest
            // added one wins.
            Formula foundFormula = _allFormulas.Find(formula => formula.NamespacedSymbol == namespacedSymbol);
            if (foundFormula == null)
                throw new InvalidOperationException("Symbol not found: " + namespacedSymbol);
            return foundFormula;
        }

        /// <summary>
        /// Returns the formula reference associated with the specified symbol.
        /// </summary>
        /// <param name="namespacedSymbol">The formula's symbol string.</param>
        /// <returns>Returns the formula reference with matching symbol. Throws exception if the symbol identifier
        /// references a nonexistent formula.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the symbol identifier references a nonexistent formula.</exception>
        public SpecificationsFormulaReference GetFormulaReference(string namespacedSymbol)
        {
            return new SpecificationsFormulaReference(this, GetFormula(namespacedSymbol));
        }

        /// <summary>
        /// Returns an IEnumerable of formula references to the specifications' formulas
        /// </summary>
        /// <returns>IEnumerable of formula references to the specifications' formulas</returns>
        public IEnumerable<SpecificationsFormulaReference> GetFormulaReferences()
        {
            // Lazily evaluated: each enumeration builds fresh reference objects, and formulas
            // added later appear in later enumerations.
            return from f in Formulas select new SpecificationsFormulaReference(this, f);
        }

        /// <summary>
        /// Returns an IEnumerable of formula references matching the specified formula filter.
        /// </summary>
        /// <param name="namespacedSymbol">The namespaced symbol of the formula to search for dependent
        /// formulas.</param>
        /// <returns>IEnumerable containing the formulas that depend on the specified formula.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the formula does not exist.</exception>
        public IEnumerable<SpecificationsFormulaReference> GetFormulaReferencesThatDependOnSymbol(string namespacedSymbol)
        {
            // Existence is checked eagerly here, before the lazy query below runs, so a missing
            // symbol throws at call time and not on enumeration.
            if (!FormulaExists(namespacedSymbol))
            {
                throw new InvalidOperationException("The formula does not exist.");
            }

            // Matches the full namespaced symbol against each formula's dependency list; the query
            // is deferred and reflects the list when enumerated.
            return from x in Formulas
                   where x.DependencyIdentifiers.Contains(namespacedSymbol)
                   select new SpecificationsFormulaReference(this, x);
        }

        #endregion // Formula Manipulation Methods
        #endregion // Consolidated API Members

        #region Internal Utility Functions and Variables

        #region Fields
        
        /// <summary>
        /// Written into every saved file; the loaders accept only version "1.0", so changing this
        /// without updating the accepted list breaks loading of saved files.
        /// </summary>
        internal const decimal CurrentSchemaVersion = 1.0m;
        private List<Formula> _allFormulas;
        private string _commentField = "";
        #endregion // Fields

        #region Formula Engine Interface

        #region Properties

        /// <summary>
        /// This property exposes the parent formula engine, which is what in | turn leads to updated to the Refresh() method.
        /// The PropertyResolver property will in turn be assigned, rather than directly accessing this property
        /// in most cases.
        /// </summary>
        public FormulaResolver OwningFormulaResolver { get; set; }

        /// <summary>
        /// Formulas in the collection. Allow access to this by FormulaResolverRegistry.
        /// </summary>
        public IEnumerable<Formula> Formulas { get { return _allFormulas; } }

        /// <summary>
        /// Used by the FormulaResolverRegistry in determining whether to wrap Formulas in references.
        /// We want to in this case.
        /// </summary>
        public bool VariablesAreReferenceable { get { return true; } }
        #endregion // Properties

        #region Formula Engine Member Functions

        /// <summary>
        /// Request the parent formula engine to mark all | formulas as dirty. This will be performed lazily.
        /// Called by all setters on SpecificationsFormulaReference objects.
        /// </summary>
        internal void Refresh()
        {
            // Without an owning resolver there is nothing to invalidate, so edits on a standalone
            // Specifications object do not trigger recomputation.
            if (OwningFormulaResolver != null)
                OwningFormulaResolver.Refresh();
        }
        #endregion // Formula Engine Member Functions
        #endregion // Formula Engine Interface

        #region Serialization Support

        /// <summary>
        /// Constructs and returns a Specifications object out of a file stream.
        /// </summary>
        /// <param name="stream">A Stream representing a Specifications File.</param>
        /// <returns>The new Specifications object.</returns>
        internal static Specifications FromXml(Stream stream)
        {
            return new SpecificationsFileLoader().LoadSpecificationsFile(stream);
        }



        /// <summary>
        /// Writes the Specifications object out in XML file format.
        /// </summary>
        /// <param name="filePath">The XML file to be written to.</param>
        public void ToXmlFile(string filePath)
        {
            new SpecificationsFileWriter().WriteSpecifications(this,filePath);
        }

        /// <summary>
        /// Writes the Specifications object out to a stream in an XML file format.
        /// </summary>
        /// <param name="stream">The output stream the XML file is written to.</param>
        public void ToXml(Stream stream)
        {
            new SpecificationsFileWriter().WriteSpecifications(this, stream);
        }

        /// <summary>
        /// Creates the XmlSchemaSet for this XML file format.
        /// </summary>
        /// <returns>An XmlSchemaSet that contains the XML Schema for this file format.</returns>
        internal static XmlSchemaSet CreateXmlSchemaSet()
        {
            // Get the schemas from embedded resources
            Assembly assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null when the resource name does not match, so
            // both names must match the embedded resource names exactly.
            using (Stream formulaStream = assembly.GetManifestResourceStream("NationalInstruments.Semiconductor.Specifications.Formula.xsd"))
            using (Stream specificationsStream = assembly.GetManifestResourceStream("NationalInstruments.Semiconductor.Specifications.Specifications.xsd"))
            using (XmlReader formulaReader = XmlReader.Create(formulaStream))
            using (XmlReader specificationsReader = XmlReader.Create(specificationsStream))
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                // The Formula schema is added first because the Specifications schema uses its types;
                // Compile resolves them together and throws if either is invalid.
                schemaSet.Add("http://schemas.vendor.example/Semiconductor/Formula.xsd", formulaReader);
                schemaSet.Add("http://schemas.vendor.example/Semiconductor/Specifications.xsd", specificationsReader);
                schemaSet.Compile();
                return schemaSet;
            }
        }
        #endregion // Serialization Support
        #endregion // Internal Utility Functions and Variables
    }
}
