namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/DutBringup")]
    public partial class DutBringupPatternType {

        private string patternNameField;

        /// <remarks/>
        public string PatternName {
            get {
                return this.patternNameField;
            }
            set {
                this.patternNameField = value;
            }
        }
    }
}
