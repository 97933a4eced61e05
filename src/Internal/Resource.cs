/*
 * Resource of a model-based instrument, naming an owner and carrying repeated UserData elements
 * with no wrapper.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class Resource
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string owner
        {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("UserData")]
        public UserData[] UserData
        {
            get; set;
        }
    }
}
