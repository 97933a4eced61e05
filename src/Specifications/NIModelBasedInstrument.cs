/*
 * Wraps a model-based instrument, whose settings are free-form property name/value pairs grouped
 * under resource owners. The constructor copies identity fields, requires a category, and loads
 * every resource into a two-level ordered map that keeps file order for owners and properties.
 * GetResourceOwners, GetPropertyNames and GetPropertyValue read that map. InstrumentResources is
 * built on those readers and yields one resource per owner that has a 'Resource Name' property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIModelBasedInstrument : IInstrument
    {
        /// <summary>
        /// Owners that lack this property are left out of InstrumentResources.
        /// </summary>
        private const string ResourceIdPropertyName = "Resource Name";

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public string InstrumentModel { get; }

        /// <inheritdoc/>
        public string Category { get; }

        /// <inheritdoc/>
        public string Subcategory { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources
        {
            get
            {
                // Lazily evaluated, so each enumeration walks the map afresh; the map itself is
                // only filled in the constructor.
                foreach (var resourceOwner in GetResourceOwners())
                {
                    if (GetPropertyNames(resourceOwner).Contains(ResourceIdPropertyName))
                    {
                        var resourceName = GetPropertyValue(resourceOwner, ResourceIdPropertyName);
                        yield return new InstrumentResource { Name = resourceName };
                    }
                }
            }
        }

        /// <summary>
        /// A dictionary that returns its keys in order of their insertion.
        /// </summary>
        private class OrderedCollection<TKey, TValue>
        {
            /// <summary>
            /// Returns a read-only wrapper over the live key list, which holds each key once, in
            /// order of first insertion.
            /// </summary>
            public IEnumerable<TKey> Keys
            {
                get
                {
                    return _keysInOrderOfInsertion.AsReadOnly();
                }
            }

            public TValue this[TKey key]
            {
                get
                {
                    // An unknown key throws KeyNotFoundException, which GetPropertyNames and
                    // GetPropertyValue pass on to their callers.
                    return _dictionary[key];
                }
                set
                {
                    // Only a new key is appended. Setting a, b, then a again leaves keys a, b with
                    // a's value replaced but its position kept.
                    if (!_dictionary.ContainsKey(key))
                    {
                        _keysInOrderOfInsertion.Add(key);
                    }
                    _dictionary[key] = value;
                }
            }

            private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();
            private readonly List<TKey> _keysInOrderOfInsertion = new List<TKey>();
        }

        /// <summary>
        /// Outer keys are resource owners; each inner map holds that owner's property names and
        /// values.
        /// </summary>
        private readonly OrderedCollection<string, OrderedCollection<string, string>> _resourcesAndProperties = new OrderedCollection<string, OrderedCollection<string, string>>();

        /// <summary/>
        public NIModelBasedInstrument(Internal.NIModelBasedInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NIModelBasedInstrument);
            InstrumentModel = internalInstrument.instrumentModel;
            Category = internalInstrument.category;
            // A missing subcategory becomes an empty string, so Subcategory is never null, unlike
            // InstrumentModel.
            Subcategory = internalInstrument.subcategory ?? string.Empty;

            // A null or empty category stops construction before any resources are loaded.
            if(string.IsNullOrEmpty(Category))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.MissingCategoryOnModelBasedInstrument, Name));
            }

            foreach (var resource in internalInstrument.Resource)
            {
                // Creates the ordered collection of properties in this resource
                var props = new OrderedCollection<string, string>();
                // A repeated owner gets a fresh property map, discarding the earlier resource's
                // properties, but keeps its first position in the owner order.
                _resourcesAndProperties[resource.owner] = props;
                foreach (var data in resource.UserData)
                {
                    // Overwrite any existing properties
                    props[data.propertyName] = data.propertyValue;
                }
            }
        }

        /// <summary>
        /// Returns the resource owner names, in order of their appearance in the file
        /// </summary>
        public IEnumerable<string> GetResourceOwners()
        {
            return _resourcesAndProperties.Keys;
        }

        /// <summary>
        /// Returns the property names for a particular named resource, in order of their appearance in the file
        /// </summary>
        public IEnumerable<string> GetPropertyNames(string resourceOwner)
        {
            return _resourcesAndProperties[resourceOwner].Keys;
        }

        /// <summary>
        /// Returns the property value for a particular resource owner and property name
        /// </summary>
        public String GetPropertyValue(string resourceOwner, string propertyName)
        {
            // Throws KeyNotFoundException if either the owner or the property name is unknown.
            return _resourcesAndProperties[resourceOwner][propertyName];
        }
    }
}
