/*
 * Decides whether an explicit-dimension aspect passes a parsed explicit dimension filter.
 * CheckAspect first compares dimension QNames, then accepts the aspect's member if any listed
 * member matches it directly by QName. When a member gives both a link role and an arc role, the
 * match runs through CheckMembers instead. CheckMembers walks the arcs of every link with that
 * role, starting at the member's concept. Lookups of concepts, locators, arcs and labelled
 * elements all go through the owning taxonomy.
 */
using System.Collections.Generic;
using System.Linq;
using XBRLConverter.XML.xbrl_org_2008_variable;
using XBRLConverter.XML.xbrl_org_2008_filter_dimension;

namespace XBRLConverter.Taxonomy.Filters
{
    internal class ExplicitDimensionFilter : DimensionFilter
    {
        public List<MemberModel> Members { get; set; }
        /// <summary>
        /// Members are parsed in document order; an absent member list gives an empty list rather
        /// than null, which CheckAspect reads as no member constraint.
        /// </summary>
        internal ExplicitDimensionFilter(TaxonomyXBRL taxonomy, XBRLConverter.XML.xbrl_org_2008_filter_dimension.explicitDimension resource)
            : base(taxonomy, resource, resource.dimension)
        {
            var members = new List<MemberModel>();
            if (resource.member != null)
            {
                foreach(var m in resource.member)
                {
                    members.Add(new MemberModel(m));
                }
            }
            Members = members;
        }

        public override bool CheckAspect(Aspect.Aspect aspect)
        {
            if (aspect as Aspect.AspectExplicitDimension != null)
            {
                var dimensionAspect = aspect as Aspect.AspectExplicitDimension;
                // XmlQualifiedName equality compares local name and namespace.
                if (dimensionAspect.Dimension == Dimension.Qname)
                {
                    if (!Members.Any()) return true;
                    foreach (var member in Members)
                    {
                        // With both roles given, the member is a starting point for a relationship
                        // walk; otherwise only an exact QName match counts and the axis plays no
                        // part.
                        if (member.Linkrole != null
                            && member.Linkrole != string.Empty
                            && member.ArcRole != null
                            && member.ArcRole != string.Empty)
                        {
                            var links = Taxonomy.GetTaxonomyLinkByRole(member.Linkrole);
                            bool check = false;
                            foreach (var link in links)
                            {
                                // The first link with a match ends the search; otherwise the next
                                // link with the same role is tried.
                                check |= CheckMembers(link, member.Qname, member, dimensionAspect.QnameModel);
                                if(check)
                                   return true;
                            }
                        }
                        else if (member.Qname == dimensionAspect.QnameModel.Qname)
                            return true;
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// A depth-first search from startConceptId along arcs with the model's arcrole. The self
        /// match is allowed only at generation 0 with axis child-or-self or descendant-or-self. Child-only
        /// axes stop after one level.
        /// </summary>
        private bool CheckMembers(Link link, System.Xml.XmlQualifiedName startConceptId, MemberModel model, Aspect.QnameModel qnamemodel, int generations=0)
        {   
            if((model.Axis == MemberModelAxis.childorself || model.Axis == MemberModelAxis.descendantorself) && generations == 0 && startConceptId == qnamemodel.Qname)
            {
                return true;
            }
            else
            {
                // The start concept's href is used to find the locators in this link that point at
                // it; several locators may share that href.
                var conceptFrom = Taxonomy.GetConceptByQname(startConceptId);
                var listFromLocators = Taxonomy.GetLocatorByHref(link, conceptFrom.href);
                foreach (var locator in listFromLocators)
                {
                    var arcList = Taxonomy.GetArcByStartLabel(link, locator.label);
                    if (arcList != null)
                    {
                        // Only arcs carrying the member's arc role are followed; arcs of other
                        // roles in the same link are skipped.
                        foreach (var arc in arcList.Where(p => p.arcrole == model.ArcRole))
                        {                           
                            var listElemTo = Taxonomy.GetElementByLabel(link, arc.to);
                            foreach (var elem in listElemTo)
                            {
                                // Targets that are not concepts, such as resources, are ignored.
                                var to = elem as Concept;
                                if (to != null)
                                {
                                    var qnameOfTo = to.Qname;
                                    if (qnameOfTo == qnamemodel.Qname)
                                    {
                                        return true;
                                    }
                                    else if (model.Axis == MemberModelAxis.descendant || model.Axis == MemberModelAxis.descendantorself)
                                    {
                                        // Descendant axes recurse one generation deeper from the
                                        // target. For example, with axis descendant, a walk A→B→C
                                        // from member A matches an aspect member C at generation
                                        // 1, while axis child stops after comparing B.
                                        if (CheckMembers(link, qnameOfTo, model, qnamemodel, generations+1))
                                            return true;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return false;

        }
    }
}
