namespace XBRLConverter.XML.xbrl_org_2014_table_model {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="value.type", Namespace="http://xbrl.org/2014/table/model")]
    public class valuetype {

        private System.Xml.XmlNode[] anyField;

        /// <summary>
        /// The aspect value: text such as a QName, or elements such as xbrli:instant.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlNode[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
}
