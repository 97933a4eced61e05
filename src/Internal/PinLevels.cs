namespace NationalInstruments.Semiconductor.Internal {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    public enum DCPowerMeasurementSenseType {
        
        Local,
        
        Remote,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    public enum TerminationModeType {
        
        ActiveLoad,
        
        Vterm,
        
        HighZ,
    }
}
