/*
 * A hypercube whose check gives the reverse result: a set of members passes exactly when it would
 * fail the plain hypercube check.
 */
using System.Collections.Generic;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class ExclusionHypercube : HypercubeBase
   {
      public ExclusionHypercube(ITaxonomyXBRL taxonomy, DimensionMembersCollection dimensionMembers, 
         DefaultMembersCollection defaultMembers, Link link,
         IConcept hcConcept, bool closed)
         : base(taxonomy, dimensionMembers, defaultMembers,link, hcConcept, closed)
      {
      }

      public override bool CheckHC(IList<DimensionMember> members)
      {
         return !base.CheckHC(members);
      }
   }

}
