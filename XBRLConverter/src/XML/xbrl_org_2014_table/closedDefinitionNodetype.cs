namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipNodeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(dimensionRelationshipNodetype))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConceptRelationshipNodeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuleNodeType))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="closedDefinitionNode.type", Namespace="http://xbrl.org/2014/table")]
    public class closedDefinitionNodetype : DefinitionNodeType {
        private parentChildOrdertype parentChildOrderField;
        private bool parentChildOrderFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public parentChildOrdertype parentChildOrder {
            get {
                return this.parentChildOrderField;
            }
            set {
                this.parentChildOrderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool parentChildOrderSpecified {
            get {
                return this.parentChildOrderFieldSpecified;
            }
            set {
                this.parentChildOrderFieldSpecified = value;
            }
        }
    }
}
