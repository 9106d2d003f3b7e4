namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.Xml.Serialization;
    using XBRLConverter.XML.www_xbrl_org_2003_XLink;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AspectNodeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(closedDefinitionNodetype))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipNodeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(dimensionRelationshipNodetype))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConceptRelationshipNodeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuleNodeType))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="definitionNode.type", Namespace="http://xbrl.org/2014/table")]
    public class DefinitionNodeType : resourceType {
        private string tagSelectorField;
        private System.Xml.XmlAttribute[] anyAttrField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string tagSelector {
            get {
                return this.tagSelectorField;
            }
            set {
                this.tagSelectorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
