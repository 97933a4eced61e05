using System.ComponentModel;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    public class PinLevelsSheetType {
        
        private string commentField;
        
        private DigitalPinLevelSetType[] digitalPinLevelSetsField;

        private PpmuPinLevelSetType[] ppmuPinLevelSetsField;
        
        private PowerPinLevelSetType[] powerPinLevelSetsField;
        
        private string nameField;

        public PinLevelsSheetType() {
            this.nameField = "";
        }

        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("DigitalPinLevelSet", IsNullable=false)]
        public DigitalPinLevelSetType[] DigitalPinLevelSets {
            get {
                return this.digitalPinLevelSetsField;
            }
            set {
                this.digitalPinLevelSetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("PpmuPinLevelSet", IsNullable=false)]
        public PpmuPinLevelSetType[] PpmuPinLevelSets
        {
            get
            {
                return this.ppmuPinLevelSetsField;
            }
            set
            {
                this.ppmuPinLevelSetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("PowerPinLevelSet", IsNullable=false)]
        public PowerPinLevelSetType[] PowerPinLevelSets {
            get {
                return this.powerPinLevelSetsField;
            }
            set {
                this.powerPinLevelSetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue("")]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
