/*
 * Turns a table rule node definition into a node of the header tree. The base constructor reads
 * the node's labels and attaches it to its parent, this constructor then sorts the definition's
 * items into constraint sets, and CreateNode last builds the children that subtree arcs lead to
 * under the finished node.
 */
namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// A node built from table:ruleNode. Its formula aspects become the untagged constraint set,
    /// and each table:ruleSet a set with the ruleSet's tag.
    /// </summary>
    public class SMRuleNode : ClosedNode
    {
        public bool Abstract { get; private set; }

        protected SMRuleNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.RuleNodeType rn, Link tableEnclosingLink, IParentChild parent, decimal order) :
            base(taxonomy, rn, tableEnclosingLink, parent, order)
        {
            this.Abstract = rn.@abstract;
            // With no items the node keeps no constraint sets, so its header cell gets an empty
            // constraint array.
            if (rn.Items == null) return;

            // The untagged set is made at the first untagged aspect and takes every later one,
            // wherever it stands. Items [concept, ruleSet A, period] give sets (untagged: concept,
            // period) then (A); items [ruleSet A, concept] give (A) then (untagged).
            ConstraintSet untagged = null;
            foreach (object item in rn.Items)
            {
                XML.xbrl_org_2014_table.ruleSettype ruleSet = item as XML.xbrl_org_2014_table.ruleSettype;
                if (ruleSet != null)
                {
                    ConstraintSet tagged = new ConstraintSet(ruleSet.tag);
                    // A ruleSet with no aspects still adds its tagged set, which contributes no
                    // constraints.
                    foreach (XML.xbrl_org_2008_formula.abstractaspecttype aspect in ruleSet.Items ?? new XML.xbrl_org_2008_formula.abstractaspecttype[0])
                        tagged.AddConstraint(Aspect.Aspect.Create(taxonomy, aspect));
                    this.ConstraintSets.Add(tagged);
                }
                else
                {
                    if (untagged == null)
                    {
                        untagged = new ConstraintSet(null);
                        this.ConstraintSets.Add(untagged);
                    }
                    // Any item that is not a ruleSet is cast to an aspect, so an item of another
                    // type throws InvalidCastException.
                    untagged.AddConstraint(Aspect.Aspect.Create(taxonomy, (XML.xbrl_org_2008_formula.abstractaspecttype)item));
                }
            }
        }

        /// <summary>
        /// Builds the node under parent, then its subtree.
        /// </summary>
        public static SMRuleNode CreateNode(IInformationProvider taxonomy, XML.xbrl_org_2014_table.RuleNodeType rn, Link tableEnclosingLink, IParentChild parent, decimal order)
        {
            SMRuleNode result = new SMRuleNode(taxonomy, rn, tableEnclosingLink, parent, order);
            // The children go under result, not under parent, and are made only once the
            // constructor has finished the node.
            result.CreateSubtreeNodes(taxonomy, rn, tableEnclosingLink, result);
            return result;
        }
    }
}
