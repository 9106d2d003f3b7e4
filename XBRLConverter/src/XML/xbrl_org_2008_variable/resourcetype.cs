using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_variable
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "resource.type", Namespace = "http://xbrl.org/2008/variable")]
    public partial class resourcetype : XBRLConverter.XML.www_xbrl_org_2003_XLink.resourceType
    {
        public resourcetype()
        {
        }
    }
}
