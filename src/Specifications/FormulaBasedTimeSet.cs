using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Internal implementation of a time set that is based on formulas, and in terms of Pin edges.
    /// </summary>
    public class FormulaBasedTimeSet : IFormulaBasedTimeSet
    {
        /// <summary>
        /// Implicit constructor for an empty timeset.
        /// </summary>
        public FormulaBasedTimeSet(string name, string period, string comment)
        {
            Name = name;
            Comment = comment;

            // The period formula is created with the unit "s", so period definitions are
            // interpreted in seconds.
            _period = new Formula(false, false, "s");
            // Assigns the definition through SetPeriod so the formula object already exists when
            // the definition is set.
            SetPeriod(period);

            // The list is created after the period, and before the second constructor adds any pin
            // edges.
            _PinEdgeReferences = new List<IFormulaBasedPinEdge>();
        }

        /// <summary>
        /// Constructor for a filled out timeset.
        /// </summary>
        /// <param name="name">Name of the time set. This is also how it's accessed externally.</param>
        /// <param name="period">Formula with a period definition.</param>
        /// <param name="comment">Optional comments about the time set</param>
        /// <param name="pinEdgeReferences">Pin edges for the timeset.</param>
        public FormulaBasedTimeSet(string name, string period, string comment, IEnumerable<IFormulaBasedPinEdge> pinEdgeReferences)
            : this(name, period, comment)
        {
            foreach (IFormulaBasedPinEdge pinEdge in pinEdgeReferences)
            {
                // Edges are added in the order given; no check against duplicates is made.
                AddPinEdgeReference(pinEdge);
            }
        }

        /// <summary>
        /// Name of the time set object. This is also the format for accessing this object externally.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Optional comments about the time set.
        /// </summary>
        public string Comment
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only access to an object that represents a period, as defined by some formula.
        /// </summary>
        public Formula Period 
        { 
            get {return _period;}
        }

        /// <summary>
        /// Sets the definition of the period formula based on the supplied definition.
        /// </summary>
        /// <param name="periodDefinition">The definition for the period formula.</param>
        public void SetPeriod(string periodDefinition)
        {
            Period.Definition = periodDefinition;
        }

        /// <summary>
        /// Read-only collection of PinEdges referenced by this time set.
        /// </summary>
        public IEnumerable<IFormulaBasedPinEdge> PinEdgeReferences 
        { 
            // Exposed as IEnumerable, but the live list is returned, so later additions show
            // through an earlier reference.
            get {return _PinEdgeReferences;}
        }

        /// <summary>
        /// Adds a PinEdge reference to this time set.
        /// </summary>
        /// <param name="pinEdgeReference">PinEdgeReference to add to this timeset.</param>
        public void AddPinEdgeReference(IFormulaBasedPinEdge pinEdgeReference)
        {
            _PinEdgeReferences.Add(pinEdgeReference);
        }

        private Formula _period;
        private List<IFormulaBasedPinEdge> _PinEdgeReferences;
    }
}
