using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_filter_dimension
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "dimension.model", Namespace = "http://xbrl.org/2008/filter/dimension")]
    public partial class dimensionmodel
    {
        private object itemField;

        [XmlElement("qname", typeof(XmlQualifiedName))]
        [XmlElement("qnameExpression", typeof(string))]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }
    }
}
