/*
 * Records the default member of each dimension, keyed by the dimension's qualified name, and
 * answers whether a given member is that default.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace XBRLConverter.Taxonomy.Dimension
{
   public class DefaultMembersCollection
   {

      private Dictionary<XmlQualifiedName, XmlQualifiedName> _dictDefAxisToMember = new Dictionary<XmlQualifiedName, XmlQualifiedName>();


      /// <summary>
      /// Returns null when no default has been recorded for the dimension.
      /// </summary>
      public XmlQualifiedName GetDefaultMember(XmlQualifiedName qname)
      {
         XmlQualifiedName mem = null;
         _dictDefAxisToMember.TryGetValue(qname, out mem);
         return mem;
      }

      /// <summary>
      /// A dimension without a recorded default never matches, whatever member is passed.
      /// </summary>
      public bool CheckMember(XmlQualifiedName dimensionQname, XmlQualifiedName memberQname)
      {
         XmlQualifiedName mem = null;
         _dictDefAxisToMember.TryGetValue(dimensionQname, out mem);
         return mem != null && mem == memberQname;
      }

      public void AddMember(XmlQualifiedName dimensionQname, XmlQualifiedName memberQname)
      {
         XmlQualifiedName mem = null;
         _dictDefAxisToMember.TryGetValue(dimensionQname, out mem);
         // Recording the same pair again changes nothing. A different member for a dimension that
         // already has a default throws, and the first default stays in place.
         if (mem == null)
            _dictDefAxisToMember.Add(dimensionQname, memberQname);
         if (mem != null && !mem.Equals(memberQname))
            throw new Exception(string.Format("Повторное добавление элемента по умолчанию для {0} оси {1}  TooManyDefaultMembersError", memberQname, dimensionQname));
      }


      public void Clear()
      {
         _dictDefAxisToMember.Clear();
      }
   }
}
