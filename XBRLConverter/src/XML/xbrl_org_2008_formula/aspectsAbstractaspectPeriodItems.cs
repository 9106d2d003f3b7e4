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
    public partial class aspectsAbstractaspectPeriodDuration
    {
        private string startField;
        private string endField;

        [XmlAttribute]
        public string start
        {
            get { return this.startField; }
            set { this.startField = value; }
        }

        [XmlAttribute]
        public string end
        {
            get { return this.endField; }
            set { this.endField = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/formula")]
    public partial class aspectsAbstractaspectPeriodForever
    {
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/formula")]
    public partial class aspectsAbstractaspectPeriodInstant
    {
        private string valueField;

        [XmlAttribute]
        public string value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
