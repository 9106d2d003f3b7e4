namespace XBRLConverter.XML.xbrl_org_2014_table_model {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://xbrl.org/2014/table/model")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://xbrl.org/2014/table/model", IsNullable=false)]
    public class tableModel {
        
        private tableSettype[] tableSetField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tableSet")]
        public tableSettype[] tableSet {
            get {
                return this.tableSetField;
            }
            set {
                this.tableSetField = value;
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
