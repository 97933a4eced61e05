namespace NationalInstruments.Semiconductor.Internal.Specifications {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/schemas/Semiconductor/Formula.xsd", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        Comment,
        
        Description,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/schemas/Semiconductor/Specifications.xsd", IncludeInSchema=false)]
    public enum ItemChoiceType1 {
        
        Comment,
        
        Description,
    }
}
