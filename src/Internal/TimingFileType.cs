namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/Timing")]
    [System.Xml.Serialization.XmlRootAttribute("TimingFile", Namespace="http://www.ni.com/Semiconductor/Timing", IsNullable=false)]
    public partial class TimingFileType {

        private TimingSheetType timingSheetField;

        private decimal schemaVersionField;

        /// <remarks/>
        public TimingSheetType TimingSheet {
            get {
                return this.timingSheetField;
            }
            set {
                this.timingSheetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
    }
}
