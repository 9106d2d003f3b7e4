namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// A node whose children come from the values of an open aspect; also the empty node that pads
    /// a branch under an open aspect.
    /// </summary>
    public class OpenNode : Node
    {
        public string IdParentNode { get; protected set; }

        /// <summary>
        /// True only for padding nodes, which have no labels or constraints.
        /// </summary>
        public bool EmptyNode { get; private set; }

        protected OpenNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool forDataEntry) :
            base(taxonomy, dn, tableEnclosingLink, parent, order)
        {
            this.ForDataEntry = forDataEntry;
        }

        protected OpenNode(IParentChild parent) :
            base(parent)
        {
            this.EmptyNode = true;
        }

        /// <summary>
        /// Creates an empty node under parent and returns it, so calls can chain downward.
        /// </summary>
        public static OpenNode CreateEmptyNode(IParentChild parent)
        {
            return new OpenNode(parent);
        }

        /// <summary>
        /// Creates an empty node under this node.
        /// </summary>
        public OpenNode CreateEmptyNode()
        {
            return CreateEmptyNode(this);
        }
    }
}
