/*
 * Base for a dimension inside a hypercube. It records the dimension concept, its name, the link
 * and the context element type, and its static factory picks the explicit or typed variant.
 */
using System.Xml;
using System.Xml.Serialization;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class HypercubeDimension
   {
      protected ITaxonomyXBRL _taxonomy;

      public Link Link
      {
         get ;
         set ;
      }
      public XmlQualifiedName Qname
      {
         get;
         private set;
      }

      public IConcept Concept
      {
         get;
         private set;
      }

      public contextElementType ContextElement { get; private set; }

      protected HypercubeDimension(ITaxonomyXBRL taxonomy, Link link, IConcept hcdConcept, contextElementType contextElement)
      {
         _taxonomy = taxonomy;
         Qname = hcdConcept.Qname;
         Concept = hcdConcept;
         Link = link;
         ContextElement = contextElement;
      }

      public virtual bool CheckMember(DimensionMember member)
      {
         // The base class accepts no member at all, null included.
         return false;
      }

      public static HypercubeDimension CreateHypercubeDimension(ITaxonomyXBRL taxonomy,
         DimensionMembersCollection dimensionMembers, DefaultMembersCollection defaultMembers,
         Link link, IConcept hcdConcept, contextElementType contextElement)
      {
         // An empty or missing TypedDomainRef means an explicit dimension, which also receives the
         // member and default collections. A typed dimension gets only the link, the concept and
         // the context element.
         if (string.IsNullOrEmpty(hcdConcept.TypedDomainRef))
            return new HypercubeExplicitDimension(taxonomy, dimensionMembers, defaultMembers, link, hcdConcept, contextElement);
         else
            return new HypercubeTypedDimension(taxonomy, link, hcdConcept, contextElement);
      }
   }
}
