/*
 * Contract for a taxonomy concept: QName, id, name, type, substitution group, balance, period
 * type, abstract and nillable flags, plus read-only href, restrictions and typed or enumeration
 * domain data. The dimension code keys members and defaults by Qname and finds locators by href.
 */
using System;
using System.Xml;
using XBRLConverter.XML.www_w3_org_2001_XMLSchema;

namespace XBRLConverter.Taxonomy
{
    public interface IConcept
    {
        XmlQualifiedName Qname { get; set; }
        string Id { get; set; }
        string Name { get; set; }
        bool Abstract { get; set; }
        XbrlBalanceTypeEnum Balance { get; set; }
        bool Nillable { get; set; }
        XbrlPeriodTypeEnum PeriodType { get; set; }
        XmlQualifiedName SubstitutionGroup { get; set; }
        XmlQualifiedName Type { get; set; }
        string href { get; }
        string TypedDomainRef { get; }
        ConceptRestrictions Restrictions { get; }
        XmlQualifiedName EnumDomain { get; }
        string EnumLinkrole { get; }
    }
}
