using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_formula
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "abstract.dimension.aspect.type", Namespace = "http://xbrl.org/2008/formula")]
    public partial class abstractdimensionaspecttype : abstractaspecttype
    {
        private XmlQualifiedName dimensionField;

        public abstractdimensionaspecttype()
        {
        }

        [XmlAttribute]
        public XmlQualifiedName dimension
        {
            get { return this.dimensionField; }
            set { this.dimensionField = value; }
        }
    }
}
