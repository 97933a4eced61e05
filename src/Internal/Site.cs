/*
 * Site declared by its integer number; a missing siteNumber attribute reads as 0.
 */
using System;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class Site
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int siteNumber
        {
            get; set;
        }
    }
}
