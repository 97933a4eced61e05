namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing")]
    public partial class PinEdgeType {

        private object itemField;

        private ItemChoiceType itemElementNameField;

        private CompareStrobeType item1Field;

        private DataSourceType dataSourceField;

        private string commentField;
                
        private string pinField;

        private EdgeMultiplierType edgeMultiplierField;
        
        private bool edgeMultiplierFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DriveNonReturn", typeof(DriveNonReturnType))]
        [System.Xml.Serialization.XmlElementAttribute("ReturnToHigh", typeof(DriveReturnType))]
        [System.Xml.Serialization.XmlElementAttribute("ReturnToLow", typeof(DriveReturnType))]
        [System.Xml.Serialization.XmlElementAttribute("SurroundByComplement", typeof(DriveReturnType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CompareStrobe")]
        public CompareStrobeType Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        /// <remarks/>
        public DataSourceType DataSource {
            get {
                return this.dataSourceField;
            }
            set {
                this.dataSourceField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pin {
            get {
                return this.pinField;
            }
            set {
                this.pinField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EdgeMultiplierType edgeMultiplier {
            get {
                return this.edgeMultiplierField;
            }
            set {
                this.edgeMultiplierField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool edgeMultiplierSpecified {
            get {
                return this.edgeMultiplierFieldSpecified;
            }
            set {
                this.edgeMultiplierFieldSpecified = value;
            }
        }
    }
}
