namespace XBRLConverter.XML.xbrl_org_2014_table_model {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="headers.type", Namespace="http://xbrl.org/2014/table/model")]
    public class headerstype {
        
        private grouptype[] groupField;
        
        private XBRLConverter.XML.xbrl_org_2014_table.axistype axisField;
        
        private string childNodeOpenAspectNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("group")]
        public grouptype[] group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public XBRLConverter.XML.xbrl_org_2014_table.axistype axis {
            get {
                return this.axisField;
            }
            set {
                this.axisField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="childNodeOpenAspectName", DataType="string")]
        public string childNodeOpenAspectName {
            get {
                return this.childNodeOpenAspectNameField;
            }
            set {
                this.childNodeOpenAspectNameField = value;
            }
        }
    }
}
