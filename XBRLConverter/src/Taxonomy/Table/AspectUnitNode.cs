/*
 * Defines the unit aspect node, an AspectNode whose AspectName is fixed to "unit"; its factory
 * builds a single node under the given parent, with no open-aspect lookup, filter test or subtree.
 */
namespace XBRLConverter.Taxonomy.Table
{
    public class AspectUnitNode : AspectNode
    {
        protected AspectUnitNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false, string idNode = null, string idParentNode = null, bool forDataEntry = false) :
            base(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode, idNode, idParentNode, forDataEntry)
        {
            this.AspectName = "unit";
        }

        /// <summary>
        /// The returned node has no IdNode, IdParentNode or ForDataEntry value, since the
        /// constructor's defaults apply.
        /// </summary>
        public static AspectUnitNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false)
        {
            AspectUnitNode result = new AspectUnitNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);
            return result;
        }
    }
}
