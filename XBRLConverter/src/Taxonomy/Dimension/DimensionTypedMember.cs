/*
 * A dimension member identified by a name string rather than by a concept, with no children read.
 */
using System.Xml;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class DimensionTypedMember : DimensionMember
   {
      public string Name;
      
      public DimensionTypedMember(XmlQualifiedName dimensionQname, string name)
         : base(dimensionQname)
      {
         Name = name;
      }
   }
}
