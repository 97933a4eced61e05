/*
 * Instrument described by model, category and subcategory attributes, plus Resource elements that
 * each carry an owner and user-data property pairs.
 */
using System;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIModelBasedInstrument : InstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string instrumentModel
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string category
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string subcategory
        {
            get; set;
        }

        /// <summary>
        /// Written as repeated Resource elements directly under the instrument, with no wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Resource")]
        public Resource[] Resource
        {
            get;set;
        }
    }
}
