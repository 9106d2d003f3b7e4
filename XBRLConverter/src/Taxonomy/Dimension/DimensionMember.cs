/*
 * Base for dimension members. Each member names its dimension and keeps two separate lists: a
 * parent/child list with back links through IParentChild, and a plain Members list filled by
 * AddMember. Both lists are created on first access.
 */
using System.Collections.Generic;
using System.Xml;

namespace XBRLConverter.Taxonomy.Dimension
{
   public interface IParentChild
   {
      IParentChild Parent { get;set; }
      List<IParentChild> Children { get; }

      void AddChild(IParentChild newChild);

      void RemoveChild(IParentChild newChild);
   }

   public class DimensionMember : IParentChild
   {
      private IParentChild _parentNode;
      public IParentChild Parent { get => _parentNode; set => _parentNode = value; }

      public List<IParentChild> Children { get => _children ?? (_children = new List<IParentChild>()); }

      /// <summary>
      /// Adding a child also sets its Parent to this member, whereas AddMember sets no parent.
      /// </summary>
      public void AddChild(IParentChild newChild)
      {
         Children.Add(newChild);
         newChild.Parent = this;
      }

      public void RemoveChild(IParentChild newChild)
      {
         Children.Remove(newChild);
         newChild.Parent = null;
      }

      private List<IParentChild> _children = null;

      public XmlQualifiedName DimensionQname { get; private set; }

      private List<DimensionMember> _members = null;

      /// <summary>
      /// Protected, so members are only created through subclasses.
      /// </summary>
      protected DimensionMember(XmlQualifiedName dimensionQname)
      {
         DimensionQname = dimensionQname;
      }

      public List<DimensionMember> Members
      {
         get => _members ?? (_members = new List<DimensionMember>());
      }

      public virtual void AddMember(DimensionMember member)
      {
         Members.Add(member);
      }
   }
}
