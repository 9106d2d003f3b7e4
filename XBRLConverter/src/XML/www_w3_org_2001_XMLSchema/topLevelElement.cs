using System;
using System.Xml;
using System.Xml.Serialization;

namespace XBRLConverter.XML.www_w3_org_2001_XMLSchema
{
    /// <summary>
    /// A global xs:element of a schema, with the XBRL attributes of a concept declaration.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.w3.org/2001/XMLSchema")]
    [XmlRoot("element", Namespace = "http://www.w3.org/2001/XMLSchema", IsNullable = false)]
    public partial class topLevelElement
    {
        private object itemField;
        private string nameField;
        private string idField;
        private bool abstractField;
        private XmlQualifiedName substitutionGroupField;
        private XmlQualifiedName typeField;
        private bool nillableField;
        private XbrlPeriodTypeEnum periodTypeField;
        private XbrlBalanceTypeEnum balanceTypeField;
        private string typedDomainRefField;
        private XmlQualifiedName enumDomainField;
        private string enumLinkroleField;

        public topLevelElement()
        {
            this.abstractField = false;
            this.nillableField = false;
        }

        [XmlElement("complexType", typeof(localComplexType))]
        [XmlElement("simpleType", typeof(localSimpleType))]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string name
        {
            get { return this.nameField; }
            set { this.nameField = value; }
        }

        [XmlAttribute(DataType = "ID")]
        public string id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool @abstract
        {
            get { return this.abstractField; }
            set { this.abstractField = value; }
        }

        [XmlAttribute]
        public XmlQualifiedName substitutionGroup
        {
            get { return this.substitutionGroupField; }
            set { this.substitutionGroupField = value; }
        }

        [XmlAttribute]
        public XmlQualifiedName type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool nillable
        {
            get { return this.nillableField; }
            set { this.nillableField = value; }
        }

        [XmlAttribute(Namespace = "http://www.xbrl.org/2003/instance")]
        public XbrlPeriodTypeEnum periodType
        {
            get { return this.periodTypeField; }
            set { this.periodTypeField = value; }
        }

        [XmlAttribute("balance", Namespace = "http://www.xbrl.org/2003/instance")]
        public XbrlBalanceTypeEnum balanceType
        {
            get { return this.balanceTypeField; }
            set { this.balanceTypeField = value; }
        }

        [XmlAttribute(Namespace = "http://xbrl.org/2005/xbrldt")]
        public string typedDomainRef
        {
            get { return this.typedDomainRefField; }
            set { this.typedDomainRefField = value; }
        }

        [XmlAttribute("domain", Namespace = "http://xbrl.org/2014/extensible-enumerations")]
        public XmlQualifiedName enumDomain
        {
            get { return this.enumDomainField; }
            set { this.enumDomainField = value; }
        }

        [XmlAttribute("linkrole", Namespace = "http://xbrl.org/2014/extensible-enumerations")]
        public string enumLinkrole
        {
            get { return this.enumLinkroleField; }
            set { this.enumLinkroleField = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.w3.org/2001/XMLSchema")]
    public partial class localComplexType
    {
        private object[] itemsField;
        private ItemsChoiceType2[] itemsElementNameField;

        /// <summary>
        /// Only simpleContent is mapped; the other content models are skipped when reading.
        /// </summary>
        [XmlElement("simpleContent", typeof(simpleContent))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items
        {
            get { return this.itemsField; }
            set { this.itemsField = value; }
        }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName
        {
            get { return this.itemsElementNameField; }
            set { this.itemsElementNameField = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.w3.org/2001/XMLSchema")]
    public partial class simpleContent
    {
        private object itemField;

        [XmlElement("restriction", typeof(restrictionType))]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.w3.org/2001/XMLSchema")]
    public partial class restrictionType
    {
        private object[] itemsField;
        private ItemsChoiceType1[] itemsElementNameField;
        private XmlQualifiedName baseField;

        [XmlElement("enumeration", typeof(facet))]
        [XmlElement("fractionDigits", typeof(facet))]
        [XmlElement("length", typeof(facet))]
        [XmlElement("maxExclusive", typeof(facet))]
        [XmlElement("maxInclusive", typeof(facet))]
        [XmlElement("maxLength", typeof(facet))]
        [XmlElement("minExclusive", typeof(facet))]
        [XmlElement("minInclusive", typeof(facet))]
        [XmlElement("minLength", typeof(facet))]
        [XmlElement("pattern", typeof(facet))]
        [XmlElement("totalDigits", typeof(facet))]
        [XmlElement("whiteSpace", typeof(facet))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items
        {
            get { return this.itemsField; }
            set { this.itemsField = value; }
        }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName
        {
            get { return this.itemsElementNameField; }
            set { this.itemsElementNameField = value; }
        }

        [XmlAttribute]
        public XmlQualifiedName @base
        {
            get { return this.baseField; }
            set { this.baseField = value; }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.w3.org/2001/XMLSchema")]
    public partial class localSimpleType
    {
        private object itemField;

        [XmlElement("restriction", typeof(restriction))]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }
    }

    /// <summary>
    /// The xs:restriction of a simple type, with one array per facet.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.w3.org/2001/XMLSchema")]
    public partial class restriction
    {
        private XmlQualifiedName baseField;

        [XmlAttribute]
        public XmlQualifiedName @base
        {
            get { return this.baseField; }
            set { this.baseField = value; }
        }

        [XmlElement("pattern")]
        public facet[] pattern { get; set; }

        [XmlElement("minLength")]
        public facet[] minLength { get; set; }

        [XmlElement("maxLength")]
        public facet[] maxLength { get; set; }

        [XmlElement("length")]
        public facet[] length { get; set; }

        [XmlElement("minExclusive")]
        public facet[] minExclusive { get; set; }

        [XmlElement("minInclusive")]
        public facet[] minInclusive { get; set; }

        [XmlElement("maxExclusive")]
        public facet[] maxExclusive { get; set; }

        [XmlElement("maxInclusive")]
        public facet[] maxInclusive { get; set; }

        [XmlElement("totalDigits")]
        public facet[] totalDigits { get; set; }

        [XmlElement("fractionDigits")]
        public facet[] fractionDigits { get; set; }

        [XmlElement("enumeration")]
        public facet[] enumeration { get; set; }

        [XmlElement("whiteSpace")]
        public facet[] whiteSpace { get; set; }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace = "http://www.w3.org/2001/XMLSchema")]
    public partial class facet
    {
        private string valueField;

        [XmlAttribute]
        public string value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
