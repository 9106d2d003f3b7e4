/*
 * Collects XBRL formula assertions from the linkbases of a DTS when the object is constructed. The
 * constructor raises a model-change notification, creates empty result lists and a shared
 * prefix-to-namespace map, then walks every linkbase document. Each linkbase whose namespace
 * manager has a "variable" prefix first adds its root namespace declarations to the map. Static
 * counters on Filter and VariableSetAssertion are then zeroed, and the linkbase's extended links
 * are scanned for value and existence assertion resources. Each assertion is built from its
 * resource together with the map and the DTS, and the results are exposed through settable list
 * properties.
 */
using System;
using System.Collections.Generic;
using ZALRELIN.Tapioca.Formula;
using ZALRELIN.Tapioca.Linkbase;
using System.Xml.Linq;
using ZALRELIN.Tapioca.Utilities;
using System.Reflection;

namespace ZALRELIN.Tapioca.Taxonomy
{
    public class DTSFormula
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        DTS dts;
        /// <summary>
        /// Maps each prefix to its namespace URI. A prefix keeps the first URI seen across all
        /// linkbases, and a default namespace declaration is stored under the key "xmlns".
        /// </summary>
        private Dictionary<string, string> namespaces;
        private List<ValueAssertion> valueAssertions;
        private List<ExistenceAssertion> existenceAssertions;
        private List<ConsistencyAssertion> consistencyAssertions;
        private List<AssertionSet> assertionSets;
        private List<FormulaXBRL> formulas;

        public Dictionary<string, string> Namespaces
        {
            get
            {
                return namespaces;
            }
            set
            {
                namespaces = value;
            }
        }

        public List<ValueAssertion> ValueAssertions
        {
            get
            {
                return valueAssertions;
            }
            set
            {
                valueAssertions = value;
            }
        }

        public List<ExistenceAssertion> ExistenceAssertions
        {
            get
            {
                return existenceAssertions;
            }
            set
            {
                existenceAssertions = value;
            }
        }

        public List<ConsistencyAssertion> ConsistencyAssertions
        {
            get
            {
                return consistencyAssertions;
            }
            set
            {
                consistencyAssertions = value;
            }
        }

        public List<AssertionSet> AssertionSets
        {
            get
            {
                return assertionSets;
            }
            set
            {
                assertionSets = value;
            }
        }

        public List<FormulaXBRL> Formulas
        {
            get
            {
                return formulas;
            }
            set
            {
                formulas = value;
            }
        }

        /// <summary>
        /// Does all the building synchronously, so the assertion lists are fully populated when the
        /// constructor returns.
        /// </summary>
        public DTSFormula(DTS dtsXbrl)
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Building DTSFormula..."));

            dts = dtsXbrl;
            valueAssertions = new List<ValueAssertion>();
            existenceAssertions = new List<ExistenceAssertion>();
            consistencyAssertions = new List<ConsistencyAssertion>();
            assertionSets = new List<AssertionSet>();
            formulas = new List<FormulaXBRL>();
            // The lists and the map must exist before BuildFormulaLinkbase runs, because it
            // appends to them rather than assigning them.
            namespaces = new Dictionary<string, string>();
            BuildFormulaLinkbase();
        }

        private void BuildFormulaLinkbase()
        {
            // Linkbases are handled in DTS order, and the map grows as it goes. When a linkbase's
            // assertions are constructed, the map holds only prefixes from that linkbase and
            // earlier ones.
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                // Selection is by the prefix name "variable" registered in the linkbase's
                // namespace manager, not by the namespace URI.
                if (linkbase.NamespaceManager.HasNamespace("variable"))
                {
                    // Namespaces are gathered before this linkbase's assertions are built, so
                    // prefixes declared on its root are in the map when their constructors run.
                    GetNamespaces(linkbase);
                    //reseting the variable indexes...
                    Filter.f1 = 0;
                    Filter.f2 = 0;
                    Filter.f3 = 0;
                    Filter.f4 = 0;
                    Filter.f5 = 0;
                    Filter.f6 = 0;
                    Filter.f7 = 0;
                    Filter.f8 = 0;
                    Filter.f9 = 0;
                    Filter.f10 = 0;
                    Filter.f11 = 0;
                    Filter.f12 = 0;
                    Filter.f13 = 0;
                    Filter.f14 = 0;
                    Filter.f15 = 0;
                    Filter.f16 = 0;
                    Filter.f17 = 0;
                    Filter.f18 = 0;
                    Filter.f19 = 0;
                    Filter.f20 = 0;
                    Filter.f21 = 0;
                    Filter.f22 = 0;
                    Filter.f23 = 0;
                    Filter.f24 = 0;
                    Filter.f25 = 0;
                    Filter.f26 = 0;
                    Filter.f27 = 0;
                    Filter.f28 = 0;
                    Filter.f29 = 0;
                    Filter.f30 = 0;
                    Filter.f31 = 0;
                    Filter.f32 = 0;
                    Filter.f33 = 0;
                    Filter.f34 = 0;
                    Filter.f35 = 0;
                    Filter.f36 = 0;
                    Filter.f37 = 0;
                    Filter.f38 = 0;
                    Filter.f39 = 0;
                    Filter.f40 = 0;
                    Filter.f41 = 0;
                    Filter.f42 = 0;
                    Filter.f43 = 0;
                    Filter.f44 = 0;
                    Filter.f45= 0;
                    // The VariableSetAssertion static fields are zeroed in the same step as the
                    // Filter ones, before each qualifying linkbase is built. These fields are
                    // static, so they are shared across all DTSFormula instances and would
                    // otherwise keep values left by an earlier linkbase.
                    VariableSetAssertion.f1 = 0;
                    VariableSetAssertion.f2 = 0;
                    VariableSetAssertion.f3 = 0;
                    VariableSetAssertion.f4 = 0;
                    VariableSetAssertion.f5 = 0;
                    VariableSetAssertion.f6 = 0;
                    VariableSetAssertion.f7 = 0;
                    VariableSetAssertion.f8 = 0;
                    VariableSetAssertion.f9 = 0;

                    log.Info("BuildFormulaLinkbase " + linkbase.FileName);
                    // Calls the single-linkbase overload, which walks that document's extended
                    // links.
                    BuildFormulaLinkbase(linkbase);
                }
            }
        }

        private void BuildFormulaLinkbase(LinkbaseDocument linkbase)
        {
            // An extended link holding both kinds of resource contributes to both lists. The
            // HasResource checks do not change the result, because the builders filter again; they
            // only skip links with no matching resource.
            foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
            {
                if (HasResource(extendedLink.Resources, "valueAssertion"))
                {
                    valueAssertions.AddRange(BuildValueAssertion(extendedLink));
                }
                if (HasResource(extendedLink.Resources, "existenceAssertion"))
                {
                    existenceAssertions.AddRange(BuildExistenceAssertion(extendedLink));
                }
            }
        }

        /// <summary>
        /// Does a linear, case-sensitive match on the local name, so any prefix is ignored; an
        /// empty resource list returns false.
        /// </summary>
        private bool HasResource(IndexedList<Resource> resources, String assertionName)
        {
            foreach (Resource r in resources)
            {
                if (r.LocalName.Equals(assertionName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Produces one ValueAssertion per matching resource, in resource order.
        /// </summary>
        private List<ValueAssertion> BuildValueAssertion(ExtendedLink extendedLink)
        {
            List<ValueAssertion> vAssertion = new List<ValueAssertion>();
            foreach (Resource r in extendedLink.Resources)
            {
                if (r.LocalName.Equals("valueAssertion"))
                {
                    vAssertion.Add(new ValueAssertion(r, namespaces, dts));
                }
            }
            return vAssertion;
        }

        /// <summary>
        /// Uses the same pattern as BuildValueAssertion, keyed on "existenceAssertion".
        /// </summary>
        private List<ExistenceAssertion> BuildExistenceAssertion(ExtendedLink extendedLink)
        {
            List<ExistenceAssertion> eAssertion = new List<ExistenceAssertion>();
            foreach (Resource r in extendedLink.Resources)
            {
                if (r.LocalName.Equals("existenceAssertion"))
                {
                    eAssertion.Add(new ExistenceAssertion(r, namespaces, dts));
                }
            }
            return eAssertion;
        }

        /// <summary>
        /// Uses the same pattern, keyed on "consistencyAssertion", and produces one
        /// ConsistencyAssertion per match.
        /// </summary>
        private List<ConsistencyAssertion> BuildConsistencyAssertion(ExtendedLink extendedLink)
        {
            List<ConsistencyAssertion> cAssertion = new List<ConsistencyAssertion>();
            foreach (Resource r in extendedLink.Resources)
            {
                if (r.LocalName.Equals("consistencyAssertion"))
                {
                    cAssertion.Add(new ConsistencyAssertion(r, namespaces, dts));
                }
            }
            return cAssertion;
        }

        /// <summary>
        /// Returns the AssertionSet built from the last matching resource, or null when there is
        /// none; any earlier match is built and then replaced.
        /// </summary>
        private AssertionSet BuildAssertionSet(ExtendedLink extendedLink)
        {
            AssertionSet assertionSet = null;
            foreach (Resource r in extendedLink.Resources)
            {
                if (r.LocalName.Equals("assertionSet"))
                {
                    assertionSet = new AssertionSet(r, namespaces, dts);
                }
            }
            return assertionSet;
        }

        /// <summary>
        /// Unlike the other builders, this one also passes the extended link's parent document to
        /// each FormulaXBRL.
        /// </summary>
        private List<FormulaXBRL> BuildFormula(ExtendedLink extendedLink)
        {
            List<FormulaXBRL> _formulas = new List<FormulaXBRL>();
            foreach (Resource r in extendedLink.Resources)
            {
                if (r.LocalName.Equals("formula"))
                {
                    _formulas.Add(new FormulaXBRL(r, extendedLink.ParentDocument, namespaces, dts));
                }
            }
            return _formulas;
        }

        /// <summary>
        /// Reads only the root element's attributes, so declarations on nested elements are not
        /// collected. For example, xmlns:va="u" adds key "va", xmlns="d" adds key "xmlns", and a
        /// prefix already in the map keeps its earlier value.
        /// </summary>
        private void GetNamespaces(LinkbaseDocument linkbase)
        {
            foreach (XAttribute nsA in linkbase.ThisXDocument.Root.Attributes())
            {
                if (nsA.IsNamespaceDeclaration && !namespaces.ContainsKey(nsA.Name.LocalName))
                {
                    namespaces.Add(nsA.Name.LocalName, nsA.Value);
                }
            }
        }
    }
}
