using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    public class DigitalPinLevelSetType {
        
        private string vilField;
        
        private string vihField;
        
        private string volField;
        
        private string vohField;
        
        private string iolField;
        
        private string iohField;
        
        private string vcomField;
        
        private string vtermField;
        
        private TerminationModeType terminationModeField;
        
        private bool terminationModeFieldSpecified;
        
        private string commentField;
        
        private string pinField;
        
        public string Vil {
            get {
                return this.vilField;
            }
            set {
                this.vilField = value;
            }
        }
        
        public string Vih {
            get {
                return this.vihField;
            }
            set {
                this.vihField = value;
            }
        }
        
        public string Vol {
            get {
                return this.volField;
            }
            set {
                this.volField = value;
            }
        }
        
        public string Voh {
            get {
                return this.vohField;
            }
            set {
                this.vohField = value;
            }
        }
        
        public string Iol {
            get {
                return this.iolField;
            }
            set {
                this.iolField = value;
            }
        }
        
        public string Ioh {
            get {
                return this.iohField;
            }
            set {
                this.iohField = value;
            }
        }
        
        public string Vcom {
            get {
                return this.vcomField;
            }
            set {
                this.vcomField = value;
            }
        }
        
        public string Vterm {
            get {
                return this.vtermField;
            }
            set {
                this.vtermField = value;
            }
        }

        public TerminationModeType TerminationMode
        {
            get
            {
                return this.terminationModeField;
            }
            set
            {
                this.terminationModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TerminationModeSpecified {
            get {
                return this.terminationModeFieldSpecified;
            }
            set {
                this.terminationModeFieldSpecified = value;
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
