/*
 * Abstract named group shared by pin groups and relay groups; XmlInclude registers both derived
 * types, and each one reports its members through ItemNames.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PinMapPinGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelayGroup))]
    public abstract class GroupBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get; set;
        }

        /// <summary>
        /// Implementations return the referenced item names, or an empty sequence when nothing is
        /// referenced.
        /// </summary>
        public abstract IEnumerable<string> ItemNames
        {
            get;
        }
    }
}
