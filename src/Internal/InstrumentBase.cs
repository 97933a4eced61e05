/*
 * Abstract root of the instrument kinds in the pin map, holding only the instrument name as an XML
 * attribute.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    /// <summary>
    /// XmlSerializer only handles derived types it has been told about; these attributes register
    /// the subclasses so that a value typed InstrumentBase can be written and read as any of them.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIDigitalPatternInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIDCPowerInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIDmmInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIFGenInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIScopeInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIRelayDriverModule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIRFPMInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIVSTInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NORTARIAInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIRFSAInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NIModelBasedInstrument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Multiplexer))]
    public abstract class InstrumentBase
    {
        /// <summary>
        /// Written as the name attribute; a null name leaves the attribute out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get; set;
        }
    }
}
