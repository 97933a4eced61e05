namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    [System.Xml.Serialization.XmlRootAttribute("PinLevelsFile", Namespace="http://www.ni.com/Semiconductor/PinLevels", IsNullable=false)]
    public class PinLevelsFileType {
        
        private PinLevelsSheetType pinLevelsSheetField;
        
        private decimal schemaVersionField;
        
        public PinLevelsSheetType PinLevelsSheet {
            get {
                return this.pinLevelsSheetField;
            }
            set {
                this.pinLevelsSheetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
    }
}
