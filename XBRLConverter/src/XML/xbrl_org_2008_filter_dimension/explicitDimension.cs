using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_filter_dimension
{
    /// <summary>
    /// df:explicitDimension, the explicit dimension filter.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://xbrl.org/2008/filter/dimension")]
    [XmlRoot("explicitDimension", Namespace = "http://xbrl.org/2008/filter/dimension", IsNullable = false)]
    public partial class explicitDimension : XBRLConverter.XML.xbrl_org_2008_variable.resourcetype
    {
        private dimensionmodel dimensionField;
        private membermodel[] memberField;

        [XmlElement("dimension")]
        public dimensionmodel dimension
        {
            get { return this.dimensionField; }
            set { this.dimensionField = value; }
        }

        [XmlElement("member")]
        public membermodel[] member
        {
            get { return this.memberField; }
            set { this.memberField = value; }
        }
    }
}
