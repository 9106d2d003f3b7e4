using System;
using System.Collections.Generic;
using System.Linq;
using ZALRELIN.Tapioca.Linkbase;
using ZALRELIN.Tapioca.Taxonomy;
using ZALRELIN.Tapioca.Utilities;
using ZALRELIN.Tapioca;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Collections;
using log4net.Config;
using log4net;
using System.Web;

namespace ZALRELIN.Tapioca.Validate
{
    public class ValidateLinkbases
    {
        private static readonly ILog log;
        private DTS dts;
        private static HashSet<ArcRole> defaultRoles;
        /// <summary>
        /// The constructor runs every check in sequence. Each check only ever sets
        /// dts.ValidatedLinkbases to false, so the result is the conjunction of all the checks.
        /// Errors are logged rather than thrown, so validation continues after a failure.
        /// </summary>
        public ValidateLinkbases(DTS dts)
        {
            this.dts = dts;
            log.Info("Validating linkbases, count: " + dts.LinkbaseDocuments.Count);
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases, count: " + dts.LinkbaseDocuments.Count));
            ValidateCycleInLinkbase();
            ValidateRoleTypeAndArcRoleType();
            ValidateUsedOnInRoleType();
            ValidateUsedOnInArcRoleType();
            ValidateRoleRefAndArcRoleRef();
            ValidateArcRoleInArcs();
            ValidateBalanceInSummation();

            //Calcultion linkbases
            ValidateCalculationLinkbase();

            //Label, reference, and footnote linkbases
            ValidateOverrideLabelAndReferenceLinkbases();

            ValidatePreferredLabelAttribute();

            ValidateArcsDuplication();

            //DefinitionLinkbase
            ValidateArcsInDefinitionArcRoles();
            ValidateRoleLinkbaseRef();
            ValidateHrefResolution();
        }
        private void ValidateLinkbaseInstance()
        {
            ValidationEventHandler eventHandler = new ValidationEventHandler(ValidationHandler);
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                try
                {
                    XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
                    foreach (TaxonomySchema schema in dts.TaxonomySchemas)
                    {
                        xmlSchemaSet.Add(schema.XmlSchema);
                    }
                    RemoveSchemaDuplicate(xmlSchemaSet);

                    log.Info("Validating linkbase: " + linkbase.FileName + " targetNamespace:" + linkbase.TargetNamespace);
                    linkbase.ThisXDocument.Validate(xmlSchemaSet, eventHandler, false);
                }
                catch (Exception e)
                {
                    log.Error("Validation error on ValidateLinkbaseInstance, linkbase: " + linkbase.FileName, e);
                    dts.ValidatedLinkbases = false;
                }
            }
        }
        private void ValidationHandler(Object sender, ValidationEventArgs e)
        {
            log.Error("Validation error on LinkbaseInstance, LineNumber:" + e.Exception.LineNumber + ":" + e.Exception.LinePosition, new XbrlException(e.Message));
            dts.ValidatedLinkbases = false;
        }
        /// <summary>
        /// The schemas are copied into an ArrayList because XmlSchemaSet.Schemas() cannot be
        /// modified while it is being enumerated. The first schema for each target namespace is
        /// kept. For example, with A(ns1), B(ns1) and C(ns2), B is removed and A and C remain.
        /// </summary>
        private static void RemoveSchemaDuplicate(XmlSchemaSet xmlSchemaSet)
        {
            ArrayList arrayList = new ArrayList(xmlSchemaSet.Schemas());

            for (int i = 0; i < arrayList.Count; i++)
            {
                for (int j = i + 1; j < arrayList.Count; j++)
                {
                    if (((XmlSchema)arrayList[i]).TargetNamespace == ((XmlSchema)arrayList[j]).TargetNamespace)
                    {
                        xmlSchemaSet.Remove((XmlSchema)arrayList[j]);
                    }
                }
            }
        }

        #region VALIDATE CYCLE IN LINKBASE

        /// <summary>
        /// Cycle rules depend on the network's link element and arc role. A custom arc role follows
        /// the cyclesAllowed value of its arcroleType declaration, and a standard role in a
        /// definition or presentation network may not contain a directed cycle.
        /// </summary>
        public void ValidateCycleInLinkbase()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating Cycle arcs network..."));
            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                if (networkGraph.TupleNG.Item1.Equals("definitionLink"))
                {
                    // Custom arc roles
                    if (IsCustomArcRole(networkGraph.TupleNG.Item4))
                    {
                        // The lookup is not null here, because IsCustomArcRole just matched the
                        // same absolute URI against dts.ArcRoleTypes.
                        ArcRoleType arcRoleType = GetArcRoleType(networkGraph.TupleNG.Item4);
                        // "none" rejects any cycle and "undirected" rejects only directed ones.
                        // Any other cyclesAllowed value passes without a cycle test.
                        if (arcRoleType.CyclesAllowed.Equals("none") && networkGraph.HasCycle())
                        {
                            log.Error("Validation error on linkbase", new XbrlException("A definition network of " + networkGraph.TupleNG.Item4 + " arc roles that contain a cycle"));
                            dts.ValidatedLinkbases = false;
                        }
                        else
                            if (arcRoleType.CyclesAllowed.Equals("undirected") && networkGraph.HasDirectedCycle())
                            {
                                log.Error("Validation error on linkbase", new XbrlException("A definition network of " + networkGraph.TupleNG.Item4 + " arc roles that contain a directed cycle"));
                                dts.ValidatedLinkbases = false;
                            }
                    }
                    else
                    {
                        // base arc roles
                        if (networkGraph.HasDirectedCycle())
                        {
                            log.Error("Validation error on linkbase", new XbrlException("A definition network of role: " + networkGraph.TupleNG.Item2 + " and arcrole: " + networkGraph.TupleNG.Item4 + " arc roles that contain a directed cycle"));
                            dts.ValidatedLinkbases = false;
                        }
                    }
                }
                else
                    if (networkGraph.TupleNG.Item1.Equals("presentationLink"))
                    {
                        if (IsCustomArcRole(networkGraph.TupleNG.Item4))
                        {
                            ArcRoleType arcRoleType = GetArcRoleType(networkGraph.TupleNG.Item4);
                            if (arcRoleType.CyclesAllowed.Equals("none") && networkGraph.HasCycle())
                            {
                                log.Error("Validation error on linkbase", new XbrlException("A presentation network of " + networkGraph.TupleNG.Item4 + " arc roles that contain a cycle"));
                                dts.ValidatedLinkbases = false;
                            }
                            else
                                if (arcRoleType.CyclesAllowed.Equals("undirected") && networkGraph.HasDirectedCycle())
                                {
                                    log.Error("Validation error on linkbase", new XbrlException("A presentation network of role: " + networkGraph.TupleNG.Item2 + " and arcrole: " + networkGraph.TupleNG.Item4 + " arc roles that contain a directed cycle"));
                                    dts.ValidatedLinkbases = false;
                                }
                        }
                        else
                        {
                            if (networkGraph.HasDirectedCycle())
                            {
                                log.Error("Validation error on linkbase", new XbrlException("A presentation network of role: " + networkGraph.TupleNG.Item2 + " and arcrole: " + networkGraph.TupleNG.Item4 + " arc roles that contain a directed cycle"));
                                dts.ValidatedLinkbases = false;
                            }
                        }

                    }

            }
        }

        #endregion
        #region VALIDATE ROLETYPE AND ARCROLE TYPE
        // Entities MAY declare new roles and arcroles using the linkbase element roleType and arcroleType standard XLink elements. 
        // Schema elements that declare new roles and arcroles MUST be global element definitions. 
        // A single schema document element MUST declare a new role or arcrole at most once.
        // Given different schema documents, entities MAY declare the same roles or arcroles.
        private ArcRoleType GetArcRoleType(string arcRole)
        {
            foreach (ArcRoleType arcRoleType in dts.ArcRoleTypes)
            {
                if (arcRoleType.ArcRoleUri.AbsoluteUri.Equals(arcRole))
                {
                    return arcRoleType;
                }
            }
            return null;
        }

        private void ValidateRoleTypeAndArcRoleType()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: RoleTypeAndArcRoleType"));
            ValidateRoleType();
            ValidateArcRoleType();
        }

        /// <summary>
        /// Role URIs are compared pairwise across the whole DTS. Two declarations with the same URI
        /// in the same schema are an error. The same URI in different schemas is allowed only if
        /// the declarations are equivalent.
        /// </summary>
        private void ValidateRoleType()
        {
            foreach (RoleType roleType in dts.RoleTypes)
            {
                string roleUri = roleType.RoleUri.ToString();
                foreach (RoleType roleTypeToCompare in dts.RoleTypes)
                {
                    if (roleType != roleTypeToCompare)
                    {
                        if (roleType.UsedOnReferences.Count == 1 && roleType.UsedOnReferences[0].LocalName.Equals("linkbaseRef") && roleTypeToCompare.UsedOnReferences.Count == 1 && roleTypeToCompare.UsedOnReferences[0].LocalName.Equals("linkbaseRef"))
                        {
                            continue;
                        }
                        else
                        {
                            if (roleType.Schema == roleTypeToCompare.Schema && roleTypeToCompare.RoleUri.ToString().Equals(roleUri))
                            {
                                log.Error("Validation error: DTS contains two role references to the same URI: " + roleUri);
                                dts.ValidatedLinkbases = false;
                                return;
                            }
                            else
                            {
                                if (roleType.Schema != roleTypeToCompare.Schema && !IsEquivalentRoleType(roleType, roleTypeToCompare) && roleTypeToCompare.RoleUri.ToString().Equals(roleUri))
                                {
                                    log.Error("Validation error: DTS contains two role references to the same URI: " + roleUri);
                                    dts.ValidatedLinkbases = false;
                                }
                            }
                        }
                    }
                }
            }

            foreach (RoleType roleType in dts.RoleTypes)
            {
                for (int i = 0; i < roleType.UsedOnReferences.Count; i++)
                {
                    for (int j = 0; j < roleType.UsedOnReferences.Count; j++)
                    {
                        if (i != j && roleType.UsedOnReferences[i].LocalName.Equals(roleType.UsedOnReferences[j].LocalName) && roleType.UsedOnReferences[i].Namespace.Equals(roleType.UsedOnReferences[j].Namespace))
                        {
                            log.Error("Validation error: Within a roleType element there MUST NOT be s-equal usedOn elements. UsedOn: " + roleType.UsedOnReferences[i]);
                            dts.ValidatedLinkbases = false;
                        }
                    }
                }
            }
        }

        private void ValidateArcRoleType()
        {
            foreach (ArcRoleType arcRoleType in dts.ArcRoleTypes)
            {
                string arcroleURI = arcRoleType.ArcRoleUri.AbsoluteUri;
                foreach (ArcRoleType arcRoleTypeToCompare in dts.ArcRoleTypes)
                {

                    // Every ordered pair is visited, so a single conflicting pair is logged once
                    // from each side.
                    if (arcRoleType != arcRoleTypeToCompare)
                    {
                        // Declaring the same arc role twice in one schema is an error even when
                        // the two declarations are identical.
                        if (arcRoleType.Schema == arcRoleTypeToCompare.Schema && arcRoleTypeToCompare.ArcRoleUri.AbsoluteUri.Equals(arcroleURI))
                        {
                            log.Error("Validation error: The same taxonomy schema document declares a new arc role twice. arcroleURI: " + arcroleURI);
                            dts.ValidatedLinkbases = false;
                        }
                        else
                        {
                            // Across different schemas, a repeated arc role URI is accepted only
                            // when URI, cyclesAllowed, id and usedOn all agree.
                            if (arcRoleType.Schema != arcRoleTypeToCompare.Schema && !IsEquivalentArcRoleType(arcRoleType, arcRoleTypeToCompare) && arcRoleTypeToCompare.ArcRoleUri.AbsoluteUri.Equals(arcroleURI))
                            {
                                log.Error("Validation error: Different taxonomy schema document declare a new arc role twice and the declarations are not equivalent. arcroleURI: " + arcroleURI);
                                dts.ValidatedLinkbases = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two role types are equivalent when they have the same role URI, the same id and the same
        /// set of usedOn names.
        /// </summary>
        private bool IsEquivalentRoleType(RoleType roleType, RoleType roleTypeToCompare)
        {
            if (roleType.RoleUri.Equals(roleTypeToCompare.RoleUri) && roleType.Id.Equals(roleTypeToCompare.Id) && IsEquivalentUsedOn(roleType, roleTypeToCompare))
            {
                return true;
            }
            return false;
        }

        private bool IsEquivalentArcRoleType(ArcRoleType arcRoleType, ArcRoleType arcRoleTypeToCompare)
        {
            if (arcRoleType.ArcRoleUri.AbsoluteUri.Equals(arcRoleTypeToCompare.ArcRoleUri.AbsoluteUri) && arcRoleType.CyclesAllowed.Equals(arcRoleTypeToCompare.CyclesAllowed) && arcRoleType.Id.Equals(arcRoleTypeToCompare.Id) && IsEquivalentUsedOn(arcRoleType, arcRoleTypeToCompare))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// usedOn lists are compared as sets of expanded names, so order does not matter. For
        /// example, {presentationLink, calculationLink} equals {calculationLink, presentationLink},
        /// while lists of different lengths are never equivalent.
        /// </summary>
        private bool IsEquivalentUsedOn(RoleType roleType, RoleType roleTypeToCompare)
        {
            if (roleType.UsedOnReferences.Count != roleTypeToCompare.UsedOnReferences.Count)
            {
                return false;
            }
            foreach (XName usedOnElement in roleType.UsedOnReferences)
            {
                if (!roleTypeToCompare.UsedOnReferences.Contains(usedOnElement))
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsEquivalentUsedOn(ArcRoleType arcRoleType, ArcRoleType arcRoleTypeToCompare)
        {
            if (arcRoleType.UsedOnReferences.Count != arcRoleTypeToCompare.UsedOnReferences.Count)
            {
                return false;
            }
            foreach (XName usedOnElement in arcRoleType.UsedOnReferences)
            {
                if (!arcRoleTypeToCompare.UsedOnReferences.Contains(usedOnElement))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #region VALIDATE USEDON IN ROLETYPE
        // usedON - two elements: child element - standard extended link element, or schema:appinfo element
        private void ValidateUsedOnInRoleType()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: UsedOnInRoleType"));
            // ckeck for resources
            foreach (LinkbaseDocument linkbaseDocument in dts.LinkbaseDocuments)
            {
                foreach (ExtendedLink extendedLink in linkbaseDocument.ExtendedLinks)
                {
                    foreach (RoleType roleType in dts.RoleTypes)
                    {
                        // Extended link elements outside the standard set are not held to the
                        // usedOn rule here.
                        if (IsStandardExtendedLink(extendedLink.LocalName) && extendedLink.ExtendedLinkRole.Equals(roleType.RoleUri.AbsoluteUri) && !roleType.UsedOnReferences.Contains(XName.Get(extendedLink.LocalName, extendedLink.NamespaceUri)))
                        {
                            log.Error("A new role intended for used on a specific extended Link element, however it is used on a other extended Link element(" + extendedLink.LocalName + ").");
                            dts.ValidatedLinkbases = false;
                        }
                        foreach (Resource resource in extendedLink.Resources)
                        {
                            // Only label and reference resources are checked against usedOn; other
                            // resources such as footnotes are not.
                            if (resource.LocalName.Equals("label") || resource.LocalName.Equals("reference"))
                            {
                                if (resource.Role.Equals(roleType.RoleUri.AbsoluteUri) && !roleType.UsedOnReferences.Contains(XName.Get(resource.LocalName, resource.NamespaceUri)))
                                {
                                    log.Error("A new role intended for used on a specific resource, however it is used on a other resource element(" + resource.LocalName + ").");
                                    dts.ValidatedLinkbases = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region VALIDATE USEDON IN ARCROLETYPE

        /// <summary>
        /// An arc whose role matches a declared arcroleType, as decided by Arc.Equals, must be one
        /// of the element kinds listed in that declaration's usedOn.
        /// </summary>
        private void ValidateUsedOnInArcRoleType()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: UsedOnInArcRoleType"));
            // ckeck for arcs
            foreach (LinkbaseDocument linkbaseDocument in dts.LinkbaseDocuments)
            {
                foreach (ExtendedLink extendedLink in linkbaseDocument.ExtendedLinks)
                {
                    foreach (Arc arc in extendedLink.Arcs)
                    {
                        foreach (ArcRoleType arcRoleType in dts.ArcRoleTypes)
                        {
                            if (IsStandardArc(arc.LocalName) && arc.Equals(arcRoleType) && !arcRoleType.UsedOnReferences.Contains(XName.Get(arc.LocalName, arc.NamespaceUri)))
                            {
                                log.Error("A new arcRole intended for used on a specific arc element, however it is used on a other arc(" + arc.LocalName + ").");
                                dts.ValidatedLinkbases = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region VALIDATE ROLEREF AND ARCROLEREF
        /// <summary>
        /// roleUri attribute - identifies the type to which the reference applies. It MUST resolve to a
        /// roleType element declared in either the entry-point schema or a schema linked from inside the DTS.
        /// An XBRL processor MUST reject a containing instance or linkbase document with a
        /// schema validity error if the roleUri attribute value of any roleRef element
        /// does not resolve to a declared roleType element.
        /// </summary>
        private void ValidateRoleRefAndArcRoleRef()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: RoleRefAndArcRoleRef"));
            // Duplicate roleRefs are detected only within a single linkbase document. The same
            // role URI may be referenced once in each of several linkbases.
            foreach (RoleRef roleRef in dts.RoleRefs)
            {
                if (roleRef.ParentDocument is LinkbaseDocument)
                {
                    string roleUri = roleRef.roleUri;
                    foreach (RoleRef roleRefToCompare in dts.RoleRefs)
                    {
                        if (roleRef != roleRefToCompare && roleRef.ParentDocument == roleRefToCompare.ParentDocument && roleRefToCompare.roleUri.Equals(roleUri))
                        {
                            log.Error("Linkbase: " + roleRef.ParentDocument.FileName + " contains two role references to the same URI: " + roleUri);
                            dts.ValidatedLinkbases = false;
                        }
                    }
                }
            }
            foreach (ArcRoleRef arcRoleRef in dts.ArcRoleRefs)
            {
                if (arcRoleRef.parentDocument is LinkbaseDocument)
                {
                    string arcroleUri = arcRoleRef.arcroleURI;
                    foreach (ArcRoleRef arcRoleRefToCompare in dts.ArcRoleRefs)
                    {
                        if (arcRoleRef != arcRoleRefToCompare && arcRoleRef.parentDocument == arcRoleRefToCompare.parentDocument && arcRoleRefToCompare.arcroleURI.Equals(arcroleUri))
                        {
                            log.Error("Linkbase: " + arcRoleRef.parentDocument.FileName + " contains two arcRole references to the same URI: " + arcroleUri);
                            dts.ValidatedLinkbases = false;
                        }
                    }
                }
            }

            // then all of the arc roles in arcs are declared
            foreach (ArcRoleRef arcRoleRef in dts.ArcRoleRefs)
            {
                bool declared = false;
                foreach (ArcRoleType arcRoleType in dts.ArcRoleTypes)
                {
                    if (arcRoleRef.arcroleURI.Equals(arcRoleType.ArcRoleUri.AbsoluteUri))
                    {
                        declared = true;
                        break;
                    }
                }
                if (!declared)
                {
                    log.Error("Linkbase: " + arcRoleRef.parentDocument.FileName + ". An arc element uses an arc role in arcroleRef element which is not declared. ArcRole: " + arcRoleRef.arcroleURI);
                    dts.ValidatedLinkbases = false;
                }
            }

        }
        #endregion
        #region VALIDATE ARCROLE IN ARCS
        /// <summary>
        /// Identifies the resource type for this arc. The only allowed values are "resource" and "none".
        ///Note that this attribute only specifies the intended type for processing the element(s) at the far end of an arc traversal and is unrelated to the value of the XLink 1.0 type attribute on that element.
        ///The "resource" type for this attribute means the element(s) at the far end of an arc traversal MUST be treated as resources for the purposes of further XBRL processing (such as footnotes).
        ///The "none" type for this attribute means the element(s) at the far end of an arc traversal play no role in XBRL processing at this XLink traversal, and specifically both requires and permits an href attribute for the locator. Some "none"-type elements participate in other elements as specified byhigher-level XBRL specifications, while "none"-type elements can also be ignored entirely.
        ///link:usedOn [minOccurs=1] [maxOccurs="unbounded"] The type of element on which the arcrole is used. The argument MUST be an XML qname.
        /// The recognized values for “arcrole” in XBRL 2.1 (other than org.xbrl.arcrole:fact [sic]) are drawn from the set of recognized values for the three link element’s arc element child elements: definitionArc, presentationArc, and calculationArc.
        /// Formulas and summation relationships in XBRL 2.1
        /// Dimensions and relationship sets used together in XBRL
        /// 
        /// The recognized arcrole values in XBRL 2.1 are:
        /// - definitionArc – definitionLink is permitted as a usedOn argument in the arcroleRef element describing the arcrole.
        /// - arc-calculation – calculationLink is permitted as a usedOn argument in the arcroleRef element describing the arcrole.
        /// - wildcard value (“...”) – definitionLink, presentationLink, calculationLink, label, reference and footnote are the permitted usedOn arguments in an arcroleRef element of the specified XLink arcrole.
        /// </summary>
        private void ValidateArcRoleInArcs()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: ArcRoleInArcs"));
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
                {
                    foreach (Arc arc in extendedLink.Arcs)
                    {
                        //If the arc is using a custom arc role it must be declared in the linkbase
                        if (!IsDefaultArcRole(arc.RoleType))
                        {
                            bool referenced = false;
                            foreach (ArcRoleRef arcRoleRef in dts.ArcRoleRefs)
                            {
                                if (linkbase.ThisXDocument == arcRoleRef.parentDocument.ThisXDocument && arc.Equals(arcRoleRef))
                                {
                                    referenced = true;
                                    break;
                                }
                            }
                            if (!referenced)
                            {
                                log.Error(String.Format("Validation error: An arcrole in arc element which is not referenced in arcroleref. Linkbase: {0}  ArcRole: {1}", linkbase.FileName, arc.ArcRole));
                                dts.ValidatedLinkbases = false;
                            }
                        }
                    }
                }
            }
        }

        static ValidateLinkbases()
        {
            // The static constructor runs before any instance is created, so log is ready before
            // the instance constructor first writes to it.
            log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            // These are the standard arc roles that need no arcroleRef in a linkbase. Any arc role
            // outside this set must be referenced, as ValidateArcRoleInArcs checks.
            defaultRoles = new HashSet<ArcRole>();
            defaultRoles.Add(ArcRole.arcRoleEssenceAlias);
            defaultRoles.Add(ArcRole.arcRoleGeneralSpecial);
            defaultRoles.Add(ArcRole.arcRoleSimilarTuples);
            defaultRoles.Add(ArcRole.arcRoleRequiresElement);
            defaultRoles.Add(ArcRole.arcRoleParentChild);
            defaultRoles.Add(ArcRole.arcRoleChildParent);
            defaultRoles.Add(ArcRole.arcRoleSummationItem);
            defaultRoles.Add(ArcRole.arcRoleConceptLabel);
            defaultRoles.Add(ArcRole.arcRoleConceptReference);
        }

        /// <summary>
        /// The membership test uses the ArcRole enum value, so an arc role that parsed to
        /// ArcRole.other never counts as default.
        /// </summary>
        private bool IsDefaultArcRole(ArcRole arcRole)
        {
            return defaultRoles.Contains(arcRole);
        }
        /// <summary>
        /// Returns true only when the URI string equals the absolute URI of a declared arcroleType.
        /// An empty DTS declaration list always yields false.
        /// </summary>
        private bool IsCustomArcRole(string arcRole)
        {     
            foreach (ArcRoleType arcRoleType in dts.ArcRoleTypes)
            {
                if (arcRole.Equals(arcRoleType.ArcRoleUri.AbsoluteUri))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Known arc roles are matched on the enum value of each declaration. For ArcRole.other,
        /// the arc's absolute URI string is compared instead.
        /// </summary>
        private bool IsCustomArcRole(Arc arc)
        {
            ArcRole arcRole = arc.RoleType;
            if (arcRole != ArcRole.other)
            {
                return dts.ArcRoleTypes.Any(role => role.RoleType == arcRole);
            }
            else
            {
                string arcRoleStr = arc.ArcRole.AbsoluteUri;
                return IsCustomArcRole(arcRoleStr);
            }
        }
        private bool IsStandardArc(string name)
        {
            string arcNames = "presentationArccalculationArcdefinitionArclabelArcreferenceArc";
            if (arcNames.Contains(name))
            {
                return true;
            }
            return false;
        }
        private bool IsStandardExtendedLink(string name)
        {
            string arcNames = "presentationLinkcalculationLinkdefinitionLinklabelLinkreferenceLink";
            if (arcNames.Contains(name))
            {
                return true;
            }
            return false;
        }
        #endregion
        #region VALIDATE BALANCE IN SUMMATION
        // if the balance type of the concepts is the same and the summation arc weight is 1, the arcrole summation-item SHOULD be used
        // if the balance type of the concepts is the same and the summation arc weight is -1, the parent-child arcrole SHOULD be used.
        // if the balance type of the concepts is different and the summation arc weight is 1, the parent-child arcrole SHOULD be used.
        // if the balance type of the concepts is different and the summation arc weight is -1, the summation-item arcrole SHOULD be used.
        private void ValidateBalanceInSummation()
        {
            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                // Only calculation networks are checked. The progress event is raised once per
                // network.
                if (networkGraph.TupleNG.Item1.Equals("calculationLink"))
                {
                    Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating BalanceInSummation. Network:" + networkGraph.TupleNG.Item2));
                    foreach (Arc arc in networkGraph.NetworkRelationships)
                    {
                        Concept conceptSummation = LocateConcept(arc.FromLocator);
                        Concept conceptItem = LocateConcept(arc.ToLocator);
                        if ((conceptSummation.BalanceType == Concept.EnumBalanceType.Credit && conceptItem.BalanceType == Concept.EnumBalanceType.Credit)
                            || (conceptSummation.BalanceType == Concept.EnumBalanceType.Debit && conceptItem.BalanceType == Concept.EnumBalanceType.Debit))
                        {
                            if (arc.Weight <= 0)
                            {
                                log.Error("Detected violations of the constraints among the balance attribute and calculation summation item arcs, value of weight attribute should be positive");
                                dts.ValidatedLinkbases = false;
                            }
                        }
                        if ((conceptSummation.BalanceType == Concept.EnumBalanceType.Credit && conceptItem.BalanceType == Concept.EnumBalanceType.Debit)
                            || (conceptSummation.BalanceType == Concept.EnumBalanceType.Debit && conceptItem.BalanceType == Concept.EnumBalanceType.Credit))
                        {
                            if (arc.Weight >= 0)
                            {
                                log.Error("Detected violations of the constraints among the balance attribute and calculation summation item arcs, value of weight attribute should be negative");
                                dts.ValidatedLinkbases = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All taxonomy schemas are searched in DTS order, and the first concept found is returned.
        /// The result is null when no schema resolves the locator.
        /// </summary>
        private Concept LocateConcept(Locator elementLocator)
        {
            foreach (TaxonomySchema schema in dts.TaxonomySchemas)
            {
                Concept concept = schema.LocateConcept(elementLocator);
                if (concept != null)
                {
                    return concept;
                }
            }
            return null;
        }
        #endregion

        #region CALCULATION LINKBASE MUST-RULES
        /// <summary>
        /// Calculation rules: both ends of a calculation arc must be numeric, and the arc role must
        /// be summation-item, aggregator-contributor or a declared custom role.
        /// </summary>
        private void ValidateCalculationLinkbase()
        {
            ValidateNumericType();
            ValidateArcRoleInCalculationLinkbase();
        }

        private void ValidateNumericType()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating calculation Linkbases: NumericType..."));
            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                if (networkGraph.TupleNG.Item1.Equals("calculationLink"))
                {
                    foreach (Arc arc in networkGraph.NetworkRelationships)
                    {
                        // Locator ids are URL-decoded before lookup, so a percent-encoded fragment
                        // in the href matches the concept's plain id.
                        Concept conceptSummation = dts.GetConceptByID(HttpUtility.UrlDecode(arc.FromLocator.HrefResourceId));
                        if (!Normalization.IsNumeric(conceptSummation.SchemaElement.ElementSchemaType))
                        {
                            log.Error("Validation error: Summation side of arc not numeric. Summation: " + conceptSummation.Name);
                            dts.ValidatedLinkbases = false;
                        }
                        Concept conceptItem = dts.GetConceptByID(HttpUtility.UrlDecode(arc.ToLocator.HrefResourceId));
                        // A non-numeric item is accepted when the arc carries a custom arc role.
                        // The summation side must be numeric regardless.
                        if (!Normalization.IsNumeric(conceptItem.SchemaElement.ElementSchemaType) && !IsCustomArcRole(arc))
                        {
                            log.Error("Validation error: Item side of arc not numeric. Item: " + conceptItem.Name);
                            dts.ValidatedLinkbases = false;
                        }
                    }
                }
            }
        }

        private void ValidateArcRoleInCalculationLinkbase()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating calculation Linkbases: ArcRoleInCalculationLinkbase..."));
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
                {
                    if (extendedLink.LocalName.Equals("calculationLink"))
                    {
                        foreach (Arc arc in extendedLink.Arcs)
                        {
                            // Any other standard arc role, such as parent-child, is rejected
                            // inside a calculationLink.
                            if (arc.RoleType != ArcRole.arcRoleSummationItem && arc.RoleType != ArcRole.arcRoleAggregatorContributor && !IsCustomArcRole(arc))
                            {
                                log.Error(String.Format("Validation error on linkbase: The calculation linkbase uses invalid arcrole. arc.ArcRole: {0}", arc.ArcRole));
                                dts.ValidatedLinkbases = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region OVERRIDE IN LABEL AND REFERENCE LINKBASE
        // In XLink, a traversal has two steps. The first step goes from one resource or locator to the arc to determine if an arc connects from the given resource or locator. The second step goes from the arc to the resource or locator that the arc connects to.
        // The extended link element contains a collection of locators, arcs, and resources
        private void ValidateOverrideLabelAndReferenceLinkbases()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: OverrideLabelAndReferenceLinkbases"));
            foreach (Tuple<String, String, String, String> baseSetKey in dts.BaseSetsArcs.Keys)
            {
                if (baseSetKey.Item1.Equals("labelLink") || baseSetKey.Item1.Equals("referenceLink"))
                {
                    HashSet<Arc> baseSetArcs = dts.BaseSetsArcs[baseSetKey];
                    // The loop walks a snapshot of the base set, so arcs can be removed from the
                    // live HashSet during the nested iteration without invalidating the
                    // enumerator. Removals are visible through baseSetArcs, which is the same set
                    // instance as dts.BaseSetsArcs[baseSetKey].
                    List<Arc> baseSetArcsCopy = new List<Arc>(baseSetArcs);
                    // Performance concerns
                    if (baseSetArcs.Count > 5000)
                    {
                        continue;
                    }
                    //now look for prhibited or overriden
                    foreach (Arc arc in baseSetArcsCopy)
                    {
                        foreach (Arc arcSecond in baseSetArcsCopy)
                        {
                            // Only arcs whose parent extended links carry the same language are
                            // compared. An arc is never tested against itself.
                            if (arc != arcSecond && arc.ExtendedLinkParent.Lang.Equals(arcSecond.ExtendedLinkParent.Lang))
                            {
                                ValidateArcRelationship(arc);
                                // A prohibition removes both the prohibited arc and the
                                // prohibiting arc from the base set. The Contains checks keep a
                                // later pair from trying to remove an arc that an earlier pair
                                // already removed.
                                if (arc.IsProhibitedByArc(arcSecond))
                                {
                                    if (baseSetArcs.Contains(arc))
                                    {
                                        log.Debug(string.Format("Removing prohibited arc: {0}-{1} to {2}-{3}", arc.LocalName, arc.FromId, arc.ToId, arc.ArcRole));
                                        dts.BaseSetsArcs[baseSetKey].Remove(arc);
                                    }
                                    if (baseSetArcs.Contains(arcSecond))
                                    {
                                        log.Debug(string.Format("Removing prohibiting arc: {0}-{1} to {2}-{3}", arcSecond.LocalName, arcSecond.FromId, arcSecond.ToId, arcSecond.ArcRole));
                                        dts.BaseSetsArcs[baseSetKey].Remove(arcSecond);
                                    }
                                }
                                // An overridden arc is dropped, while the arc that overrides it
                                // stays in the base set.
                                if (arc.IsOverriddenByArc(arcSecond) && baseSetArcs.Contains(arc))
                                {
                                    log.Debug(string.Format("Removing overridden arc: {0}-{1} to {2}-{3}", arc.LocalName, arc.FromId, arc.ToId, arc.ArcRole));
                                    dts.BaseSetsArcs[baseSetKey].Remove(arc);
                                }

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A label or reference arc that is not prohibited must end at a local resource, so a
        /// locator at its to end is an error. A prohibited arc may use a locator, but that locator
        /// must not resolve to a concept.
        /// </summary>
        private void ValidateArcRelationship(Arc arc)
        {
            if (!arc.UseAttribute.Equals("prohibited"))
            {
                if (arc.ToLocator != null)
                {
                    log.Error("Validation error: The label elements that participate in a relationship described by a labelArc element MUST be local resources.");
                    dts.ValidatedLinkbases = false;
                }
            }
            if (arc.UseAttribute.Equals("prohibited"))
            {
                if (arc.ToLocator != null && dts.GetConceptByID(arc.ToLocator.HrefResourceId) != null)
                {
                    log.Error("Validation error: When the use attribute on the labelArc is “prohibited”, in which case the label elements MAY be local resources and/or remote resources, not an item in a schema.");
                    dts.ValidatedLinkbases = false;
                }
            }
        }
        #endregion 
        #region ARCS DUPLICATION
        // arcs in an extended link cannot connect the same from and to locators
        // Arc-type elements connecting the same 'from' and 'to' labels MUST appear in same extended-type link element (Presentation/Calculation).
        private void ValidateArcsDuplication()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: ArcsDuplication"));
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
                {
                    for (int i = 0; i < extendedLink.Arcs.Count; i++)
                    {
                        for (int j = 0; j < extendedLink.Arcs.Count; j++)
                        {
                            if (i != j && extendedLink.Arcs[i].FromId.Equals(extendedLink.Arcs[j].FromId) && extendedLink.Arcs[i].ToId.Equals(extendedLink.Arcs[j].ToId))
                            {
                                log.Error("Validation error: Arc-type elements connecting the same 'from' and 'to' labels MUST appear in same extended-type link element.");
                                dts.ValidatedLinkbases = false;
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region PREFERRED LABEL ATTRIBUTE
        // The value of the preferredLabel attribute MUST be equal to an xlink:role attribute value on a label resource that is the target of a concept-label arc from the presentationArc element’s child concept. If the specified value matches that of multiple label resources, any of those label resources MAY be used for presenting that concept.
        private void ValidatePreferredLabelAttribute()
        {
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
                {
                    if (extendedLink.LocalName.Equals("presentationLink"))
                    {
                        Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs(string.Format("Validating PreferredLabelAttribute. linkbase:{0}", linkbase.FileName)));
                        foreach (Arc arc in extendedLink.Arcs)
                        {
                            if (arc.RoleType == ArcRole.arcRoleParentChild)
                            {
                                // The attribute is matched by local name only, in any namespace.
                                // If more than one is present, the first one is used.
                                IEnumerable<XAttribute> preferredLabelAttribute = arc.ArcElement.Attributes().Where(a => a.Name.LocalName.Equals("preferredLabel"));
                                if (preferredLabelAttribute.Count() > 0)// optional
                                {
                                    string preferredLabel = preferredLabelAttribute.FirstOrDefault().Value;
                                    Concept childConcept = dts.GetConceptByID(arc.ToLocator.HrefResourceId);
                                    bool labelFound = false;
                                    // Labels are gathered from every label linkbase in the DTS,
                                    // not only from the current document. A match on any one role
                                    // is enough.
                                    foreach (Label label in GetLabelResources(childConcept))
                                    {
                                        if (label.Role.Equals(preferredLabel))
                                        {
                                            labelFound = true;
                                            break;
                                        }
                                    }
                                    if (!labelFound)
                                    {
                                        log.Error("Linkbase:" + linkbase.FileName + ". The value of the preferredLabel attribute (" + preferredLabel + ") MUST be equal to an xlink:role attribute value on a label resource that is " +
                                            "the target of a concept-label arc from the presentationArc element’s child concept(" + arc.ToId + ")");
                                        dts.ValidatedLinkbases = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region ARCS IN DEFINITION LINKBASE
        // Arcs in definition linkbase must use the appropriate arcrole as mandated by the specification:
        //http://www.xbrl.org/2003/arcrole/dimension-default  & http://www.xbrl.org/2003/arcrole/all.
        // Note that definitionArc final argument is ignored for the “concept-concept” arc roles, which always have to-cubes as source,hence the argument is a string, not an XML qname.
        // the “concept-concept” arc roles that may explicitly be used (“http://www.xbrl.org/2003/arcrole/dimension-default” and “http://www.xbrl.org/2003/arcrole/all” )
        // http://www.xbrl.org/2003/arcrole/essence-alias
        // http://www.xbrl.org/2003/arcrole/requires-element
        private void ValidateArcsInDefinitionArcRoles()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: ArcsInDefinitionArcRoles"));
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                // Only documents referenced with the definition linkbase role are scanned.
                // Essence-alias arcs are checked, and requires-element arcs are accepted without
                // any check.
                if (linkbase.RoleLinkbaseRef.Equals("http://www.xbrl.org/2003/role/definitionLinkbaseRef"))
                {
                    foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
                    {
                        foreach (Arc arc in extendedLink.Arcs)
                        {
                            switch (arc.RoleType)
                            {
                                case ArcRole.arcRoleEssenceAlias:
                                    {
                                        ValidateEssenceAliasedFacts(arc);
                                        break;
                                    }
                                case ArcRole.arcRoleRequiresElement:
                                    {
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }
        // If the fact tuple is in use on a calculation, then it is also permissible to have hypercube dimensions between the aliased tuple, the tuple being aliased, and their facts. 
        // This is to support the case where calculation summations between the fact tuple and its numeric facts are reported based on multiple cube dimensions.
        private void ValidateEssenceAliasedFacts(Arc essenceAliasDefinitionArc)
        {
            Concept aliasConcept = dts.GetConceptByID(essenceAliasDefinitionArc.FromLocator.HrefResourceId);
            Concept essenceConcept = dts.GetConceptByID(essenceAliasDefinitionArc.ToLocator.HrefResourceId);
            // Alias and essence must share period type and type name. Balance is compared only
            // when both concepts have one, so credit against no balance passes while credit
            // against debit is reported.
            if (!aliasConcept.PeriodTypeString.Equals(essenceConcept.PeriodTypeString) || !aliasConcept.TypeName.Equals(essenceConcept.TypeName) || (!String.IsNullOrEmpty(aliasConcept.BalanceString) && !String.IsNullOrEmpty(essenceConcept.BalanceString) && !aliasConcept.BalanceString.Equals(essenceConcept.BalanceString)))
            {
                string linkbase = essenceAliasDefinitionArc.ExtendedLinkParent.ParentDocument.FileName;
                log.Error(linkbase + ": The alias concept(" + aliasConcept.Name + ") and essence concept(" + essenceConcept.Name + ") have different values for the periodType and balance attributes.");
                dts.ValidatedLinkbases = false;
            }
        }
        #endregion
        #region DEFINITION LINKBASE
        // The URI attribute value MUST be an absolute URI (not relative).
        // The URI attribute of a xlink:roleType element MUST be unique throughout the DTS. Note that a URI's role in an arc (e.g. in defining an extended link role) does not count toward uniqueness: these are represented by an xlink role type declaration.
        private void ValidateRoleLinkbaseRef()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating linkbases: RoleLinkbaseRef"));
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                // Each standard linkbaseRef role requires every extended link in the document to
                // be the matching element. Documents with other roles are not checked.
                switch (linkbase.RoleLinkbaseRef)
                {
                    case "http://www.xbrl.org/2003/role/calculationLinkbaseRef":
                        {
                            VerifyRoleLinkbaseRef(linkbase, "calculationLink");
                            break;
                        }
                    case "http://www.xbrl.org/2003/role/definitionLinkbaseRef":
                        {
                            VerifyRoleLinkbaseRef(linkbase, "definitionLink");
                            break;
                        }
                    case "http://www.xbrl.org/2003/role/labelLinkbaseRef":
                        {
                            VerifyRoleLinkbaseRef(linkbase, "labelLink");
                            break;
                        }
                    case "http://www.xbrl.org/2003/role/presentationLinkbaseRef":
                        {
                            VerifyRoleLinkbaseRef(linkbase, "presentationLink");
                            break;
                        }
                    case "http://www.xbrl.org/2003/role/referenceLinkbaseRef":
                        {
                            VerifyRoleLinkbaseRef(linkbase, "referenceLink");
                            break;
                        }
                }
            }
        }
        // To indicate that a linkbaseRef is itself a restricted linkbase, the Xlink role= attribute MUST have one of the above standard values.
        // For a linkbaseRef role to be valid, the expanded name of the (possibly outermost) element inside the root xlink:linkbase element of the pointed-to document must match the expanded name of one of the above elements (respectively: link:calculationLink, link:definitionLink, link:labelLink, link:presentationLink, link:referenceLink).
        private void VerifyRoleLinkbaseRef(LinkbaseDocument linkbase, string elementLinkName)
        {
            // The scan stops at the first mismatching extended link, so each linkbase produces at
            // most one error here.
            foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
            {
                if (!extendedLink.LocalName.Equals(elementLinkName))
                {
                    log.Error("Validation error: The LinkbaseRef XLink role attribute value:" + linkbase.RoleLinkbaseRef + " must match the linkbase found at its target:" + elementLinkName);
                    dts.ValidatedLinkbases = false;
                    return;
                }
            }
        }
        #endregion
        #region Href resolution
        // href attribute must be present on locator and simple links (unless role=none)
        // A URI reference appearing in an href attribute in a standard Locator, SimpleLink, or Arc element (or their equivalent) MUST resolve to a schema component or an xlink resource element.
        private void ValidateHrefResolution()
        {
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                // Label and reference linkbases are skipped by this href check.
                if (!linkbase.RoleLinkbaseRef.Equals("http://www.xbrl.org/2003/role/labelLinkbaseRef") && !linkbase.RoleLinkbaseRef.Equals("http://www.xbrl.org/2003/role/referenceLinkbaseRef"))
                {
                    Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Validating HrefResolution in the linkbase:" + linkbase.FileName));
                    foreach (ExtendedLink extendedLink in linkbase.ExtendedLinks)
                    {
                        foreach (Locator locator in extendedLink.Locators)
                        {
                            // arcs might also have an href attribute (http://www.xbrl.org/PWD/2009-09-04/REC-2009-06-22+corrected-errata-2010-09-08.html#_5.1.3.).
                            // role =”none”  on an xlink:href element exempts the href element from the requirement it resolve to a schema component(or an xlink resource element)
                            if (!String.IsNullOrEmpty(locator.Href))
                            {
                                string resourceid = CompileXPointer(locator.HrefResourceId, locator.HrefDocumentUri);
                                // Only locators pointing into a .xsd document are resolved against
                                // concepts and role types. An empty id means there was no
                                // fragment, or the pointer already failed.
                                if (!resourceid.Equals(String.Empty) && locator.HrefDocumentUri.EndsWith(".xsd"))
                                {
                                    Concept concept = dts.GetConceptByID(resourceid);
                                    RoleType roleType = dts.GetRoleType(resourceid);
                                    // The href resolves if the id names either a concept or a
                                    // roleType. Only when both lookups return null is it reported.
                                    if (concept == null && roleType == null)
                                    {
                                        log.Error(linkbase.FileName + ": A URI reference appearing in an href attribute(" + locator.Href + ") must resolve to an XML Schema element");
                                        dts.ValidatedLinkbases = false;
                                    }
                                }
                            }
                            else
                            {
                                // An empty href is an error only inside the five standard extended
                                // link elements. Locators in other extended links are not checked.
                                if (IsStandardExtendedLink(extendedLink.LocalName))
                                {
                                    log.Error("Validation error: An empty href poses a problem. locator: " + locator.Label);
                                    dts.ValidatedLinkbases = false;
                                }
                            }
                        }
                        // An arc that references an resource directly
                        bool resultCompare = false;
                        // Each arc's to label must match the xlink:label of some resource or
                        // locator in the same extended link. Labels in other extended links do not
                        // count.
                        foreach (Arc arc in extendedLink.Arcs)
                        {
                            foreach (Resource resource in extendedLink.Resources)
                            {
                                if (arc.ToId.Equals(resource.Label))
                                {
                                    resultCompare = true;
                                }
                            }
                            foreach (Locator locator in extendedLink.Locators)
                            {
                                if (arc.ToId.Equals(locator.Label))
                                {
                                    resultCompare = true;
                                }
                            }
                            if (!resultCompare)
                            {
                                log.Error("Validation error: A URI reference appearing in an href attribute must resolve to an xlink resource-type element");
                                dts.ValidatedLinkbases = false;
                            }
                            // The flag is reset after each arc, so one unresolved arc is reported
                            // without affecting the arcs that follow.
                            resultCompare = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compile X pointer expression in taxonomy elements. XPointer supports additional access methods that are based on parsed character data(the content of elements and attributes) and namespaces. This is useful for TN that have opaque identifiers or may rely on more general pointers to resources but are dealing with XBRL documents with predictable layouts and known URIs.
        /// 1. Shorthand pointers - pointers that identify an element in a document by matching the value of that element’s ID type attribute against the supplied identifier.
        /// 2. Child sequences - A pointer specifies an element in an XML document by means of the indexes of its ancestors, starting from the document(i.e., root) node
        /// 3. element scheme.
        /// </summary>
        private string CompileXPointer(string xpointerExpression, string schema)
        {
            // A missing fragment yields an empty string, which the caller treats as "nothing to
            // resolve".
            if (String.IsNullOrEmpty(xpointerExpression))
            {
                return "";
            }
            // The element() wrapper is stripped first. For example "element(/1/1/4)" becomes
            // "/1/1/4", while a shorthand pointer such as "abc" passes through unchanged and is
            // used as an id.
            string result = xpointerExpression.Replace("element(", "").Replace(")", "");
            //element(/1/1/4/57/3) - element scheme
            if (result.IndexOf('/') >= 0)
            {
                // Only the last step of a child sequence is used, so "/1/1/4" resolves to index 4.
                // Int32.Parse throws if that last step is not a number.
                int index = Int32.Parse(result.Substring(result.LastIndexOf('/') + 1));
                foreach (TaxonomySchema schemaRef in dts.TaxonomySchemas)
                {
                    if (schemaRef.FileName == schema)
                    {
                        // Pointer steps are 1-based and ElementAt is 0-based, so index 4 selects
                        // the fourth child of the schema root.
                        XElement element = schemaRef.ThisXDocument.Root.Elements().ElementAt(index - 1);
                        //this must resolve to a concept
                        if (element.Name.LocalName.Equals("element"))
                        {
                            // The id attribute of the targeted xs:element is returned, so the
                            // caller can look the concept up by id exactly as it does for a
                            // shorthand pointer.
                            result = element.Attribute("id").Value;
                        }
                        else
                        {
                            log.Error("Validation error: An element scheme in an X pointer in a label linkbase locator that does not resolve to a concept.");
                            dts.ValidatedLinkbases = false;
                            // An empty return tells the caller to skip the concept lookup, because
                            // the error has already been logged here.
                            return "";
                        }
                    }
                }
                return result;
            }
            // Shorthand pointers - pointers that identify an element in a document by matching the value of that element’s ID type attribute against the supplied identifier.
            return result;
        }
        #endregion
        #region LABEL RESOURCES
        private List<Label> GetLabelResources(Concept childConcept)
        {
            List<Label> labels = new List<Label>();
            foreach (LinkbaseDocument linkbase in dts.LinkbaseDocuments)
            {
                if (linkbase.RoleLinkbaseRef.Equals("http://www.xbrl.org/2003/role/labelLinkbaseRef"))
                {
                    foreach (var extendedLink in linkbase.ExtendedLinks)
                    {
                        // find the labelLocator
                        foreach (Locator locator in extendedLink.Locators)
                        {
                            // The locator is tied to the concept by comparing the href fragment
                            // with the concept's id. Each arc from that locator's label
                            // contributes the resources it points to.
                            if (locator.HrefResourceId.Equals(childConcept.Id))
                            {
                                // look at all arcs that reference it
                                foreach (Arc arc in extendedLink.Arcs)
                                {
                                    if (arc.FromId.Equals(locator.Label))
                                    {
                                        //this is the concept/label arc
                                        labels.AddRange(GetLabels(arc.ToId, extendedLink));

                                    }
                                }
                            }
                        }
                    }
                }
            }
            return labels;
        }
        /// <summary>
        /// Returns every resource whose xlink:label equals the arc's to label. Several resources
        /// can share one label, so a single arc can yield several labels.
        /// </summary>
        private List<Label> GetLabels(string toId, ExtendedLink extendedLink)
        {
            List<Label> labels = new List<Label>();
            foreach (Resource resource in extendedLink.Resources)
            {
                if (resource.Label.Equals(toId))
                {
                    labels.Add(resource as Label);
                }
            }
            return labels;
        }
    }
    #endregion
}
