namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ruleNode.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("ruleNode", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class RuleNodeType : closedDefinitionNodetype {
        
        private object[] aspectItemsField;
        
        private bool abstractField;

        private bool mergeField;

        public RuleNodeType() {
            this.abstractField = false;
            this.mergeField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("explicitDimension", typeof(XBRLConverter.XML.xbrl_org_2008_formula.explicitDimension), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("typedDimension", typeof(XBRLConverter.XML.xbrl_org_2008_formula.typedDimension), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("abstract.aspect", typeof(XBRLConverter.XML.xbrl_org_2008_formula.abstractaspecttype), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("concept", typeof(XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectConcept), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("entityIdentifier", typeof(XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectEntityIdentifier), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("period", typeof(XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriod), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("unit", typeof(XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectUnit), Namespace="http://xbrl.org/2008/formula")]
        [System.Xml.Serialization.XmlElementAttribute("ruleSet", typeof(ruleSettype))]
        public object[] Items {
            get {
                return this.aspectItemsField;
            }
            set {
                this.aspectItemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool @abstract {
            get {
                return this.abstractField;
            }
            set {
                this.abstractField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool merge {
            get {
                return this.mergeField;
            }
            set {
                this.mergeField = value;
            }
        }
    }
}
