namespace XBRLConverter.XML.xbrl_org_2014_table_model {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="cells.type", Namespace="http://xbrl.org/2014/table/model")]
    public class cellstype {
        
        private object[] itemsField;
        
        private XBRLConverter.XML.xbrl_org_2014_table.axistype axisField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cell", typeof(celltype))]
        [System.Xml.Serialization.XmlElementAttribute("cells", typeof(cellstype))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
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
    }
}
