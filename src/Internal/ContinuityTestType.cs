namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/DutBringup")]
    public partial class ContinuityTestType {

        private string apertureTimeField;

        private string settlingTimeField;

        private ContinuityTestItemType[] continuityTestItemsField;

        /// <remarks/>
        public string ApertureTime {
            get {
                return this.apertureTimeField;
            }
            set {
                this.apertureTimeField = value;
            }
        }

        /// <remarks/>
        public string SettlingTime {
            get {
                return this.settlingTimeField;
            }
            set {
                this.settlingTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ContinuityTestItem", IsNullable=false)]
        public ContinuityTestItemType[] ContinuityTestItems {
            get {
                return this.continuityTestItemsField;
            }
            set {
                this.continuityTestItemsField = value;
            }
        }
    }
}
