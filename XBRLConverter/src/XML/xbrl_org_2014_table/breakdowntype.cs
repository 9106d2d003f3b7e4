namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.ComponentModel;
    using System.Xml.Serialization;
    using XBRLConverter.XML.www_xbrl_org_2003_XLink;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="breakdown.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("breakdown", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class breakdowntype : resourceType {
        private parentChildOrdertype parentChildOrderField;
        private bool parentChildOrderFieldSpecified;
        private System.Xml.XmlAttribute[] anyAttrField;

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
