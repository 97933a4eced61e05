namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ni.com/Semiconductor/Tdr")]
    [System.Xml.Serialization.XmlRootAttribute("TdrFile", Namespace = "http://www.ni.com/Semiconductor/Tdr", IsNullable = false)]
    public partial class TdrFileType
    {
        private string commentField;

        private TdrValueType[] tdrValueField;

        private decimal schemaVersionField;
        
        /// <remarks/>
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TdrValue")]
        public TdrValueType[] TdrValue
        {
            get
            {
                return this.tdrValueField;
            }
            set
            {
                this.tdrValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal schemaVersion
        {
            get
            {
                return this.schemaVersionField;
            }
            set
            {
                this.schemaVersionField = value;
            }
        }
    }
}
