using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_xbrl_org_2003_linkbase
{
    /// <summary>
    /// link:label; xml:lang arrives in AnyAttr.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.xbrl.org/2003/linkbase")]
    [XmlRoot("label", Namespace = "http://www.xbrl.org/2003/linkbase", IsNullable = false)]
    public partial class label : XBRLConverter.XML.www_xbrl_org_2003_XLink.resourceType
    {
        private XmlAttribute[] anyAttrField;

        public label()
        {
        }

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr
        {
            get { return this.anyAttrField; }
            set { this.anyAttrField = value; }
        }
    }
}
