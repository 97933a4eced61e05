/*
 * Instrument entry holding a maximum port number, a channel list, and file-path and switch-name
 * attributes.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIRFPMInstrument : InstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxPortNumber
        {
            get; set;
        }

        /// <summary>
        /// Uses XmlSerializer's Specified convention: maxPortNumber is written only when this is
        /// true, and reading the attribute sets it to true; XmlIgnore keeps the flag itself out of
        /// the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxPortNumberSpecified
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string channelList
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string calibrationFilePath
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iviSwitchName
        {
            get; set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fpgaFilePath
        {
            get;set;
        }
    }
}
