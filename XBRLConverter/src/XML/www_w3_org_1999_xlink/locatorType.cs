using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_w3_org_1999_xlink
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.w3.org/1999/xlink")]
    [XmlRoot("loc", Namespace = "http://www.xbrl.org/2003/linkbase", IsNullable = false)]
    public partial class locatorType
    {
        private typeType typeField;
        private string hrefField;
        private string roleField;
        private string title1Field;
        private string labelField;

        public locatorType()
        {
            this.typeField = typeType.locator;
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public typeType type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink", DataType = "anyURI")]
        public string href
        {
            get { return this.hrefField; }
            set { this.hrefField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public string role
        {
            get { return this.roleField; }
            set { this.roleField = value; }
        }

        [XmlAttribute("title", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public string title1
        {
            get { return this.title1Field; }
            set { this.title1Field = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink", DataType = "NCName")]
        public string label
        {
            get { return this.labelField; }
            set { this.labelField = value; }
        }
    }
}
