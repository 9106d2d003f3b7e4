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
    [XmlRoot("presentationArc", Namespace = "http://www.xbrl.org/2003/linkbase", IsNullable = false)]
    public partial class presentationArc : XBRLConverter.XML.www_xbrl_org_2003_XLink.arcType
    {
        private string preferredLabelField;

        public presentationArc()
        {
        }

        [XmlAttribute(DataType = "anyURI")]
        public string preferredLabel
        {
            get { return this.preferredLabelField; }
            set { this.preferredLabelField = value; }
        }
    }
}
