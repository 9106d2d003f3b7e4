/*
 * Defines the concept aspect node, an AspectNode whose AspectName is fixed to "concept"; unlike
 * the dimension and period variants, its factory builds a single node under the given parent, with
 * no open-aspect lookup, filter test or subtree.
 */
namespace XBRLConverter.Taxonomy.Table
{
    public class AspectConceptNode : AspectNode
    {
        protected AspectConceptNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false, string idNode = null, string idParentNode = null, bool forDataEntry = false) :
            base(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode, idNode, idParentNode, forDataEntry)
        {
            this.AspectName = "concept";
        }

        /// <summary>
        /// The returned node has no IdNode, IdParentNode or ForDataEntry value, since those
        /// parameters keep their defaults.
        /// </summary>
        public static AspectConceptNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.AspectNodeType dn, Link tableEnclosingLink, IParentChild parent, decimal order, bool createAuxNode = false)
        {
            AspectConceptNode result = new AspectConceptNode(taxonomy, dn, tableEnclosingLink, parent, order, createAuxNode);

            return result;
        }
    }
}
