using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Provides access to the contents of a pin level sheet.
    /// </summary>
    public class PinLevelsSheet : IPinLevelsSheet
    {
        /// <summary>
        /// The wrapped sheet is read on every property access; no contents are cached.
        /// </summary>
        readonly IFormulaBasedPinLevelsSheet _internalPinLevelsSheet;

        /// <summary>
        /// Constructs a PinLevelsSheet object.
        /// </summary>
        /// <param name="internalPinLevelsSheet">The internal pin levels sheet used to read the sheet contents.</param>
        public PinLevelsSheet(IFormulaBasedPinLevelsSheet internalPinLevelsSheet)
        {
            _internalPinLevelsSheet = internalPinLevelsSheet;
        }

        /// <summary>
        /// Gets the name of the pin levels sheet.
        /// </summary>
        public string Name
        {
            get { return _internalPinLevelsSheet.Name; }
        }

        /// <summary>
        /// Gets the digital pin level sets defined in the pin levels sheet.
        /// </summary>
        public IDigitalPinLevelSet[] DigitalPinLevelSets
        {
            // Each access builds a fresh array of new wrappers, so repeated calls return distinct
            // objects and reflect the sheet's current contents.
            get { return _internalPinLevelsSheet.DigitalPinLevelSets.Select(x => (IDigitalPinLevelSet)(new DigitalPinLevelSet(x))).ToArray(); }
        }

        /// <summary>
        /// Gets the PPMU pin level sets defined in the pin levels sheet.
        /// </summary>
        public IPpmuPinLevelSet[] PpmuPinLevelSets
        {
            get { return _internalPinLevelsSheet.PpmuPinLevelSets.Select(x => (IPpmuPinLevelSet)(new PpmuPinLevelSet(x))).ToArray(); }
        }

        /// <summary>
        /// Gets the power pin level sets defined in the pin levels sheet.
        /// </summary>
        public IPowerPinLevelSet[] PowerPinLevelSets
        {
            get { return _internalPinLevelsSheet.PowerPinLevelSets.Select(x => (IPowerPinLevelSet)(new PowerPinLevelSet(x))).ToArray(); }
        }
    }
}
