using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.xbrl_org_2008_variable
{
    /// <summary>
    /// variable:parameter
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "parameter.type", Namespace = "http://xbrl.org/2008/variable")]
    [XmlRoot("parameter", Namespace = "http://xbrl.org/2008/variable", IsNullable = false)]
    public partial class extendedParameter : resourcetype
    {
        private XmlQualifiedName nameField;
        private string selectField;
        private bool requiredField;
        private XmlQualifiedName asField;

        public extendedParameter()
        {
            this.requiredField = false;
        }

        [XmlAttribute]
        public XmlQualifiedName name
        {
            get { return this.nameField; }
            set { this.nameField = value; }
        }

        [XmlAttribute]
        public string select
        {
            get { return this.selectField; }
            set { this.selectField = value; }
        }

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool required
        {
            get { return this.requiredField; }
            set { this.requiredField = value; }
        }

        [XmlAttribute]
        public XmlQualifiedName @as
        {
            get { return this.asField; }
            set { this.asField = value; }
        }
    }
}
