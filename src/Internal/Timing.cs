namespace NationalInstruments.Semiconductor.Internal {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing")]
    public enum DataSourceType {
        
        Pattern,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing")]
    public enum EdgeMultiplierType {
        
        [System.Xml.Serialization.XmlEnumAttribute("1x")]
        Item1x,
        
        [System.Xml.Serialization.XmlEnumAttribute("2x")]
        Item2x,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        DriveNonReturn,
        
        ReturnToHigh,
        
        ReturnToLow,
        
        SurroundByComplement,
    }
}
