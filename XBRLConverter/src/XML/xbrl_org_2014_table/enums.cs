namespace XBRLConverter.XML.xbrl_org_2014_table {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="parentChildOrder.type", Namespace="http://xbrl.org/2014/table")]
    public enum parentChildOrdertype {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("parent-first")]
        parentfirst,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("children-first")]
        childrenfirst,
    }

    /// <summary>
    /// The order x, y, z is that of Taxonomy.Table.Axis, which the table code casts to and from.
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="axis.type", Namespace="http://xbrl.org/2014/table")]
    public enum axistype {

        /// <remarks/>
        x,

        /// <remarks/>
        y,

        /// <remarks/>
        z,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xbrl.org/2014/table", IncludeInSchema=false)]
    public enum AspectItemChoiceType {

        /// <remarks/>
        conceptAspect,

        /// <remarks/>
        dimensionAspect,

        /// <remarks/>
        entityIdentifierAspect,

        /// <remarks/>
        periodAspect,

        /// <remarks/>
        unitAspect,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="formulaAxis.type", Namespace="http://xbrl.org/2014/table")]
    public enum formulaAxistype {

        /// <remarks/>
        descendant,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("descendant-or-self")]
        descendantorself,

        /// <remarks/>
        child,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("child-or-self")]
        childorself,

        /// <remarks/>
        sibling,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("sibling-or-self")]
        siblingorself,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("sibling-or-descendant")]
        siblingordescendant,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("sibling-or-descendant-or-self")]
        siblingordescendantorself,
    }
}
