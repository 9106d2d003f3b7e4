using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_w3_org_1999_xlink
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "resourceType", Namespace = "http://www.w3.org/1999/xlink")]
    public partial class resourceTypeXlink
    {
        private XmlNode[] anyField;
        private typeType typeField;
        private string roleField;
        private string titleField;
        private string labelField;

        public resourceTypeXlink()
        {
            this.typeField = typeType.resource;
        }

        /// <summary>
        /// Mixed content of the resource: the text of a label, or child elements that no subclass
        /// maps.
        /// </summary>
        [XmlText]
        [XmlAnyElement]
        public XmlNode[] Any
        {
            get { return this.anyField; }
            set { this.anyField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public typeType type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public string role
        {
            get { return this.roleField; }
            set { this.roleField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public string title
        {
            get { return this.titleField; }
            set { this.titleField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink", DataType = "NCName")]
        public string label
        {
            get { return this.labelField; }
            set { this.labelField = value; }
        }
    }
}
