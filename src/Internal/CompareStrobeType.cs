namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing")]
    public partial class CompareStrobeType {

        private string strobeField;

        private string strobe2Field;

        /// <remarks/>
        public string Strobe {
            get {
                return this.strobeField;
            }
            set {
                this.strobeField = value;
            }
        }

        /// <remarks/>
        public string Strobe2 {
            get {
                return this.strobe2Field;
            }
            set {
                this.strobe2Field = value;
            }
        }
    }
}
