/*
 * Contracts for taxonomy tree elements. IElement adds the owning taxonomy, element type and
 * underlying object to IParentChild. Each sub-interface adds one of href, id or label.
 */
using System;

namespace XBRLConverter.Taxonomy
{
    public interface IElement : IParentChild
    {
        TaxonomyXBRL Taxonomy { get; }
        Type ElementType { get; }
        object ElementObject { get; }
    }

    public interface IHrefElement : IElement, IParentChild
    {
        string href { get; }
    }

    public interface IIdElement : IElement, IParentChild
    {
        string id { get; }
    }

    public interface ILabeledElement : IElement, IParentChild
    {
        string label { get; }
    }
}
