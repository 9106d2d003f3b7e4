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
    [XmlRoot("unit", Namespace = "http://xbrl.org/2008/formula", IsNullable = false)]
    public partial class aspectsAbstractaspectUnit : abstractaspecttype
    {
        private aspectsAbstractaspectUnitMultiplyBy[] multiplyByField;
        private aspectsAbstractaspectUnitDivideBy[] divideByField;
        private bool augmentField;

        public aspectsAbstractaspectUnit()
        {
            this.augmentField = true;
        }

        [XmlElement("multiplyBy")]
        public aspectsAbstractaspectUnitMultiplyBy[] multiplyBy
        {
            get { return this.multiplyByField; }
            set { this.multiplyByField = value; }
        }

        [XmlElement("divideBy")]
        public aspectsAbstractaspectUnitDivideBy[] divideBy
        {
            get { return this.divideByField; }
            set { this.divideByField = value; }
        }

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(true)]
        public bool augment
        {
            get { return this.augmentField; }
            set { this.augmentField = value; }
        }
    }
}
