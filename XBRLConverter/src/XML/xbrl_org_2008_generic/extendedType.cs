using System;
using System.Xml;
using System.Xml.Serialization;
using XBRLConverter.XML.www_w3_org_1999_xlink;

namespace XBRLConverter.XML.xbrl_org_2008_generic
{
    /// <summary>
    /// An extended link (gen:link, and the link:*Link elements through the root name they are read
    /// with).
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.xbrl.org/2003/XLink")]
    [XmlRoot("link", Namespace = "http://xbrl.org/2008/generic", IsNullable = false)]
    public partial class extendedType
    {
        private object[] itemsField;
        private typeType typeField;
        private string roleField;
        private string titleField;
        private string idField;

        public extendedType()
        {
            this.typeField = typeType.extended;
        }

        /// <summary>
        /// The locators, arcs and resources of the link. Each of them is read with the class of its
        /// own element, so the taxonomy loader fills this after reading the link.
        /// </summary>
        [XmlIgnore]
        public object[] Items
        {
            get { return this.itemsField; }
            set { this.itemsField = value; }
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

        [XmlAttribute(DataType = "ID")]
        public string id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }
    }
}
