/*
 * Defines the entity identifier aspect node, an AspectNode whose AspectName is fixed to
 * "entityIdentifier"; its factory builds a single node under the given parent, with no open-aspect
 * lookup, filter test or subtree.
 */
namespace XBRLConverter.Taxonomy.Table
{
    public class AspectEntityIdentifierNode : AspectNode
    {
        protected AspectEntityIdentifierNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false, string idNode = null, string idParentNode = null, bool forDataEntry = false) :
            base(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode, idNode, idParentNode, forDataEntry)
        {
            this.AspectName = "entityIdentifier";
        }

        /// <summary>
        /// The returned node has no IdNode, IdParentNode or ForDataEntry value, since the
        /// constructor's defaults are used.
        /// </summary>
        public static AspectEntityIdentifierNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false)
        {
            AspectEntityIdentifierNode result = new AspectEntityIdentifierNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);

            return result;
        }
    }
}
