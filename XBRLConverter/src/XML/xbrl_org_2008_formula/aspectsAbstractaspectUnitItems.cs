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
    public partial class aspectsAbstractaspectUnitMultiplyBy
    {
        private string measureField;

        [XmlAttribute]
        public string measure
        {
            get { return this.measureField; }
            set { this.measureField = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/formula")]
    public partial class aspectsAbstractaspectUnitDivideBy
    {
        private string measureField;

        [XmlAttribute]
        public string measure
        {
            get { return this.measureField; }
            set { this.measureField = value; }
        }
    }
}
