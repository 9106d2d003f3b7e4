using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_xbrl_org_2003_linkbase
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.xbrl.org/2003/linkbase")]
    [XmlRoot("definitionLink", Namespace = "http://www.xbrl.org/2003/linkbase", IsNullable = false)]
    public partial class definitionLink : XBRLConverter.XML.xbrl_org_2008_generic.extendedType
    {
        public definitionLink()
        {
        }
    }
}
