namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="dimensionAspectSpec.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("dimensionAspect", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class dimensionAspectSpectype {
        
        private bool includeUnreportedValueField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        private System.Xml.XmlQualifiedName valueField;
        
        public dimensionAspectSpectype() {
            this.includeUnreportedValueField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool includeUnreportedValue {
            get {
                return this.includeUnreportedValueField;
            }
            set {
                this.includeUnreportedValueField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public System.Xml.XmlQualifiedName Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
