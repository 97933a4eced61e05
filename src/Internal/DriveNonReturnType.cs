namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing")]
    public partial class DriveNonReturnType {

        private string onField;

        private string dataField;

        private string data2Field;

        private string offField;

        /// <remarks/>
        public string On {
            get {
                return this.onField;
            }
            set {
                this.onField = value;
            }
        }

        /// <remarks/>
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }

        /// <remarks/>
        public string Data2 {
            get {
                return this.data2Field;
            }
            set {
                this.data2Field = value;
            }
        }

        /// <remarks/>
        public string Off {
            get {
                return this.offField;
            }
            set {
                this.offField = value;
            }
        }
    }
}
