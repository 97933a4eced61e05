namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/DutBringup")]
    public partial class PowerSequenceType {

        private PowerSequenceItemType[] powerSequenceItemsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PowerSequenceItem")]
        public PowerSequenceItemType[] PowerSequenceItems {
            get {
                return this.powerSequenceItemsField;
            }
            set {
                this.powerSequenceItemsField = value;
            }
        }
    }
}
