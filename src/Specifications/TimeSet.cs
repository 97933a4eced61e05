using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// External identity of a time set.
    /// </summary>
    public class TimeSet : ITimeSet
    {
        /// <summary>
        /// Constructor for TimeSet
        /// </summary>
        /// <param name="internalTimeSet">Internal FormulaBasedTimeSet object upon which the TimeSet is based.</param>
        public TimeSet(IFormulaBasedTimeSet internalTimeSet)
        {
            _internalTimeSet = internalTimeSet;
        }

        /// <summary>
        /// Name of the time set object. This is also the format for accessing this object externally.
        /// </summary>
        public string Name
        {
            get { return _internalTimeSet.Name; }
        }

        /// <summary>
        /// The value of the period definition formula of the timeset.
        /// </summary>
        public double Period
        {
            // Evaluated on each read, so it reflects the current formulas and throws when the
            // period formula has an error.
            get { return _internalTimeSet.Period.GetFormulaValueThrowExceptionIfError(); }
        }

        /// <summary>
        /// IEnumerable collection of Pin edge references in this time set.
        /// </summary>
        public IPinEdge[] PinEdgeReferences
        {
            // Wraps every edge in a new array on each read; callers changing the array do not
            // change the time set.
            get { return _internalTimeSet.PinEdgeReferences.Select(x => new PinEdge(x)).ToArray(); }
        }

        #region Implementation
        private readonly IFormulaBasedTimeSet _internalTimeSet;        
        #endregion
    }
}
