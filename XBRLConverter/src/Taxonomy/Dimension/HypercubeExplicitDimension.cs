/*
 * Models one explicit dimension of a hypercube. At construction it follows dimension-domain arcs
 * from the dimension concept's locators in its link and turns each domain concept into a
 * DimensionMember through the shared DimensionMembersCollection. If the arc has a targetRole, the
 * domain is read from a link of that role. Members keeps the direct domains, while AllMembers and
 * EffectiveMembers flatten every explicit member reachable through nested Members. CheckMember
 * tests a member against that flattened set. The default member is looked up lazily from the
 * shared DefaultMembersCollection, and only when a null (absent) member is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
    public class HypercubeExplicitDimension : HypercubeDimension
    {
        /// <summary>
        /// Stored before ReadDomains runs but read only on the first DefaultMemberQname access.
        /// </summary>
        private DefaultMembersCollection _defaultMembers = null;

        /// <summary>
        /// Caches a "no default" answer, since a null _defaultMemberQname alone cannot tell "not
        /// looked up yet" from "looked up, none found".
        /// </summary>
        private bool _isEmptyDefaultMemberQname = false;
        private XmlQualifiedName _defaultMemberQname = null;
        /// <summary>
        /// The lookup is deferred, so a default added to the shared collection after construction
        /// but before the first read is still found. Once it is cached, later additions are not
        /// seen.
        /// </summary>
        public XmlQualifiedName DefaultMemberQname
        {
            get
            {
                if (_isEmptyDefaultMemberQname)
                    return null;

                if (_defaultMemberQname == null)
                {
                    _defaultMemberQname = _defaultMembers.GetDefaultMember(Qname);
                    _isEmptyDefaultMemberQname = (_defaultMemberQname == null);
                }
                return _defaultMemberQname;
            }
        }

        /// <summary>
        /// Direct domain members in arc order. Non-explicit or null members land here but are never
        /// flattened into AllMembers.
        /// </summary>
        private List<DimensionMember> _members = null;
        public List<DimensionMember> Members
        {
            get
            {
                if (_members == null)
                    _members = new List<DimensionMember>();
                return _members;
            }
        }

        /// <summary>
        /// Every explicit member added, followed depth-first by its explicit descendants.
        /// </summary>
        private List<DimensionMember> _allMembers = null;
        public List<DimensionMember> AllMembers
        {
            get
            {
                if (_allMembers == null)
                    _allMembers = new List<DimensionMember>();
                return _allMembers;
            }
        }

        /// <summary>
        /// Keyed by member Qname. Dictionary.Add throws on a repeated Qname, so a member reachable
        /// twice (two domains sharing it, or the same domain added twice) makes AddAllMember throw.
        /// </summary>
        private Dictionary<XmlQualifiedName, DimensionMember> _effectiveMembers = null;
        public Dictionary<XmlQualifiedName, DimensionMember> EffectiveMembers
        {
            get
            {
                if (_effectiveMembers == null)
                    _effectiveMembers = new Dictionary<XmlQualifiedName, DimensionMember>();
                return _effectiveMembers;
            }
        }

        /// <summary>
        /// The base constructor runs first and supplies Link, Concept, Qname and _taxonomy, which
        /// ReadDomains needs. _defaultMembers is assigned before the domains are read.
        /// </summary>
        public HypercubeExplicitDimension(ITaxonomyXBRL taxonomy, DimensionMembersCollection dimensionMembers, DefaultMembersCollection defaultMembers, Link link, IConcept hcdConcept, contextElementType contextElement)
            : base(taxonomy, link, hcdConcept, contextElement)
        {
            _defaultMembers = defaultMembers;
            ReadDomains(dimensionMembers);
        }

        public void AddMember(DimensionMember member)
        {
            Members.Add(member);
            // A null member fails the type test, so it is kept in Members only.
            if (member is DimensionExplicitMember)
                AddAllMember((DimensionExplicitMember)member);
        }

        /// <summary>
        /// Recurses depth-first. Example: domain D with children A and B, and A with child A1,
        /// gives AllMembers order D, A, A1, B. Revisiting an already added member stops with the
        /// duplicate-key exception instead of recursing again.
        /// </summary>
        public void AddAllMember(DimensionExplicitMember member)
        {
            AllMembers.Add(member);
            EffectiveMembers.Add(member.Qname, member);
            if (member.Members.Any())
            {
                foreach (DimensionMember memberMember in member.Members)
                    if (memberMember is DimensionExplicitMember)
                        AddAllMember((DimensionExplicitMember)memberMember);
            }
        }

        /// <summary>
        /// A null member means the dimension is absent from the context. That is valid only when a
        /// default member exists and is among the effective members. An explicit member is valid
        /// when its Qname is in EffectiveMembers. Any other member type, such as a typed member, is
        /// rejected.
        /// </summary>
        public override bool CheckMember(DimensionMember member)
        {
            if (member == null)
            {
                DimensionMember dimensionMember;
                if (DefaultMemberQname != null && EffectiveMembers.TryGetValue(DefaultMemberQname, out dimensionMember))
                    return true;
            }
            else if (member is DimensionExplicitMember explicitMember)
            {
                DimensionMember dimensionMember;
                if (EffectiveMembers.TryGetValue(explicitMember.Qname, out dimensionMember))
                    return true;
            }
            return false;
        }

        private void ReadDomains(DimensionMembersCollection dimensionMembers)
        {
            // Finds the dimension concept's locators in this link, then the arcs that start at
            // each locator's label.
            var hrefElems = _taxonomy.GetLocatorByHref(Link, Concept.href);
            foreach (var hrefElem in hrefElems)
            {
                var arcs = _taxonomy.GetArcByStartLabel(Link, hrefElem.label);
                foreach (var arc in arcs)
                {
                    if (arc is DefinitionArc definitionArc)
                    {
                        if (definitionArc.arcrole == "http://xbrl.org/int/dim/arcrole/dimension-domain")
                        {
                            // Resolves the arc's target label to the first Locator inside this
                            // link. If there is none, the arc is skipped.
                            var memberLocator = _taxonomy.GetElementByLabelInsideLink(this.Link, definitionArc.to).FirstOrDefault(p => p is Locator) as Locator;
                            if (memberLocator != null)
                            {
                                var asElem = _taxonomy.GetElementByHref(memberLocator.href).FirstOrDefault();
                                if (asElem != null && asElem is Concept memberConcept)
                                {
                                    // With a targetRole, the members are resolved in the first
                                    // definition link of that role that locates the domain
                                    // concept. If no such link exists, an exception is thrown.
                                    if (!string.IsNullOrEmpty(definitionArc.targetRole))
                                    {
                                        DimensionMember dm = null;
                                        var targetRoleLinks = _taxonomy.GetTaxonomyLinkByRole(definitionArc.targetRole);
                                        foreach (Link targetRoleLink in targetRoleLinks.Where(p => p.link is definitionLink))
                                        {
                                            var memberLocators = _taxonomy.GetLocatorByHref(targetRoleLink, memberConcept.href);
                                            if (memberLocators != null && memberLocators.Any())
                                            {
                                                dm = dimensionMembers.GetDM(_taxonomy, targetRoleLink, Qname, memberConcept.Qname);
                                                break;
                                            }
                                        }
                                        if (dm == null)
                                            throw new Exception($"Не найдено измерение для концепта {memberConcept.Name} для targetRole = {definitionArc.targetRole}");

                                        AddMember(dm);
                                    }
                                    else
                                    {
                                        // Without a targetRole, the domain's members are resolved
                                        // in this dimension's own link.
                                        var dm = dimensionMembers.GetDM(_taxonomy, Link, Qname, memberConcept.Qname);
                                        AddMember(dm);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
