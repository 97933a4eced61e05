using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/PinLevels")]
    public class PowerPinLevelSetType {
        
        private string vfField;
        
        private string icField;

        private string ifField;

        private string vcField;
        
        private string iRangeField;
        
        private string vRangeField;
        
        private DCPowerMeasurementSenseType senseField;
        
        private bool senseFieldSpecified;
        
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
        
        public string Ic {
            get {
                return this.icField;
            }
            set {
                this.icField = value;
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
        
        public string Vc {
            get {
                return this.vcField;
            }
            set {
                this.vcField = value;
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
        
        public string VRange {
            get {
                return this.vRangeField;
            }
            set {
                this.vRangeField = value;
            }
        }
        
        public DCPowerMeasurementSenseType Sense {
            get {
                return this.senseField;
            }
            set {
                this.senseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SenseSpecified {
            get {
                return this.senseFieldSpecified;
            }
            set {
                this.senseFieldSpecified = value;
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
