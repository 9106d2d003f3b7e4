using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_formula
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "abstract.aspect.type", Namespace = "http://xbrl.org/2008/formula")]
    [XmlRoot("abstract.aspect", Namespace = "http://xbrl.org/2008/formula", IsNullable = false)]
    public partial class abstractaspecttype
    {
        public abstractaspecttype()
        {
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/formula")]
    public enum abstractoccaspecttypeOcc
    {
        segment,

        scenario,
    }
}
