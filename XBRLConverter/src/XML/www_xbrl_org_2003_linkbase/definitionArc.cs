using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_xbrl_org_2003_linkbase
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.xbrl.org/2003/linkbase")]
    [XmlRoot("definitionArc", Namespace = "http://www.xbrl.org/2003/linkbase", IsNullable = false)]
    public partial class definitionArc : XBRLConverter.XML.www_xbrl_org_2003_XLink.arcType
    {
        private contextElementType contextElementField;
        private string targetRoleField;
        private bool closedField = false;
        private bool usableField = true;

        public definitionArc()
        {
        }

        [XmlAttribute(Namespace = "http://xbrl.org/2005/xbrldt")]
        public contextElementType contextElement
        {
            get { return this.contextElementField; }
            set { this.contextElementField = value; }
        }

        [XmlAttribute(DataType = "boolean", Namespace = "http://xbrl.org/2005/xbrldt")]
        public bool closed
        {
            get { return this.closedField; }
            set { this.closedField = value; }
        }

        [XmlAttribute(DataType = "boolean", Namespace = "http://xbrl.org/2005/xbrldt")]
        public bool usable
        {
            get { return this.usableField; }
            set { this.usableField = value; }
        }

        [XmlAttribute(Namespace = "http://xbrl.org/2005/xbrldt")]
        public string targetRole
        {
            get { return this.targetRoleField; }
            set { this.targetRoleField = value; }
        }
    }
}
