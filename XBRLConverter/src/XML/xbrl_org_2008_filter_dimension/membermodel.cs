using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_filter_dimension
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "member.model", Namespace = "http://xbrl.org/2008/filter/dimension")]
    public partial class membermodel
    {
        private object itemField;
        private ItemChoiceType itemElementNameField;
        private string linkroleField;
        private string arcroleField;
        private membermodelAxis axisField;
        private bool axisFieldSpecified;

        [XmlElement("qname", typeof(XmlQualifiedName))]
        [XmlElement("qnameExpression", typeof(string))]
        [XmlElement("variable", typeof(XmlQualifiedName))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }

        [XmlIgnore]
        public ItemChoiceType ItemElementName
        {
            get { return this.itemElementNameField; }
            set { this.itemElementNameField = value; }
        }

        [XmlElement(DataType = "anyURI")]
        public string linkrole
        {
            get { return this.linkroleField; }
            set { this.linkroleField = value; }
        }

        [XmlElement(DataType = "anyURI")]
        public string arcrole
        {
            get { return this.arcroleField; }
            set { this.arcroleField = value; }
        }

        [XmlElement]
        public membermodelAxis axis
        {
            get { return this.axisField; }
            set { this.axisField = value; }
        }

        [XmlIgnore]
        public bool axisSpecified
        {
            get { return this.axisFieldSpecified; }
            set { this.axisFieldSpecified = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [XmlType(Namespace = "http://xbrl.org/2008/filter/dimension", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        qname,

        qnameExpression,

        variable,
    }

    /// <summary>
    /// The order is that of Taxonomy.Filters.MemberModelAxis, which MemberModel casts to.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/filter/dimension")]
    public enum membermodelAxis
    {
        [XmlEnum("child-or-self")]
        childorself,

        child,

        descendant,

        [XmlEnum("descendant-or-self")]
        descendantorself,
    }
}
