using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// This class represents a timing sheet.
    /// </summary>
    public class TimingSheet : ITimingSheet
    {
        /// <summary>
        /// Holds a reference, not a copy, so later additions to the formula-based sheet are visible
        /// here.
        /// </summary>
        private readonly IFormulaBasedTimingSheet _internalTimingSheet;

        /// <summary>
        /// Constructs an instance of a Timing Sheet.
        /// </summary>
        /// <param name="internalTimingSheet">Internal formula based timing sheet object.</param>
        public TimingSheet(IFormulaBasedTimingSheet internalTimingSheet)
        {
            _internalTimingSheet = internalTimingSheet;
        }

        /// <summary>Gets the name for this timing sheet.</summary>
        public string Name
        {
            get { return _internalTimingSheet.Name; }
        }

        /// <summary>
        /// Gets all PinEdges contained in this timing sheet.
        /// </summary>
        public IPinEdge[] PinEdges
        {
            get
            {
                // A new array of fresh PinEdge wrappers is built on each get, so returned arrays
                // and wrappers are not shared between calls and changes to the array do not reach
                // the sheet.
                var pinEdges =
                    _internalTimingSheet.PinEdges.Select(x => new PinEdge(x)).ToArray();
                return pinEdges;
            }
        }

        /// <summary>
        /// Gets all timesets contained in this timing sheet.
        /// </summary>
        public ITimeSet[] TimeSets
        {
            get
            {
                // Like PinEdges, each get builds new TimeSet wrappers in a new array.
                var timeSets =
                    _internalTimingSheet.TimeSets.Select(x => new TimeSet(x)).ToArray();
                return timeSets;
            }
        }
    }
}
