using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    public class PpmuPinLevelSetType
    {
        private string vfField;

        private string ifField;

        private string vchField;

        private string vclField;

        private string iRangeField;

        private string commentField;

        private string pinField;

        public string Vf {
            get {
                return this.vfField;
            }
            set {
                this.vfField = value;
            }
        }
        
        public string If {
            get {
                return this.ifField;
            }
            set {
                this.ifField = value;
            }
        }
        
        public string Vch {
            get {
                return this.vchField;
            }
            set {
                this.vchField = value;
            }
        }
        
        public string Vcl {
            get {
                return this.vclField;
            }
            set {
                this.vclField = value;
            }
        }
        
        public string IRange {
            get {
                return this.iRangeField;
            }
            set {
                this.iRangeField = value;
            }
        }
        
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pin {
            get {
                return this.pinField;
            }
            set {
                this.pinField = value;
            }
        }
    }
}
