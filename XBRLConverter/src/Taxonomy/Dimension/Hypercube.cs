/*
 * Reads a hypercube's dimensions from a definition link and tests sets of dimension members
 * against them. The constructor stores its inputs and then follows hypercube-dimension arcs from
 * the hypercube concept. It creates one HypercubeDimension per target through the factory and keys
 * it by qualified name. CheckHC checks each given member against the dimension it belongs to, and
 * requires every dimension left unmentioned to be explicit and to accept a null member. Hypercube
 * adds nothing to HypercubeBase, and ExclusionHypercube inverts the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using XBRLConverter.Utilities;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class Hypercube : HypercubeBase
   {

      public Hypercube(ITaxonomyXBRL taxonomy, DimensionMembersCollection dimensionMembers, DefaultMembersCollection defaultMembers,
         Link link, IConcept hcConcept, bool closed)
         : base(taxonomy, dimensionMembers, defaultMembers,link, hcConcept, closed)
      {
      }
   }
   public class HypercubeBase
   {
      public IConcept HCConcept { get; set; }

      public Link Link { get; set; }

      private ITaxonomyXBRL _taxonomy = null;

      /// <summary>
      /// A closed hypercube rejects members of dimensions it does not list, while an open one
      /// ignores them.
      /// </summary>
      public bool Closed { get; set; } = true;

      public Dictionary<XmlQualifiedName, HypercubeDimension> HypercubeDimensions { get => _hypercubeDimensions ?? (_hypercubeDimensions = new Dictionary<XmlQualifiedName, HypercubeDimension>()); }

      private Dictionary<XmlQualifiedName, HypercubeDimension> _hypercubeDimensions = null;

      protected HypercubeBase(ITaxonomyXBRL taxonomy,DimensionMembersCollection dimensionMembers,
         DefaultMembersCollection defaultMembers, Link link, 
			IConcept hcConcept, bool closed)
      {
         // Fields are set before ReadDimensions, because it reads through _taxonomy.
         _taxonomy = taxonomy;
         HCConcept = hcConcept;
         Link = link;
         Closed = closed;

         ReadDimensions(dimensionMembers,defaultMembers, link, hcConcept);
      }

      public void AddDimension(HypercubeDimension hcd)
      {
         // Dictionary.Add throws when a second dimension with the same qualified name is added.
         HypercubeDimensions.Add(hcd.Qname, hcd);
      }

      /// <summary>
      /// Example: take a closed hypercube with dimensions A and B. Members [A:x] pass only if A
      /// accepts x and B is explicit and accepts null. Adding a member of dimension C makes the
      /// check fail, whereas an open hypercube would skip C.
      /// </summary>
      public virtual bool CheckHC(IList<DimensionMember> members)
      {
         // The copy holds the dimensions not yet matched by any member, and the original stays
         // untouched for lookups.
         Dictionary<XmlQualifiedName, HypercubeDimension> hcDims =
            new Dictionary<XmlQualifiedName, HypercubeDimension>(HypercubeDimensions);
         foreach (DimensionMember mem in members)
         {
            HypercubeDimension hcd;
            if (HypercubeDimensions.TryGetValue(mem.DimensionQname, out hcd))
            {
               if (!hcd.CheckMember(mem))
                  return false;
               // A second member of the same dimension is checked again, but this removal then
               // does nothing.
               hcDims.Remove(mem.DimensionQname);
            }
            else
            {
               // если измерения нет в описании
               if (Closed)
                  return false;
            }
         }
         // измерения, отсмотренные по умолчанию
         if (hcDims.Any())
         {
            HypercubeDimension[] leftDims = hcDims.Values.ToArray();
            // Iterates over a snapshot because entries are removed from hcDims inside the loop.
            foreach (HypercubeDimension hcd in leftDims)
            {
               // если явная ось, осаток, но не в списке
               if (hcd is HypercubeExplicitDimension 
                  && hcd.CheckMember(null))
               {
                  // явная ось и его элемент по умолчанию
               }
               else
               {
                  // измерение не по умолчанию и в списке его нет
                  return false;
               }
               hcDims.Remove(hcd.Qname);
            }
         }
         if (hcDims.Any())
            return false;
         return true;
      }

		private void ReadDimensions(DimensionMembersCollection dimensionMembers, DefaultMembersCollection defaultMembers, 
         Link link, IConcept hcConcept)
      {
         // Every locator of the hypercube concept in the link is followed, unlike member reading,
         // which takes only the first.
         var locs = _taxonomy.GetLocatorByHref(link, hcConcept.href);
         foreach (var loc in locs)
         {
            var arcs = _taxonomy.GetArcByStartLabel(link, loc.label);
            if (arcs != null)
               foreach (Arc arc in arcs)
               {
                  // Only hypercube-dimension definition arcs produce dimensions.
                  if (arc is DefinitionArc defArc && defArc.arcrole == "http://xbrl.org/int/dim/arcrole/hypercube-dimension")
                  {
                     var label = _taxonomy.GetElementByLabel(link, defArc.to).FirstOrDefault();
                     if (label != null && label is Concept locConcept)
                     {
                        // With a targetRole, the dimension is built from the first definition link
                        // of that role that has a locator for the dimension concept, and an
                        // exception is raised if none does. Without a targetRole it is built from
                        // the current link.
                        if (!string.IsNullOrEmpty(defArc.targetRole))
                        {
                           HypercubeDimension hcDim = null;
                           var targetRoleLinks = this._taxonomy.GetTaxonomyLinkByRole(defArc.targetRole);
                           foreach (Link dimLink in targetRoleLinks.Where(p => p.link is XML.www_xbrl_org_2003_linkbase.definitionLink))
                           {
                              var locDim = _taxonomy.GetLocatorByHref(dimLink, locConcept.href);
                              if(locDim != null && locDim.Any())
                              {
                                 hcDim = HypercubeDimension.CreateHypercubeDimension(_taxonomy, dimensionMembers, defaultMembers, 
                                    dimLink, locConcept, defArc.contextElementType);
                                 break;
                              }
                           }
                           if (hcDim == null)
                              throw new Exception(string.Format("Не найден элемент для концепта {0} для targetRole = {1}", locConcept.Name, defArc.targetRole));
                           AddDimension(hcDim);
                        }
                        else
                        {
                           HypercubeDimension dim = HypercubeDimension.CreateHypercubeDimension(_taxonomy, dimensionMembers, defaultMembers, link,
                              locConcept, defArc.contextElementType);
                           AddDimension(dim);

                        }
                     }
                  }
               }
         }
      }
   }
}
