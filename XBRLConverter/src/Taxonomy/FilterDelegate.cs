/*
 * Predicate over one string; the type of ITaxonomyXBRL.LinkbaseFilter.
 */
namespace XBRLConverter.Taxonomy
{
    public delegate bool FilterDelegate(string p);
}
