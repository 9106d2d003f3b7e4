/*
 * Assembly-internal contract pairing a child open-aspect name with its AspectNode.
 */
namespace XBRLConverter.Taxonomy.Table
{
    internal interface IChildNodeOpenAspect
    {
        string ChildNodeOpenAspectName { get; set; }
        AspectNode ChildOpenAspectNode { get; set; }
    }
}
