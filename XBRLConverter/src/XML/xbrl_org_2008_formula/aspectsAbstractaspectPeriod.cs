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
    [XmlRoot("period", Namespace = "http://xbrl.org/2008/formula", IsNullable = false)]
    public partial class aspectsAbstractaspectPeriod : abstractaspecttype
    {
        private object itemField;

        public aspectsAbstractaspectPeriod()
        {
        }

        [XmlElement("duration", typeof(aspectsAbstractaspectPeriodDuration))]
        [XmlElement("forever", typeof(aspectsAbstractaspectPeriodForever))]
        [XmlElement("instant", typeof(aspectsAbstractaspectPeriodInstant))]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }
    }
}
