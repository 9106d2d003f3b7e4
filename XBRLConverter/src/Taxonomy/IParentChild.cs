/*
 * Tree contract. In PrimaryItem, AddChild sets the child's Parent and RemoveChild clears it.
 */
using System.Collections.Generic;

namespace XBRLConverter.Taxonomy
{
    public interface IParentChild
    {
        void AddChild(IParentChild newChild);
        void RemoveChild(IParentChild newChild);

        IParentChild Parent { get; set; }
        List<IParentChild> Children { get; }
    }
}
