using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Thread-safe read-only string to string dictionary wrapper.
    /// Allows concurrent querying of dictionary keys to underlying values.
    /// </summary>
    /// <param>
    /// Allows for read-only access to the underlying structure    
    /// </param>
    internal class ThreadSafeFunctionDictionaryWrapper
    {
        // Structure to be wrapped 
        private readonly Dictionary<string, string> _dictionary;

        /// <summary>
        /// Initializes a new instance of <see cref="ThreadSafeFunctionDictionaryWrapper">ThreadSafeFunctionDictionaryWrapper</see> class.
        /// </summary>
        /// <param name="functionDictionary">Underlying string dictionary.</param>
        public ThreadSafeFunctionDictionaryWrapper(Dictionary<string, string> functionDictionary)
        {
            // The dictionary is kept by reference, not copied. The lock covers only access through
            // this wrapper, not changes made through other references to the same dictionary.
            _dictionary = functionDictionary;
        }

        /// <summary>
        /// Checks if key lookup is possible in the underlying dictionary.
        /// </summary>
        /// <param name="key">Lookup key.</param>
        /// <returns>True if key lookup is possible, otherwise, false.</returns>
        public bool ContainsKey(string key)
        {
            lock (this)
            {
                // A null key throws ArgumentNullException from the dictionary.
                return _dictionary.ContainsKey(key);
            }
        }

        /// <summary>
        /// Query value by key.
        /// </summary>
        /// <param name="key">Key in dictionary.</param>
        /// <returns>Value mapped to the key.</returns>
        public string this[string key]
        {
            get
            {
                lock (this)
                {
                    // A missing key throws KeyNotFoundException. ContainsKey and this indexer each
                    // take the lock separately, so checking first and then reading is two separate
                    // locked steps.
                    return _dictionary[key];
                }
            }
        }
    }
}
