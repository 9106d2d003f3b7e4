namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.Xml.Serialization;

    /// <summary>
    /// The members that concept and dimension relationship nodes share.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(dimensionRelationshipNodetype))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConceptRelationshipNodeType))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="relationshipNode.type", Namespace="http://xbrl.org/2014/table")]
    public abstract class RelationshipNodeType : closedDefinitionNodetype {
        private System.Xml.XmlQualifiedName[] relationshipSourceField;
        private string linkroleField;
        private formulaAxistype formulaAxisField;
        private bool formulaAxisFieldSpecified;
        private string generationsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("relationshipSource")]
        public System.Xml.XmlQualifiedName[] relationshipSource {
            get {
                return this.relationshipSourceField;
            }
            set {
                this.relationshipSourceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string linkrole {
            get {
                return this.linkroleField;
            }
            set {
                this.linkroleField = value;
            }
        }

        /// <remarks/>
        public formulaAxistype formulaAxis {
            get {
                return this.formulaAxisField;
            }
            set {
                this.formulaAxisField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool formulaAxisSpecified {
            get {
                return this.formulaAxisFieldSpecified;
            }
            set {
                this.formulaAxisFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string generations {
            get {
                return this.generationsField;
            }
            set {
                this.generationsField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="conceptRelationshipNode.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("conceptRelationshipNode", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class ConceptRelationshipNodeType : RelationshipNodeType {
        private string arcroleField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string arcrole {
            get {
                return this.arcroleField;
            }
            set {
                this.arcroleField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="dimensionRelationshipNode.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("dimensionRelationshipNode", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class dimensionRelationshipNodetype : RelationshipNodeType {
        private System.Xml.XmlQualifiedName dimensionField;

        /// <remarks/>
        public System.Xml.XmlQualifiedName dimension {
            get {
                return this.dimensionField;
            }
            set {
                this.dimensionField = value;
            }
        }
    }
}
