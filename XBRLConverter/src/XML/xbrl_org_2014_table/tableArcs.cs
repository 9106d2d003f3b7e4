namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.Xml.Serialization;
    using XBRLConverter.XML.www_xbrl_org_2003_XLink;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="tableBreakdownArc.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("tableBreakdownArc", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class tableBreakdownArc : arcType {
        private axistype axisField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public axistype axis {
            get {
                return this.axisField;
            }
            set {
                this.axisField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="aspectNodeFilterArc.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("aspectNodeFilterArc", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class AspectNodeFilterArc : arcType {
        private bool complementField;

        public AspectNodeFilterArc() {
            this.complementField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool complement {
            get {
                return this.complementField;
            }
            set {
                this.complementField = value;
            }
        }
    }
}
