using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_w3_org_1999_xlink
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(TypeName = "arcType", Namespace = "http://www.w3.org/1999/xlink")]
    public partial class arcTypeXlink
    {
        private typeType typeField;
        private string arcroleField;
        private string titleField;
        private showType showField;
        private bool showFieldSpecified;
        private actuateType actuateField;
        private bool actuateFieldSpecified;
        private string fromField;
        private string toField;

        public arcTypeXlink()
        {
            this.typeField = typeType.arc;
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public typeType type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public string arcrole
        {
            get { return this.arcroleField; }
            set { this.arcroleField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public string title
        {
            get { return this.titleField; }
            set { this.titleField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public showType show
        {
            get { return this.showField; }
            set { this.showField = value; }
        }

        [XmlIgnore]
        public bool showSpecified
        {
            get { return this.showFieldSpecified; }
            set { this.showFieldSpecified = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink")]
        public actuateType actuate
        {
            get { return this.actuateField; }
            set { this.actuateField = value; }
        }

        [XmlIgnore]
        public bool actuateSpecified
        {
            get { return this.actuateFieldSpecified; }
            set { this.actuateFieldSpecified = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink", DataType = "NCName")]
        public string from
        {
            get { return this.fromField; }
            set { this.fromField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/1999/xlink", DataType = "NCName")]
        public string to
        {
            get { return this.toField; }
            set { this.toField = value; }
        }
    }
}
