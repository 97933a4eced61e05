namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/DutBringup")]
    public partial class DutBringupRelayConfigurationType {

        private string relayConfigurationNameField;

        private string postDelaySecondsField;

        /// <remarks/>
        public string RelayConfigurationName {
            get {
                return this.relayConfigurationNameField;
            }
            set {
                this.relayConfigurationNameField = value;
            }
        }

        /// <remarks/>
        public string PostDelaySeconds {
            get {
                return this.postDelaySecondsField;
            }
            set {
                this.postDelaySecondsField = value;
            }
        }
    }
}
