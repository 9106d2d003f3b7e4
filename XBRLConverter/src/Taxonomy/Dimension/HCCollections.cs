/*
 * Keeps hypercubes grouped by the link they were read from, so each combination is built once and
 * then reused. GetHC finds or constructs one, and building a hypercube reads its dimensions at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class HCCollections
   {
      private Dictionary<Link, List<HypercubeBase> > _hypercubesByLink = new Dictionary<Link, List<HypercubeBase>>();
      public Dictionary<Link, List<HypercubeBase>> HypercubesByLink
      {
         get
         {
            return _hypercubesByLink;
         }
      }

      public void AddHypercube(Link link, HypercubeBase hc)
      {
         List<HypercubeBase> hcL = null;
         if (!HypercubesByLink.TryGetValue(link, out hcL))
         {
            hcL = new List<HypercubeBase>();
            HypercubesByLink.Add(link, hcL);
         }

         // The same hypercube object is not added twice to a link's list.
         if (!hcL.Contains(hc))
            hcL.Add(hc);
      }

      /// <summary>
      /// Cached per link, hypercube concept, kind (exclusion or not) and closed.
      /// </summary>
      public HypercubeBase GetHC(ITaxonomyXBRL taxonomy, DimensionMembersCollection dimensionMembers,
         DefaultMembersCollection defaultMembers,Link link, IConcept hcConcept, 
         bool isExclusion = false, bool closed = true)
      {
         if(_hypercubesByLink.TryGetValue(link,out List<HypercubeBase> hcl))
         {
            // The concept is compared with == on the interface, which is reference equality, and
            // the kind and the Closed flag must match as well. Asking for the same concept with
            // closed false after closed true therefore builds a second hypercube.
            HypercubeBase res = hcl.FirstOrDefault(p => p.HCConcept == hcConcept && (p is ExclusionHypercube) == isExclusion && p.Closed == closed);
            if (res != null)
               return res;
         }

         // When nothing matches, a new hypercube is created, reading its dimensions in its
         // constructor, and then appended to the link's list.
         HypercubeBase hc = null;
         if (isExclusion)
            hc = new ExclusionHypercube(taxonomy, dimensionMembers, defaultMembers, link, hcConcept, closed);
         else
            hc = new Hypercube(taxonomy, dimensionMembers, defaultMembers, link, hcConcept, closed);
         List<HypercubeBase> hcL = null;
         if (!HypercubesByLink.TryGetValue(link, out hcL))
         {
            hcL = new List<HypercubeBase>();
            HypercubesByLink.Add(link, hcL);
         }
         hcL.Add(hc);

         return hc;
      }

      public void Clear()
      {
         HypercubesByLink.Clear();
      }
   }
}
