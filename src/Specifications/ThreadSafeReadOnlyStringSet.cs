using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Thread-safe read-only string set.
    /// Allows concurrent checking for set contains
    /// key while preventing writes-to the underlying structure.
    /// </summary>
    internal class ThreadSafeReadOnlyStringSet
    {
        // Structure to be wrapped.
        private readonly HashSet<string> _set;

        /// <summary>
        /// Initializes a new instance of <see cref="ThreadSafeReadOnlyStringSet">ThreadSafeReadOnlyStringSet</see> class.
        /// </summary>
        /// <param name="values">Underlying collection of strings.</param>
        public ThreadSafeReadOnlyStringSet(IEnumerable<string> values)
        {
            // The values are copied at construction, so later changes to the source do not show.
            // Duplicates collapse to one entry, a null collection throws ArgumentNullException,
            // and matching uses the default case-sensitive string comparer.
            _set = new HashSet<string>(values);
        }

        /// <summary>
        /// Check if value is present in collection.
        /// 
        /// Caller can query thread safe boolean state from
        /// thread safe read-only wrapper provided on readonly string set.
        /// This is a way to check for presence of data and check for 
        /// existence of key without customer actually being able 
        /// to get their hand on the structure itself.
        /// 
        /// </summary>
        /// <param name="value">Value to lookup in the set.</param>
        /// <returns>True if value is present in the set, otherwise, false.</returns>
        public bool Contains(string value)
        { 
            // The set is never written after construction. The lock only serialises lookups, and a
            // null value returns false rather than throwing.
            lock (this)
            {
                return _set.Contains(value);
            }
        }
    }
}
