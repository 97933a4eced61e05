using System.Xml.Serialization;
namespace NationalInstruments.Semiconductor.Internal
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/DutBringup")]
    public partial class ContinuityTestItemType {
        
        private string currentLevelField;
        
        private string voltageLimitField;
        
        private string maxVoltageDropField;
        
        private string minVoltageDropField;

        private string pinField;
        
        private string siteField;
        
        /// <remarks/>
        public string CurrentLevel {
            get {
                return this.currentLevelField;
            }
            set {
                this.currentLevelField = value;
            }
        }
        
        /// <remarks/>
        public string VoltageLimit {
            get {
                return this.voltageLimitField;
            }
            set {
                this.voltageLimitField = value;
            }
        }
        
        /// <remarks/>
        public string MaxVoltageDrop {
            get {
                return this.maxVoltageDropField;
            }
            set {
                this.maxVoltageDropField = value;
            }
        }
        
        /// <remarks/>
        public string MinVoltageDrop {
            get {
                return this.minVoltageDropField;
            }
            set {
                this.minVoltageDropField = value;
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
        public string site {
            get {
                return this.siteField;
            }
            set {
                this.siteField = value;
            }
        }
    }
}
