namespace XBRLConverter.XML.xbrl_org_2014_table_model {
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="cell.type", Namespace="http://xbrl.org/2014/table/model")]
    public class celltype {
        private string[] factField;

        private bool abstractField;

        public celltype() {
            this.abstractField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fact", DataType="anyURI")]
        public string[] fact {
            get {
                return this.factField;
            }
            set {
                this.factField = value;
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
    }
}
