namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="aspectNode.type", Namespace="http://xbrl.org/2014/table")]
    [System.Xml.Serialization.XmlRootAttribute("aspectNode", Namespace="http://xbrl.org/2014/table", IsNullable=false)]
    public class AspectNodeType : DefinitionNodeType {
        private object aspectItemField;
        private AspectItemChoiceType aspectItemElementNameField;

        /// <summary>
        /// The aspect the node is open on; the empty concept, entity identifier, period and unit
        /// aspects are told apart by AspectItemElementName.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("conceptAspect", typeof(object))]
        [System.Xml.Serialization.XmlElementAttribute("dimensionAspect", typeof(dimensionAspectSpectype))]
        [System.Xml.Serialization.XmlElementAttribute("entityIdentifierAspect", typeof(object))]
        [System.Xml.Serialization.XmlElementAttribute("periodAspect", typeof(object))]
        [System.Xml.Serialization.XmlElementAttribute("unitAspect", typeof(object))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("AspectItemElementName")]
        public object AspectItem {
            get {
                return this.aspectItemField;
            }
            set {
                this.aspectItemField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public AspectItemChoiceType AspectItemElementName {
            get {
                return this.aspectItemElementNameField;
            }
            set {
                this.aspectItemElementNameField = value;
            }
        }
    }
}
