namespace NationalInstruments.Semiconductor.Internal
{
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/Semiconductor/DutBringup")]
    [System.Xml.Serialization.XmlRootAttribute("DutBringupFile", Namespace="http://www.ni.com/Semiconductor/DutBringup", IsNullable=false)]
    public partial class DutBringupFileType {
        
        private string commentField;
        
        private DutBringupRelayConfigurationType relayConfigurationField;
        
        private ContinuityTestType continuityTestField;
        
        private PowerSequenceType powerSequenceField;

        private DutBringupPatternType dutBringupPatternField;
        
        private decimal schemaVersionField;
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        public DutBringupRelayConfigurationType RelayConfiguration {
            get {
                return this.relayConfigurationField;
            }
            set {
                this.relayConfigurationField = value;
            }
        }
        
        /// <remarks/>
        public ContinuityTestType ContinuityTest {
            get {
                return this.continuityTestField;
            }
            set {
                this.continuityTestField = value;
            }
        }
        
        /// <remarks/>
        public PowerSequenceType PowerSequence {
            get {
                return this.powerSequenceField;
            }
            set {
                this.powerSequenceField = value;
            }
        }
        
        /// <remarks/>
        public DutBringupPatternType DutBringupPattern {
            get {
                return this.dutBringupPatternField;
            }
            set {
                this.dutBringupPatternField = value;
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
