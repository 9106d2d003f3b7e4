using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_formula
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/formula")]
    [XmlRoot("entityIdentifier", Namespace = "http://xbrl.org/2008/formula", IsNullable = false)]
    public partial class aspectsAbstractaspectEntityIdentifier : abstractaspecttype
    {
        private string valueField;

        public aspectsAbstractaspectEntityIdentifier()
        {
        }

        [XmlAttribute]
        public string value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
