/*
 * Four axis choices: child or descendant, each with or without self.
 */
namespace XBRLConverter.Taxonomy.Filters
{
    public enum MemberModelAxis
    {
        childorself,

        child,

        descendant,

        descendantorself
    }
}
