using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Supplies a class to define a pin levels sheet.
    /// </summary>
    public class FormulaBasedPinLevelsSheet : IFormulaBasedPinLevelsSheet
    {
        /// <summary>
        /// Lists keep insertion order, which fixes the order sets are written to the file and
        /// enumerated as formulas.
        /// </summary>
        private readonly List<IFormulaBasedDigitalPinLevelSet> _digitalPinLevelSets;
        private readonly List<IFormulaBasedPpmuPinLevelSet> _ppmuPinLevelSets;
        private readonly List<IFormulaBasedPowerPinLevelSet> _powerPinLevelSets;
        private readonly string _name;
        private readonly string _comment;

        /// <summary>
        /// Constructs a pin levels sheet.
        /// </summary>
        /// <param name="name">The name of the pin levels sheet.</param>
        /// <param name="comment">An optional comment for documenting the pin levels sheet.</param>
        public FormulaBasedPinLevelsSheet(string name, string comment)
        {
            // Name and comment are stored as given; null or empty values are accepted and later
            // written as absent.
            _name = name;
            _comment = comment;

            _digitalPinLevelSets = new List<IFormulaBasedDigitalPinLevelSet>();
            _ppmuPinLevelSets = new List<IFormulaBasedPpmuPinLevelSet>();
            _powerPinLevelSets = new List<IFormulaBasedPowerPinLevelSet>();
        }

        /// <summary>
        /// Gets the name of the pin levels sheet.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the comment associated with the pin levels sheet.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
        }

        /// <summary>
        /// Gets the digital pin level sets defined in the pin levels sheet.
        /// </summary>
        public IEnumerable<IFormulaBasedDigitalPinLevelSet> DigitalPinLevelSets
        {
            // The live list is returned as IEnumerable, so callers see later additions but can
            // mutate only through the Add methods.
            get { return _digitalPinLevelSets; }
        }

        /// <summary>
        /// Adds a new digital pin levels set to the pin levels sheet.
        /// </summary>
        /// <param name="digitalPinLevelSet">The digital pin levels set to add to the pin levels sheet.</param>
        public void AddDigitalPinLevelSet(IFormulaBasedDigitalPinLevelSet digitalPinLevelSet)
        {
            // Duplicates and null are not rejected here; a null entry fails only when the sheet is
            // later converted or enumerated.
            _digitalPinLevelSets.Add(digitalPinLevelSet);
        }

        /// <summary>
        /// Gets the PPMU pin level sets defined in the pin levels sheet.
        /// </summary>
        public IEnumerable<IFormulaBasedPpmuPinLevelSet> PpmuPinLevelSets
        {
            get { return _ppmuPinLevelSets; }
        }

        /// <summary>
        /// Adds a new PPMU pin levels set to the pin levels sheet.
        /// </summary>
        /// <param name="ppmuPinLevelSet">The PPMU pin levels set to add to the pin levels sheet.</param>
        public void AddPpmuPinLevelSet(IFormulaBasedPpmuPinLevelSet ppmuPinLevelSet)
        {
            _ppmuPinLevelSets.Add(ppmuPinLevelSet);
        }

        /// <summary>
        /// Gets the power pin level sets defined in the pin levels sheet.
        /// </summary>
        public IEnumerable<IFormulaBasedPowerPinLevelSet> PowerPinLevelSets
        {
            get { return _powerPinLevelSets; }
        }

        /// <summary>
        /// Adds a new DC power pin levels set to the pin levels sheet.
        /// </summary>
        /// <param name="powerPinLevelSet">The DC power pin levels set to add to the pin levels sheet.</param>
        public void AddPowerPinLevelSet(IFormulaBasedPowerPinLevelSet powerPinLevelSet)
        {
            _powerPinLevelSets.Add(powerPinLevelSet);
        }
    }
}
