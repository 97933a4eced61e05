/*
 * Property name and value pair stored as two string attributes under a Resource element.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class UserData
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string propertyName
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string propertyValue
        {
            get; set;
        }
    }
}
