using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A timing sheet containing formula-based timesets and pin edges.
    /// </summary>
    /// <remarks>
    /// This is a collection of formula based time sets and pin edges that can be accessed by end users.
    /// </remarks>
    public class FormulaBasedTimingSheet : IFormulaBasedTimingSheet
    {
        /// <summary>
        /// Lists keep insertion order, which sets the order of edges and time sets in evaluation
        /// and in the saved file.
        /// </summary>
        private readonly List<IFormulaBasedPinEdge> _pinEdges;
        private readonly List<IFormulaBasedTimeSet> _timeSets;

        /// <summary>Constructs an instance of a Formula Based Timing Sheet.</summary>
        /// <param name="name">The name of the timing sheet.</param>
        /// <param name="comment">The comments for the timing sheet.</param>
        public FormulaBasedTimingSheet(string name, string comment)
        {
            // Name and comment are fixed at construction; only edges and time sets can grow
            // afterwards.
            _name = name;
            _comment = comment;
            _pinEdges = new List<IFormulaBasedPinEdge>();
            _timeSets = new List<IFormulaBasedTimeSet>();
        }

        private readonly string _name;
        private readonly string _comment;

        /// <summary>Gets the name for this timing sheet.</summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the comment block for this timing sheet. 
        /// A comment block is a description of a timing sheet such as its purpose in the system. 
        /// A comment block differs from an inline comment in that it is its own entity and is not 
        /// attached to any particular resource in the system (such as a timeset).
        /// </summary>
        /// <remarks>
        /// The comment block will not be used for deriving the hash when used in conjunction with a driver.
        /// </remarks>
        public string Comment
        {
            get { return _comment; }
        }

        /// <summary>Gets all PinEdges contained in this timing sheet.</summary>
        public IEnumerable<IFormulaBasedPinEdge> PinEdges
        {
            // The live list is returned as an enumerable, so adding an edge while the caller is
            // enumerating it throws on the next step of that enumeration.
            get { return _pinEdges; }
        }

        /// <summary>Adds a pin edge to this timing sheet.</summary>
        /// <param name="pinEdge">Pin edge to add.</param>
        /// <remarks>
        /// Timing sheets are write-only; thus, pinedges/timesets cannot be removed once the timing sheet
        /// has been constructed.
        /// </remarks>
        public void AddPinEdge(IFormulaBasedPinEdge pinEdge)
        {
            // Duplicates and null are not rejected here; a later write treats each entry as a
            // separate edge.
            _pinEdges.Add(pinEdge);
        }

        /// <summary> Gets all timesets contained in this timing sheet.</summary>
        public IEnumerable<IFormulaBasedTimeSet> TimeSets
        {
            get { return _timeSets; }
        }

        /// <summary>Adds a timeset to this timing sheet.</summary>
        /// <param name="timeSet">Timeset to add.</param>
        /// <remarks>
        /// Timing sheets are write-only; thus, pinedges/timesets cannot be removed once the timing sheet
        /// has been constructed.
        /// </remarks>
        public void AddTimeSet(IFormulaBasedTimeSet timeSet)
        {
            // Time set names are not checked for uniqueness, so two sets with the same name would
            // both take every edge that references that name.
            _timeSets.Add(timeSet);
        }
    }
}
