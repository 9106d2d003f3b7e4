/*
 * Builds the taxonomy model of a schema element declaration. The constructor copies its XBRL
 * attributes, takes value restrictions from an anonymous simple or complex type, and uses that
 * type for Type when needed, then attaches the concept to the given parent. href and
 * TypedDomainRef resolve lazily from the enclosing TaxonomyFile, found through Parent links. The
 * concept must sit in a file's subtree when either is first read, and each keeps its first result.
 */
using System;
using System.Xml;
using XBRLConverter.XML.www_w3_org_2001_XMLSchema;
using XBRLConverter.Utilities;
using XBRLConverter.XML.xbrl_org_2008_filter_dimension;
using XBRLConverter.XML.xbrl_org_2008_variable;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;
using XBRLConverter.XML.xbrl_org_2008_label;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.xbrl_org_2008_generic;
using System.IO;

namespace XBRLConverter.Taxonomy
{
    public class Concept : GenericElement, IConcept, IHrefElement
    {
        private string _targetNamespace;
        /// <summary>
        /// Raw typedDomainRef attribute, of the form path#id, where the path may be empty, relative
        /// or an http address.
        /// </summary>
        private string _typedDomainRefFromXsd;
        private string _typedDomainRef;

        /// <summary>
        /// Stays null until href is first read; the cached value is returned afterwards even if the
        /// node moves.
        /// </summary>
        private string _href = null;
        #region XBRL properties
        public System.Xml.XmlQualifiedName Qname { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Abstract { get; set; }
        public System.Xml.XmlQualifiedName SubstitutionGroup { get; set; }
        public System.Xml.XmlQualifiedName Type { get; set; }
        public XbrlPeriodTypeEnum PeriodType { get; set; }
        public XbrlBalanceTypeEnum Balance { get; set; }
        public bool Nillable { get; set; }
        public string href
        {
            get {
                if (_href == null)
                {
                    var parentTaxonomyFile = GetParentOfType<TaxonomyFile>();
                    // Example: Id c1 in file C:\tx\a.xsd gives C:\tx\a.xsd#c1, with forward
                    // slashes then turned into backslashes, the same form Locator.href produces.
                    _href = parentTaxonomyFile.FullName + "#" + Id;
                    _href = _href.Replace('/', '\\');
                }
                return _href;
            }
        }

        public string TypedDomainRef
        {
            get
            {
                // Resolves once, and only when the attribute is present; an absent or empty
                // attribute leaves the result null.
                if (_typedDomainRefFromXsd != null && !_typedDomainRefFromXsd.Equals(string.Empty) && _typedDomainRef == null)
                {
                    var typeDomainRef = _typedDomainRefFromXsd.Split(new char[] { '#' });
                    var parentTaxonomyFile = GetParentOfType<TaxonomyFile>();
                    // An empty path part means the id lies in this same schema, e.g. #dom in
                    // C:\tx\a.xsd gives C:\tx\a.xsd#dom.
                    if (typeDomainRef[0] == string.Empty || typeDomainRef[0] == null)
                    {
                        _typedDomainRef = parentTaxonomyFile.FullName + "#" + typeDomainRef[1];
                    }
                    else
                    {
                        var currentDir = System.Environment.CurrentDirectory;
                        try
                        {
                            // CurrentDirectory is process-wide; pointing it at the schema's
                            // directory makes GetFullPath resolve the relative path against that
                            // schema, e.g. ..\b.xsd#dom from C:\tx\sub\a.xsd gives
                            // C:\tx\b.xsd#dom. The finally block restores it even if resolution
                            // throws.
                            System.Environment.CurrentDirectory = parentTaxonomyFile.DirectoryName;
                            var correctXsdPath =Taxonomy.AddressChanger.ChangeHttpAddressesToLocal(typeDomainRef[0]);
                            _typedDomainRef = Path.GetFullPath(correctXsdPath) + "#" + typeDomainRef[1];
                            _typedDomainRef = _typedDomainRef.Replace('/', '\\');
                        }
                        finally
                        {
                            System.Environment.CurrentDirectory = currentDir;
                        }
                    }
                }
                return _typedDomainRef;
            }
        }

        public ConceptRestrictions Restrictions { get;private set; }

        public XmlQualifiedName EnumDomain { get; set; }
        public string EnumLinkrole { get; set; }
        #endregion

        public Concept(string targetNamespace, topLevelElement e, TaxonomyXBRL taxonomy, IParentChild parent)
            : base(taxonomy, e)
        {
            _targetNamespace = targetNamespace;
            Qname = new System.Xml.XmlQualifiedName(e.name, targetNamespace);
            Id = e.id;
            Name = e.name;
            Abstract = e.@abstract;
            SubstitutionGroup = e.substitutionGroup;
            Type = e.type;
            PeriodType = e.periodType;
            Balance = e.balanceType;
            Nillable = e.nillable;
            _typedDomainRefFromXsd = e.typedDomainRef;
            EnumDomain = e.enumDomain;
            EnumLinkrole = e.enumLinkrole;

            // Only a complex type whose first item is simpleContent holding a restriction yields
            // Restrictions; the null and length checks guard the [0] indexing below.
            if ((e.Item as localComplexType)?.Items != null 
                && (e.Item as localComplexType)?.ItemsElementName != null
                && (e.Item as localComplexType).Items.Length>0
                && (e.Item as localComplexType)?.ItemsElementName.Length > 0)
            { 
                if((e.Item as localComplexType).ItemsElementName[0] == ItemsChoiceType2.simpleContent &&
                   ((e.Item as localComplexType).Items[0] as simpleContent)?.Item as restrictionType != null)
                {
                    restrictionType restriction = ((e.Item as localComplexType).Items[0] as simpleContent).Item as restrictionType;
                    Restrictions = new ConceptRestrictions(restriction);
                   
                    // A type attribute on the element wins; the restriction base fills Type only
                    // when none was given.
                    if (Type == null) Type = restriction.@base;
                }
            }
            else if((e.Item as localSimpleType)?.Item as restriction != null)
            {
                restriction restriction = (e.Item as localSimpleType).Item as restriction;
                Restrictions = new ConceptRestrictions(restriction);
                if (Type == null) Type = restriction.@base;
            }

            // Attached last, after every field is set; without a parent, href and TypedDomainRef
            // cannot reach a TaxonomyFile.
            if (parent != null) parent.AddChild(this);
        }       
    }
}
