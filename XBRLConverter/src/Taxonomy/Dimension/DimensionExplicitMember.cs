/*
 * Builds the tree of explicit dimension members by following domain-member arcs in definition
 * links. Constructing a member with a taxonomy and a link reads its direct children at once. Each
 * child is fetched through DimensionMembersCollection.GetDM, which constructs it and so reads its
 * children in turn. The whole subtree below a member is therefore built depth-first before the
 * constructor returns. The constructor that takes only two names builds a bare member with no link
 * and no children.
 */
using System;
using System.Linq;
using System.Xml;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class DimensionExplicitMember : DimensionMember
   {
      public Link Link { get; private set; }

      private ITaxonomyXBRL _taxonomy;
      public XmlQualifiedName Qname;

      public DimensionExplicitMember(ITaxonomyXBRL taxonomy, DimensionMembersCollection dimensionMembers,
         Link link, XmlQualifiedName dimensionQname, XmlQualifiedName memQname)
         : base(dimensionQname)
      {
         _taxonomy = taxonomy;
         Qname = memQname;
         Link = link;

         // Must run after _taxonomy, Qname and Link are set, because the reading uses all three.
         ReadDimensionMembers(dimensionMembers);
      }
      public DimensionExplicitMember(XmlQualifiedName dimensionQname, XmlQualifiedName memQname)
         : base(dimensionQname)
      {
         Qname = memQname;
      }

      private void ReadDimensionMembers(DimensionMembersCollection dimensionMembers)
      {
         IConcept memberConcept = _taxonomy.GetConceptByQname(Qname);
         // Only the first locator of the member concept in this link is followed; any further
         // locators are ignored.
         var locs = _taxonomy.GetLocatorByHref(Link, memberConcept.href);

         var loc = locs.FirstOrDefault();
         if (loc != null)
         {
            var arcs = _taxonomy.GetArcByStartLabel(Link, loc.label);
            if (arcs != null)
               foreach (Arc arc in arcs)
               {
                  // Only domain-member definition arcs add children; arcs with other roles from
                  // the same locator are skipped.
                  if (arc is DefinitionArc defArc && defArc.arcrole == "http://xbrl.org/int/dim/arcrole/domain-member")
                  {
                     var locMember = _taxonomy.GetElementByLabelInsideLink(Link, defArc.to).FirstOrDefault(p => p is Locator) as Locator;


                     if (locMember != null)
                     {
                        var memElem = _taxonomy.GetElementByHref(locMember.href).FirstOrDefault();

                        if (memElem != null && memElem is Concept memConcept)
                        {


                           // With a targetRole, the child is taken from the first definition link
                           // of that role that holds a locator for the child concept, and its own
                           // children are then read from that link. If no such link exists, an
                           // exception is raised.
                           if (!string.IsNullOrEmpty(defArc.targetRole))
                           {
                              DimensionMember dimMember = null;
                              var targetRoleLinks = this._taxonomy.GetTaxonomyLinkByRole(defArc.targetRole);
                              foreach (Link memLink in targetRoleLinks.Where(p => p.link is XML.www_xbrl_org_2003_linkbase.definitionLink))
                              {
                                 var locMemberLinks = _taxonomy.GetLocatorByHref(memLink, memConcept.href);
                                 if (locMemberLinks != null && locMemberLinks.Any())
                                 {
                                    // GetDM returns the cached member when this link, dimension
                                    // and concept have been seen before, and builds it otherwise.
                                    dimMember = dimensionMembers.GetDM(_taxonomy, memLink, DimensionQname, memConcept.Qname);
                                    break;
                                 }
                              }
                              if (dimMember == null)
                                 throw new Exception(string.Format("Не найден элемент для концепта {0} для targetRole = {1}", memConcept.Name, defArc.targetRole));

                              AddMember(dimMember);
                           }
                           else
                           {
                              // Without a targetRole the child stays in the current link.
                              DimensionMember dimMember = dimensionMembers.GetDM(_taxonomy, Link, DimensionQname, memConcept.Qname);
                              AddMember(dimMember);
                           }



                        }
                     }

                  }
               }
         }
         
      }
   }
}
