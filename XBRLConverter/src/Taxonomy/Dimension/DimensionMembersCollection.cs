/*
 * Caches explicit dimension members in three nested dictionaries: by link, then by dimension name,
 * then by member concept name. GetDM returns a cached member or constructs a new one, and that
 * construction reads the member's children through this same collection.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class DimensionMembersCollection
   {
      private Dictionary<Link, Dictionary<XmlQualifiedName, Dictionary<XmlQualifiedName, DimensionMember>>> _dmByLink = new Dictionary<Link, Dictionary<XmlQualifiedName, Dictionary<XmlQualifiedName, DimensionMember>>>();
      public Dictionary<Link, Dictionary<XmlQualifiedName, Dictionary<XmlQualifiedName, DimensionMember>>> DmByLink
      {
         get
         {
            return _dmByLink;
         }
      }

      public DimensionMember GetDM(ITaxonomyXBRL taxonomy, Link link, XmlQualifiedName dimConceptQname, XmlQualifiedName memConceptQname)
      {
         Dictionary<XmlQualifiedName, Dictionary<XmlQualifiedName, DimensionMember>> dmByCon = null;
         Dictionary<XmlQualifiedName, DimensionMember> dmMember = null;
         if (_dmByLink.TryGetValue(link, out dmByCon))
            if (dmByCon.TryGetValue(dimConceptQname, out dmMember))
            {
               DimensionMember dm = null;
               if (dmMember.TryGetValue(memConceptQname, out dm))
                  return dm;
            }
         // Here the link entry is missing, so both inner levels are created. The else branch means
         // the link is known but the dimension is not. A known dimension with an unknown member
         // skips both branches and reuses the existing inner dictionary.
         if (dmByCon == null)
         {
            dmByCon = new Dictionary<XmlQualifiedName, Dictionary<XmlQualifiedName, DimensionMember>>();
            dmMember = new Dictionary<XmlQualifiedName, DimensionMember>();
            dmByCon.Add(dimConceptQname, dmMember);
            _dmByLink.Add(link, dmByCon);
         }
         else if (dmMember == null)
         {
            dmMember = new Dictionary<XmlQualifiedName, DimensionMember>();
            dmByCon.Add(dimConceptQname, dmMember);
         }
         DimensionExplicitMember expMem = new DimensionExplicitMember(taxonomy, this, link, dimConceptQname, memConceptQname);
         // The new member is stored only after its constructor has read its whole subtree. Its
         // Qname equals memConceptQname, so the next lookup with the same three keys finds it.
         dmMember.Add(expMem.Qname, expMem);
         return expMem;
      }

      public void Clear()
      {
         DmByLink.Clear();
      }

   }
}
