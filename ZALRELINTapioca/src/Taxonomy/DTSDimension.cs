/*
 * Builds the dimensional view of a taxonomy set in three stages that the constructor runs in a
 * fixed order. First, concepts are sorted into hypercubes and dimensions by their substitution
 * group. Next, the definition-link arcs of five custom arc roles (all/notAll, hypercube-dimension,
 * dimension-domain, domain-member and dimension-default) are gathered into maps keyed by the
 * extended link role they came from. Then, for each has-hypercube role, a dimensional relationship
 * set is assembled by chaining those arcs role to role: hypercube to dimensions, dimensions to
 * domains and defaults, and domains to members. Last, the domain-member descendants of each set's
 * primary items are recorded as inheritances. Each stage reads the collections filled by the stage
 * before it, so the order of the calls matters.
 */
using System;
using System.Collections.Generic;
using ZALRELIN.Tapioca.Linkbase;
using System.Linq;
using log4net;
using ZALRELIN.Tapioca.XbrlDimension;
using System.Data;
using System.Reflection;

namespace ZALRELIN.Tapioca.Taxonomy
{
    /// <summary>
    /// Holds the hypercubes, dimensions, dimensional arcs and relationship sets of one DTS. The
    /// constructor fills all of them.
    /// </summary>
    public class DTSDimension
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DTS dts;
        /// <summary>
        /// Filled by BuildDimensionalTaxonomy; GetHypercubeById searches it by concept id.
        /// </summary>
        private List<Hypercube> hypercubes;
        /// <summary>
        /// Filled by BuildDimensionalTaxonomy; GetDimensionById searches it.
        /// DiscoveryDimensionDefaultArcs also writes default data onto these Dimension objects.
        /// </summary>
        private List<Dimension> dimensions;

        /// <summary>
        /// Each of these maps is filled with Add(role, item), where role is the extended link role
        /// of the source network graph. Indexing a map by a role yields the items added under that
        /// role, so one role can hold many entries from several graphs.
        /// </summary>
        private DictionaryMap<HasHypercube> hasHypercubes;
        private DictionaryMap<HypercubeDimension> hypercubeDimensions;
        private DictionaryMap<DimensionDomain> dimensionDomains;
        private DictionaryMap<DimensionDefault> dimensionDefaults;
        private DictionaryMap<DomainMember> domainMembers;
        /// <summary>
        /// Gets one entry per domain-member network graph, holding that graph and the DomainMember
        /// objects built from its arcs.
        /// </summary>
        private DictionaryMap<DomainMemberBaseSet> domainMemberBaseSets;
        /// <summary>
        /// One entry per primary item whose domain-member descendants in its DRS role are not
        /// empty.
        /// </summary>
        private List<Inheritance> inheritances;

        /// <summary>
        /// One set per key of hasHypercubes, built by BuildDimensionalRelationshipSets.
        /// </summary>
        private List<DimensionalRelationshipSet> dimensionalRelationshipSets;

        /// <summary>
        /// The getter returns the stored list itself, the same one that GetHypercubeById searches.
        /// An assigned list replaces it for every later lookup.
        /// </summary>
        public List<Hypercube> Hypercubes
        {
            get { return hypercubes; }
            set { hypercubes = value; }
        }
     
        public List<Dimension> Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }

        public DictionaryMap<HasHypercube> HasHypercubes
        {
            get { return hasHypercubes; }
            set { hasHypercubes = value; }
        }

        public DictionaryMap<HypercubeDimension> HypercubeDimensions
        {
            get { return hypercubeDimensions; }
            set { hypercubeDimensions = value; }
        }

        public DictionaryMap<DimensionDomain> DimensionDomains
        {
            get { return dimensionDomains; }
            set { dimensionDomains = value; }
        }

        public DictionaryMap<DimensionDefault> DimensionDefaults
        {
            get { return dimensionDefaults; }
            set { dimensionDefaults = value; }
        }

        public DictionaryMap<DomainMember> DomainMembers
        {
            get { return domainMembers; }
            set { domainMembers = value; }
        }

        public DictionaryMap<DomainMemberBaseSet> DomainMemberBaseSets
        {
            get { return domainMemberBaseSets; }
            set { domainMemberBaseSets = value; }
        }

        public List<Inheritance> Inheritances
        {
            get { return inheritances; }
            set { inheritances = value; }
        }

        public List<DimensionalRelationshipSet> DimensionalRelationshipSets
        {
            get { return dimensionalRelationshipSets; }
            set { dimensionalRelationshipSets = value; }
        }
        
        /// <summary>
        /// Every collection is created before the build steps run, because each step only appends
        /// to them.
        /// </summary>
        public DTSDimension(DTS dtsXbrl)
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Building DTSDimension..."));

            dts = dtsXbrl;
            hypercubes = new List<Hypercube>();
            dimensions = new List<Dimension>();
            hasHypercubes = new DictionaryMap<HasHypercube>();
            hypercubeDimensions = new DictionaryMap<HypercubeDimension>();
            dimensionDomains = new DictionaryMap<DimensionDomain>();
            dimensionDefaults = new DictionaryMap<DimensionDefault>();
            domainMembers = new DictionaryMap<DomainMember>();
            domainMemberBaseSets = new DictionaryMap<DomainMemberBaseSet>();
            Inheritances = new List<Inheritance>();

            // The order is required. The arc discovery passes resolve locators against the
            // hypercube and dimension lists built here. The relationship-set builder then reads
            // the role maps that the discovery fills.
            BuildDimensionalTaxonomy();
            DiscoveryDimensionalRelationshipSets();
            BuildDimensionalRelationshipSets();
        }

        /// <summary>
        /// Classifies every concept of every schema. A concept whose substitution group is
        /// hypercubeItem or dimensionItem is taken directly. A concept in another group is
        /// classified by looking up the concept that heads its group.
        /// </summary>
        private void BuildDimensionalTaxonomy()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Building Dimensional Taxonomy..."));

            foreach (TaxonomySchema schemaDocument in dts.TaxonomySchemas)
            {
                foreach (Concept cpt in schemaDocument.Concepts)
                {
                    if (cpt.SubstitutionGroup == Concept.EnumSubstitutionGroup.HypercubeItem)
                        hypercubes.Add(new Hypercube(cpt));
                    else if (cpt.SubstitutionGroup == Concept.EnumSubstitutionGroup.DimensionItem)
                        dimensions.Add(new Dimension(cpt));
                    else if (cpt.SubstitutionGroup == Concept.EnumSubstitutionGroup.OtherThanDimension)
                    {
                        // Resolves the head of the custom substitution group by name. Only one
                        // level is followed. For example, a concept in group X, where X is in
                        // hypercubeItem, becomes a hypercube. If X is itself in a custom group, it
                        // is not traced further.
                        Concept cptL = dts.GetConceptByName(cpt.SchemaElement.SubstitutionGroup.Name);
                        
                        // A head that cannot be found leaves the concept unclassified.
                        if (cptL != null)
                        {
                            if (cptL.SubstitutionGroup == Concept.EnumSubstitutionGroup.HypercubeItem)
                                hypercubes.Add(new Hypercube(cpt));
                            if (cptL.SubstitutionGroup == Concept.EnumSubstitutionGroup.DimensionItem)
                                dimensions.Add(new Dimension(cpt));
                        }
                    }
                       
                }
            }
        }

        /// <summary>
        /// Makes five separate passes over all network graphs, one per arc role. Every map is
        /// therefore complete before the next kind is gathered. For example, the
        /// hypercube-dimension pass can already query every has-hypercube entry.
        /// </summary>
        private void DiscoveryDimensionalRelationshipSets()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Building Dimensional Relationship Sets..."));
                // has-hypercube Role Base-Set
            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                // Only definitionLink graphs whose arc role (TupleNG.Item4) is a custom arc role
                // are considered. The matching ArcRoleType is then handed on, and each Discovery
                // method checks its Id.
                if (networkGraph.TupleNG.Item1.Equals("definitionLink") && dts.IsCustomArcRole(networkGraph.TupleNG.Item4))
                {
                    ArcRoleType arcRoleType = dts.GetArcRoleType(networkGraph.TupleNG.Item4);
                    DiscoveryHasHypercubeArcs(networkGraph, arcRoleType);
                }
            }

            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                if (networkGraph.TupleNG.Item1.Equals("definitionLink") && dts.IsCustomArcRole(networkGraph.TupleNG.Item4))
                {
                    ArcRoleType arcRoleType = dts.GetArcRoleType(networkGraph.TupleNG.Item4);
                    DiscoveryHypercubeDimensionArcs(networkGraph, arcRoleType);
                }
            }

            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                if (networkGraph.TupleNG.Item1.Equals("definitionLink") && dts.IsCustomArcRole(networkGraph.TupleNG.Item4))
                {
                    ArcRoleType arcRoleType = dts.GetArcRoleType(networkGraph.TupleNG.Item4);
                    DiscoveryDimensionDomainArcs(networkGraph, arcRoleType);
                }
            }            

            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                if (networkGraph.TupleNG.Item1.Equals("definitionLink") && dts.IsCustomArcRole(networkGraph.TupleNG.Item4))
                {
                    ArcRoleType arcRoleType = dts.GetArcRoleType(networkGraph.TupleNG.Item4);
                    DiscoveryDomainMemberArcs(networkGraph, arcRoleType);
                }
            }            

            foreach (NetworkGraph networkGraph in dts.NetworkGraphs)
            {
                if (networkGraph.TupleNG.Item1.Equals("definitionLink") && dts.IsCustomArcRole(networkGraph.TupleNG.Item4))
                {
                    ArcRoleType arcRoleType = dts.GetArcRoleType(networkGraph.TupleNG.Item4);
                    DiscoveryDimensionDefaultArcs(networkGraph, arcRoleType);
                }
            }            
        }

        /// <summary>
        /// Handles has-hypercube arcs, whose ArcRoleType Id is "all" or "notAll". The from side is
        /// the primary item and the to side must resolve to a known hypercube.
        /// </summary>
        private void DiscoveryHasHypercubeArcs(NetworkGraph networkGraph, ArcRoleType arcRoleType)
        {
            if (arcRoleType.Id.Equals("all") || arcRoleType.Id.Equals("notAll"))
            {
                foreach (Arc arc in networkGraph.NetworkRelationships)
                {
                    // The arc role value is passed to the HasHypercube constructor.
                    HasHypercube hasHypercube = new HasHypercube(networkGraph.TupleNG.Item4);
                    // The hypercube is found through the locator that the arc's to-id names within
                    // its own extended link.
                    Locator locator = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.ToId);
                    Hypercube hypercube = GetHypercubeById(locator.HrefResourceId);
                    
                    if (hypercube != null)
                    {                        
                        hasHypercube.Hypercube = hypercube;
                        hasHypercube.SourceRole = networkGraph.TupleNG.Item2;
                        hasHypercube.TargetRole = arc.TargetRole;
                        // The role used to continue the chain: the arc's target role URI if one is
                        // set, otherwise the graph's role. For example, with no target role and
                        // graph role R, EffectiveRole is R.
                        hasHypercube.EffectiveRole = arc.TargetRole == null ? hasHypercube.SourceRole : hasHypercube.TargetRole.AbsoluteUri;
                        hasHypercube.ArcCR = arc;
                        hasHypercube.ContextElement = arc.ContextElement;

                        bool summable;
                        // bool.TryParse leaves the result false on text it cannot parse, and a
                        // missing attribute is treated as "false". "1" is checked separately. As a
                        // result, "true" (any case) and "1" give true, and "0", absent or other
                        // text give false.
                        bool.TryParse(arc.Summable == null ? "false" : arc.Summable, out summable);
                        hasHypercube.Summable = summable || arc.Summable == "1";

                        bool closed;
                        // Closed is parsed by the same rule as Summable.
                        bool.TryParse(arc.Closed == null ? "false" : arc.Closed, out closed);
                        hasHypercube.Closed = closed || arc.Closed == "1";                        

                        Locator locatorPrimaryItem = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.FromId);
                        // The primary item is the concept referenced by the arc's from locator.
                        hasHypercube.PrimaryItem = dts.GetConceptByID(locatorPrimaryItem.HrefResourceId);
                        hasHypercube.LocatorPrimaryItem = locatorPrimaryItem;

                        // The entry is stored only when the target is a known hypercube.
                        hasHypercubes.Add(networkGraph.TupleNG.Item2, hasHypercube);
                    }
                }
            }
        }

        /// <summary>
        /// Handles hypercube-dimension arcs. The from side must be a known hypercube and the to
        /// side a known dimension.
        /// </summary>
        private void DiscoveryHypercubeDimensionArcs(NetworkGraph networkGraph, ArcRoleType arcRoleType)
        {
            if (arcRoleType.Id.Equals("hypercube-dimension"))
            {                
                foreach (Arc arc in networkGraph.NetworkRelationships)
                {
                    HypercubeDimension hypercubeDimension = new HypercubeDimension();
                    Locator locator1 = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.FromId);
                    Hypercube hypercube = GetHypercubeById(locator1.HrefResourceId);
                    HasHypercube hh = GetHasHypercubeById(locator1.HrefResourceId);

                    if (hypercube != null)
                    {
                        hypercubeDimension.Hypercube = hypercube;
                        hypercubeDimension.SourceRole = networkGraph.TupleNG.Item2;
                        hypercubeDimension.TargetRole = arc.TargetRole;
                        // EffectiveRole is the target role URI when present, otherwise the graph
                        // role.
                        hypercubeDimension.EffectiveRole = arc.TargetRole == null ? hypercubeDimension.SourceRole : hypercubeDimension.TargetRole.AbsoluteUri;
                        hypercubeDimension.ArcCR = arc;

                        bool summable;
                        bool.TryParse(arc.Summable == null ? "false" : arc.Summable, out summable);
                        hypercubeDimension.Summable = summable || arc.Summable == "1";
                       
                        Locator locator2 = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.ToId);
                        // The dimension is resolved only after the hypercube is found. An unknown
                        // dimension drops the arc, even though the entry is already partly filled.
                        Dimension dimension = GetDimensionById(locator2.HrefResourceId);

                        if (dimension != null)
                        {
                            hypercubeDimension.Dimension = dimension;                           
                            // The entry is stored only when both the hypercube and the dimension
                            // are known.
                            hypercubeDimensions.Add(networkGraph.TupleNG.Item2, hypercubeDimension);                    
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles dimension-domain arcs. The from side must be a known dimension. The to side is
        /// looked up as a concept and wrapped in a Domain tied to that dimension.
        /// </summary>
        private void DiscoveryDimensionDomainArcs(NetworkGraph networkGraph, ArcRoleType arcRoleType)
        {
            if (arcRoleType.Id.Equals("dimension-domain"))
            {                
                foreach (Arc arc in networkGraph.NetworkRelationships)
                {
                    DimensionDomain dimensionDomain = new DimensionDomain();
                    Locator locator1 = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.FromId);
                    Dimension dimension = GetDimensionById(locator1.HrefResourceId);

                    if (dimension != null)
                    {
                        dimensionDomain.Dimension = dimension;                        
                        Locator locator2 = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.ToId);
                        Concept domain = dts.GetConceptByID(locator2.HrefResourceId);                        
                        dimensionDomain.Domain = new Domain(domain, dimension);
                        dimensionDomain.SourceRole = networkGraph.TupleNG.Item2;
                        dimensionDomain.TargetRole = arc.TargetRole;
                        dimensionDomain.EffectiveRole = arc.TargetRole == null ? dimensionDomain.SourceRole : dimensionDomain.TargetRole.AbsoluteUri;
                        dimensionDomain.ArcCR = arc;
                        // Usable defaults to true when the attribute is absent. Unlike the other
                        // flags, XmlConvert throws on text other than true, false, 1 or 0.
                        dimensionDomain.Usable = arc.Usable == null || System.Xml.XmlConvert.ToBoolean(arc.Usable);
                        dimensionDomains.Add(networkGraph.TupleNG.Item2, dimensionDomain);                    
                    }
                }
            }
        }

        /// <summary>
        /// Handles domain-member arcs. Every arc in the graph is kept without checking that its
        /// concepts are hypercubes or dimensions. Each arc goes both into the role-keyed
        /// domainMembers map and into this graph's base set.
        /// </summary>
        private void DiscoveryDomainMemberArcs(NetworkGraph networkGraph, ArcRoleType arcRoleType)
        {
           
            if (arcRoleType.Id.Equals("domain-member"))
            {                
                DomainMemberBaseSet dmbset = new DomainMemberBaseSet();
                dmbset.NetworkGraph = networkGraph;
                foreach (Arc arc in networkGraph.NetworkRelationships)
                {
                    Locator locator1 = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.FromId);
                    Locator locator2 = dts.GetLocator(arc.ExtendedLinkParent.Locators, arc.ToId);
                    
                    // Domain and Member are whatever GetConceptByID returns for the two locators.
                    // Later searches guard against a null Domain before reading its Id.
                    Concept domain = dts.GetConceptByID(locator1.HrefResourceId);
                    Concept member = dts.GetConceptByID(locator2.HrefResourceId);

                    DomainMember domainMember = new DomainMember(domain, member);
                    domainMember.SourceRole = networkGraph.TupleNG.Item2;
                    domainMember.TargetRole = arc.TargetRole;
                    domainMember.EffectiveRole = arc.TargetRole == null ? domainMember.SourceRole : domainMember.TargetRole.AbsoluteUri;
                    domainMember.ArcCR = arc;                    
                    bool usable;
                    // Usable defaults to true when the attribute is missing. Text that
                    // bool.TryParse rejects, other than "1", gives false. For example, "0" gives
                    // false and "TRUE" gives true.
                    bool.TryParse(arc.Usable == null ? "true" : arc.Usable, out usable);
                    domainMember.Usable = usable || arc.Usable == "1";

                    domainMembers.Add(networkGraph.TupleNG.Item2, domainMember);
                    dmbset.DomainMembers.Add(domainMember);
                }

                // The base set is added once per graph after all its arcs. Two graphs with the
                // same role add two base sets under that role.
                domainMemberBaseSets.Add(networkGraph.TupleNG.Item2, dmbset);
            }
        }

        /// <summary>
        /// Handles dimension-default arcs. It reads the arc's own From/To locators instead of
        /// searching the extended link's locator list by id.
        /// </summary>
        private void DiscoveryDimensionDefaultArcs(NetworkGraph networkGraph, ArcRoleType arcRoleType)
        {
            if (arcRoleType.Id.Equals("dimension-default"))
            {
                // Each arc that names a known dimension gets its own DimensionDefault entry.
                foreach (Arc arc in networkGraph.NetworkRelationships)
                {
                    DimensionDefault dimensionDefault = new DimensionDefault();
                    Concept defaultValue = dts.GetConceptByID(arc.ToLocator.HrefResourceId);
                    Dimension dimension = GetDimensionById(arc.FromLocator.HrefResourceId);

                    if (dimension != null)
                    {
                        dimensionDefault.Dimension = dimension;
                        dimensionDefault.DefaultValue = defaultValue;
                        dimensionDefault.SourceRole = networkGraph.TupleNG.Item2;
                        dimensionDefault.ArcCR = arc;

                        // The dimension keeps only the last default arc seen for it, because each
                        // matching arc overwrites these three properties. The dimensionDefaults
                        // map keeps every one.
                        dimension.DefaultConcept = defaultValue;
                        dimension.DefaultDimensionArc = arc;
                        dimension.DefaultDimensionRole = networkGraph.TupleNG.Item2;

                        dimensionDefaults.Add(networkGraph.TupleNG.Item2, dimensionDefault);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DRS per role that holds has-hypercube arcs. Inside it, each has-hypercube arc
        /// gets one consecutive relationships set. The arcs of every step are also added to the
        /// DRS's ArcRelationshipSet.
        /// </summary>
        private void BuildDimensionalRelationshipSets()
        {
            Controller.Instance.RaiseModelChange(this, new ModelChangeEventArgs("Building DimensionalRelationshipSets2..."));

            dimensionalRelationshipSets = new List<DimensionalRelationshipSet>();

            // DRS
            foreach (string role in hasHypercubes.Keys)
            {
                DimensionalRelationshipSet drs = new DimensionalRelationshipSet();
                drs.DRSRole = role;

                foreach (HasHypercube hasHypercube in hasHypercubes[role])
                {
                    ConsecutiveRelationshipsSet crs = new ConsecutiveRelationshipsSet();
                    crs.HasHypercube = hasHypercube;

                    drs.ArcRelationshipSet.Add(hasHypercube.ArcCR);

                    // The four searches must run in this order. The dimension-domain and
                    // dimension-default searches read crs.HypercubeDimensions, and the
                    // domain-member search reads crs.DimensionDomains, all filled by the search
                    // before.
                    SearchConsecutiveRelationshipsHypercubeDimension(drs, hasHypercube, crs);
                    SearchConsecutiveRelationshipsDimensionDomain(drs, crs);
                    SearchConsecutiveRelationshipsDimensionDefault(drs, crs);
                    SearchConsecutiveRelationshipsDomainMember(drs, crs);

                    drs.ConsecutiveRelationshipsSets.Add(crs);
                }

                dimensionalRelationshipSets.Add(drs);
            }
            // Runs last because it walks the relationship sets just built.
            DiscoveryPrimaryItemsInherited();
        }

        /// <summary>
        /// For each DRS, takes its primary items once each and collects their domain-member
        /// descendants in the DRS role. An Inheritance is recorded only when at least one
        /// descendant is found.
        /// </summary>
        private void DiscoveryPrimaryItemsInherited()
        {            
            foreach (DimensionalRelationshipSet drs in DimensionalRelationshipSets)
            {
                // Distinct keeps a primary item once even when several has-hypercube arcs of the
                // role start at it.
                foreach (Concept psItem in drs.ConsecutiveRelationshipsSets.Select(p => p.HasHypercube.PrimaryItem).Distinct().ToList())
                {                    
                    Inheritance inheritance = new Inheritance();
                    inheritance.PrimaryItem = psItem;

                    // Dicover primary items inherited
                    List<Concept> membersInherited = GetAllDescendentsInRole(psItem, drs.DRSRole);
                    if (membersInherited.Count > 0)
                    {
                        inheritance.SourceRole = drs.DRSRole;
                        inheritance.PrimaryItemsInherited.AddRange(membersInherited);
                        Inheritances.Add(inheritance);
                    }                    
                }                
            }
        }

        /// <summary>
        /// Walks domain-member arcs depth first, starting from the member's own arcs in the given
        /// role. Each child is added before its own descendants. The walk continues in the arc's
        /// target role when one is set, otherwise in the same role.
        /// </summary>
        private List<Concept> GetAllDescendentsInRole(Concept member, string sourceRole)
        {
            // Get concepts from all relationship set.
            List<Concept> concepts = new List<Concept>();

            // Only arcs stored under sourceRole are scanned. Arcs with a null Domain are skipped.
            foreach (DomainMember domainMember in DomainMembers[sourceRole])
            {
                if (domainMember.Domain != null && domainMember.Domain.Id.Equals(member.Id) && !concepts.Contains(domainMember.Member))
                {
                    concepts.Add(domainMember.Member);
                    // Example: role R has A→B and B→C, where B→C has target role T, and T has C→D.
                    // Starting at A in R gives B. B in R gives C. Then C in T gives D. The result
                    // is [B, C, D].
                    if (domainMember.TargetRole != null)
                        concepts.AddRange(GetAllDescendentsInRole(domainMember.Member, domainMember.TargetRole.AbsoluteUri));
                    else
                        concepts.AddRange(GetAllDescendentsInRole(domainMember.Member, sourceRole));
                }
            }

            return concepts;
        }

        private List<DomainMember> GetDomainMembersOut(Concept concept, string sourceRole)
        {
            List<DomainMember> domainMemberList = new List<DomainMember>();
            foreach (string key in DomainMembers.Keys)    
            {
                foreach (DomainMember domainMember in DomainMembers[key])
                {
                    if (domainMember.Member.Id.Equals(concept.Id) && !domainMember.ArcCR.ExtendedLinkRole.Equals(sourceRole))
                    {
                        domainMemberList.Add(domainMember);
                    }
                }
            }

            return domainMemberList;
        }

        private Locator GetLocator(XbrlDocument document, string id, string roleBaseSet)
        {
            Locator locator = null;
            foreach (ExtendedLink extendedLink in (document as LinkbaseDocument).ExtendedLinks)
            {
                if (extendedLink.ExtendedLinkRole.Equals(roleBaseSet))
                {                   
                    foreach (Locator loc in extendedLink.Locators)
                    {
                        if (loc.HrefResourceId.Equals(id))
                        {
                            locator = loc;
                        }
                    }
                }
            }

            return locator;
        }

        private List<Concept> GetDistinctPrimaryItems(List<ConsecutiveRelationshipsSet> crsList)
        {
            List<Concept> distinctItems = new List<Concept>();

            foreach(ConsecutiveRelationshipsSet crs in crsList)
            {
                crsList.Select(p => p.HasHypercube.PrimaryItem).Distinct();
            }

            return distinctItems;
        }

    

        private void BuildDRSInherited()
        {
            List<DimensionalRelationshipSet> listDrs = new List<DimensionalRelationshipSet>();

            foreach (Inheritance inheritance in Inheritances)
            {
                foreach (Concept psInherited in inheritance.PrimaryItemsInherited)
                {                    
                    ConsecutiveRelationshipsSet crsOrigin = GetConsecutiveRelationshipsSet(inheritance.PrimaryItem);

                    DimensionalRelationshipSet drs = new DimensionalRelationshipSet();
                    drs.ConsecutiveRelationshipsSets.Add(crsOrigin);
                    drs.DRSRole = psInherited.Name;
                    listDrs.Add(drs);
                }
            }

            dimensionalRelationshipSets.AddRange(listDrs);
        }

        private ConsecutiveRelationshipsSet GetConsecutiveRelationshipsSet(Concept concept)
        {
            foreach (DimensionalRelationshipSet drs in DimensionalRelationshipSets)
            {
                foreach (ConsecutiveRelationshipsSet crs in drs.ConsecutiveRelationshipsSets)
                {
                    if (concept.Id.Equals(crs.HasHypercube.PrimaryItem.Id))
                        return crs;
                }
            }

            return null;
        }

        private List<Concept> GetAllAncestors(Concept member, List<DomainMember> domainMemberList)
        {
            List<Concept> concepts = new List<Concept>();

            foreach (DomainMember domainMember in domainMemberList)
            {
                if (domainMember.Member.Id.Equals(member.Id))
                {
                    concepts.Add(domainMember.Domain);
                    concepts.AddRange(GetAllAncestors(domainMember.Domain, domainMemberList));
                }
            }

            return concepts;
        }

        /// <summary>
        /// Links a has-hypercube arc to the hypercube-dimension arcs that continue it. The
        /// hypercube concept must match. The hypercube-dimension arc's source role must equal the
        /// has-hypercube's target role, or its source role when it has no target role. All roles of
        /// the map are scanned.
        /// </summary>
        private void SearchConsecutiveRelationshipsHypercubeDimension(DimensionalRelationshipSet drs, HasHypercube hasHypercube, ConsecutiveRelationshipsSet crs)
        {
            // Search hhHypercubeDimension (hypercube-dimension) networkgraps / drsrole 
            foreach (string hhRole in HypercubeDimensions.Keys)
            {
                foreach (HypercubeDimension hypercubeDimension in HypercubeDimensions[hhRole])
                {
                    if (hasHypercube.Hypercube.Concept.Id.Equals(hypercubeDimension.Hypercube.Concept.Id))
                    {
                        // Example: a has-hypercube in role R with target role T matches only
                        // hypercube-dimension arcs from graphs of role T. Without a target role,
                        // it matches those from R.
                        if (hasHypercube.TargetRole == null ? hasHypercube.SourceRole.Equals(hypercubeDimension.SourceRole) : hasHypercube.TargetRole.Equals(hypercubeDimension.SourceRole))
                        {                          
                            crs.HypercubeDimensions.Add(hypercubeDimension);         
                            drs.ArcRelationshipSet.Add(hypercubeDimension.ArcCR);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every hypercube-dimension already in the set, it adds the dimension-domain arcs for
        /// the same dimension concept that follow it by the same role rule. Each match also adds
        /// the domain concept to crs.Members.
        /// </summary>
        private void SearchConsecutiveRelationshipsDimensionDomain(DimensionalRelationshipSet drs, ConsecutiveRelationshipsSet crs)
        {
            // Search dimensionDomains (dimension-domain) networkgraps / drsrole (filtrando as anteriores)
            foreach (HypercubeDimension child in crs.HypercubeDimensions)
            {
                foreach (string ddRole in DimensionDomains.Keys)
                {
                    foreach (DimensionDomain dimensionDomain in DimensionDomains[ddRole])
                    {
                        if (child.Dimension.Concept.Id.Equals(dimensionDomain.Dimension.Concept.Id))
                        {
                            if (child.TargetRole == null ? child.SourceRole.Equals(dimensionDomain.SourceRole) : child.TargetRole.Equals(dimensionDomain.SourceRole))
                            {                                
                                crs.DimensionDomains.Add(dimensionDomain);
                                crs.Members.Add(dimensionDomain.Domain.Concept); // Member or domain
                                drs.ArcRelationshipSet.Add(dimensionDomain.ArcCR);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same dimension and role rule to dimension-default arcs. It matches against
        /// the default's SourceRole, which is the graph role it was found in.
        /// </summary>
        private void SearchConsecutiveRelationshipsDimensionDefault(DimensionalRelationshipSet drs, ConsecutiveRelationshipsSet crs)
        {
            foreach (HypercubeDimension child in crs.HypercubeDimensions)
            {
                foreach (string ddrole in DimensionDefaults.Keys)
                {
                    foreach (DimensionDefault dimensionDefault in DimensionDefaults[ddrole])
                    {
                        if (child.Dimension.Concept.Id.Equals(dimensionDefault.Dimension.Concept.Id))
                        {
                            if (child.TargetRole == null ? child.SourceRole.Equals(dimensionDefault.SourceRole) : child.TargetRole.Equals(dimensionDefault.SourceRole))
                            {                               
                               crs.DimensionDefaults.Add(dimensionDefault);
                               drs.ArcRelationshipSet.Add(dimensionDefault.ArcCR);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the domain-member arcs that continue each dimension-domain in the set. An arc
        /// matches when it starts at the domain concept and its source role equals the
        /// dimension-domain's target role, or source role when none is set. Usable members are
        /// added to crs.Members, and arcs are added to both the set and the DRS.
        /// </summary>
        private void SearchConsecutiveRelationshipsDomainMember(DimensionalRelationshipSet drs, ConsecutiveRelationshipsSet crs)
        {
            // Search/Add domainMembers (domain-member) networkgraps / drsrole (filtrando as anteriores)
            foreach (DimensionDomain dimensionDomain in crs.DimensionDomains)
            {
                foreach (string dmRole in DomainMembers.Keys)
                {
                    // l is the list for one role. The same-role descendant search below stays
                    // inside it.
                    List<DomainMember> l = DomainMembers[dmRole];
                    foreach (DomainMember domainMember in l)
                    {
                        // Both concepts are checked for null before their Ids are read. A
                        // dimension-domain whose domain concept was not found never matches.
                        if (dimensionDomain.Domain.Concept != null && domainMember.Domain != null)
                        if (dimensionDomain.Domain.Concept.Id.Equals(domainMember.Domain.Id))
                        {
                            if (dimensionDomain.TargetRole == null ? dimensionDomain.SourceRole.Equals(domainMember.SourceRole) : dimensionDomain.TargetRole.Equals(domainMember.SourceRole))
                            {                                
                                crs.DomainMembers.Add(domainMember); // Arc                                
                                if (domainMember.Usable)
                                    crs.Members.Add(domainMember.Member);
                                drs.ArcRelationshipSet.Add(domainMember.ArcCR);
                                // Descendants in the same list are pulled in when the arc stays in
                                // its role, whether or not its own member is usable. An arc with a
                                // target role instead switches to the list of that role.
                                if (domainMember.TargetRole == null)
                                {
                                    crs.DomainMembers.AddRange(GetAllDescendents(domainMember.Member, l)); // Arc
                                    crs.Members.AddRange(GetAllDescendentMembers(domainMember.Member, l));
                                }

                                // Target-role arcs continue only when some domain-member arc was
                                // stored under that role URI. Otherwise nothing beyond this arc is
                                // added.
                                if (domainMember.TargetRole != null)
                                    if (DomainMembers.Keys.Contains(domainMember.TargetRole.AbsoluteUri))
                                    {
                                        List<DomainMember> lTargetDomainMember = DomainMembers[domainMember.TargetRole.AbsoluteUri];
                                        // The arcs of the target role that start at this member
                                        // are taken, each expanded with its own descendants from
                                        // that role; only usable members become valid members.
                                        foreach (DomainMember domainMember2 in lTargetDomainMember)
                                        {
                                            // Example: arc D→M has target role T, and T holds M→N
                                            // and N→P. M→N matches here, and GetAllDescendents
                                            // then adds N→P from T.
                                            if (domainMember2.Domain != null && domainMember2.Domain.Id.Equals(domainMember.Member.Id))
                                            {
                                                crs.DomainMembers.Add(domainMember2);                                               
                                                crs.DomainMembers.AddRange(GetAllDescendents(domainMember2.Member, lTargetDomainMember)); // Arc
                                                drs.ArcRelationshipSet.Add(domainMember2.ArcCR);
                                                if (domainMember2.Usable)
                                                    crs.Members.Add(domainMember2.Member);
                                                crs.Members.AddRange(GetAllDescendentMembers(domainMember2.Member, lTargetDomainMember));
                                                
                                            }
                                        }
                                    }                               
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects, depth first, every arc in the list that leads down from member. Each arc is
        /// followed by its own subtree. An arc already in this call's result is not added again.
        /// </summary>
        private List<DomainMember> GetAllDescendents(Concept member, List<DomainMember> domainMemberList)
        {
            List<DomainMember> lDomainMembers = new List<DomainMember>();

            foreach (DomainMember domainMember in domainMemberList)
            {
                if (domainMember.Domain != null && domainMember.Domain.Id.Equals(member.Id) && !lDomainMembers.Contains(domainMember))
                {
                    lDomainMembers.Add(domainMember);
                    lDomainMembers.AddRange(GetAllDescendents(domainMember.Member, domainMemberList));
                }
            }

            return lDomainMembers;
        }

        /// <summary>
        /// Does the same as GetAllDescendents but returns the usable member concepts instead of
        /// arcs.
        /// </summary>
        private List<Concept> GetAllDescendentMembers(Concept member, List<DomainMember> domainMemberList)
        {
            // A member that is not usable is left out, but the walk still goes through it. For
            // example, with A→B (not usable) and B→C (usable), starting at A gives [C].
            List<Concept> lConcepts = new List<Concept>();
            foreach (DomainMember domainMember in domainMemberList)
            {
                if (domainMember.Domain != null && domainMember.Domain.Id.Equals(member.Id) && !lConcepts.Contains(domainMember.Member))
                {
                    if (domainMember.Usable)
                        lConcepts.Add(domainMember.Member);
                    lConcepts.AddRange(GetAllDescendentMembers(domainMember.Member, domainMemberList));
                }
            }

            return lConcepts;
        }

        private List<Concept> GetAllDescendents(Locator locator, ArcRole arcRole)
        {
            // All concepts descendents.
            List<Concept> concepts = new List<Concept>();

            foreach (Arc arcOut in locator.OutArcs)
            {
                if (arcOut.RoleType == arcRole && arcOut.TargetRole == null)
                {
                    Concept concept = dts.GetConceptByID(arcOut.ToLocator.HrefResourceId);
                    concepts.Add(concept);
                    concepts.AddRange(GetAllDescendents(arcOut.ToLocator, arcRole));
                }
            }

            return concepts;
        }

        private List<DomainMember> GetDomainMembers(Concept concept, string sourceRole)
        {
            List<DomainMember> domainMemberList = new List<DomainMember>();
            foreach (string key in DomainMembers.Keys)    
            {
                foreach (DomainMember domainMember in DomainMembers[key])
                {
                    if (domainMember.Domain.Id.Equals(concept.Id) && domainMember.ArcCR.ExtendedLinkRole.Equals(sourceRole))
                    {
                        domainMemberList.Add(domainMember);
                    }
                }
            }

            return domainMemberList;
        }

        private DomainMember GetDomainMember(Concept concept, string sourceRole)
        {
            foreach (string key in DomainMembers.Keys)
            {
                foreach (DomainMember domainMember in DomainMembers[key])
                {
                    if (domainMember.Domain.Id.Equals(concept.Id) && domainMember.ArcCR.ExtendedLinkRole.Equals(sourceRole))
                    {
                        return domainMember;
                    }
                }
            }

            return null;
        }

        private bool IsPrimaryItemRootOfDRS(Concept concept)
        {
            foreach (string key in hasHypercubes.Keys)
            {
                foreach (HasHypercube hasHypercube in hasHypercubes[key])
                {
                    if (hasHypercube.PrimaryItem.Id.Equals(concept.Id))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search by concept id. It returns the first match, or null when the id is not a
        /// hypercube, and the callers skip the arc in that case.
        /// </summary>
        private Hypercube GetHypercubeById(string id)
        {
            foreach (Hypercube hypercube in hypercubes)
            {
                if (hypercube.Concept.Id.Equals(id))
                    return hypercube;
            }

            return null;
        }

        /// <summary>
        /// Scans every role's has-hypercube entries in key order. It returns the first one whose
        /// hypercube has the given id, or null.
        /// </summary>
        private HasHypercube GetHasHypercubeById(string id)
        {
            foreach (string key in hasHypercubes.Keys)
            {
                foreach (HasHypercube hh in hasHypercubes[key])
                {
                    if (hh.Hypercube.Concept.Id.Equals(id))
                        return hh;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search by concept id. It returns the first match, or null when the id is not a
        /// known dimension.
        /// </summary>
        private Dimension GetDimensionById(string id)
        {
            foreach (Dimension dimension in dimensions)
            {
                if (dimension.Concept.Id.Equals(id))
                    return dimension;
            }

            return null;
        }


        private Dimension GetDimensionByDomain(Concept concept)
        {
            foreach (string key in dimensionDomains.Keys)
            {
                foreach (DimensionDomain dimensionDomain in dimensionDomains[key])
                {
                    if (dimensionDomain.Domain.Concept == concept)
                        return dimensionDomain.Dimension;
                }
            }

            return null;
        }
    }
}
