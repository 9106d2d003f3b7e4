/*
 * Builds a taxonomy's dimensional model in one pass over the arcs of every definition link. Each
 * all or notAll arc gets a hypercube from HCCollections.GetHC, taken from the arc's own link or
 * from the first link of its targetRole that locates the hypercube. That hypercube is attached to
 * the primary item for the arc's source in the arc's own link. Dimension-default arcs register a
 * default member under the dimension's QName. The four collections are created lazily and handed
 * to the hypercubes and items built here. Clear empties them all.
 */
using System;
using System.Linq;
using XBRLConverter.XML.www_xbrl_org_2003_linkbase;

namespace XBRLConverter.Taxonomy.Dimension
{
    public class TaxonomyDimensions
    {
        /// <summary>
        /// Created on demand by the properties below. The constructor and Clear go through those
        /// properties.
        /// </summary>
        private DefaultMembersCollection _defaultMembers;
        private DimensionMembersCollection _dimensionMembers;
        private HCCollections _hypercubes;
        private PICollection _primaryItems;

        public DefaultMembersCollection DefaultMembers
        {
            get
            {
                if (_defaultMembers == null)
                    _defaultMembers = new DefaultMembersCollection();
                return _defaultMembers;
            }
        }

        public DimensionMembersCollection DimensionMembers
        {
            get
            {
                if (_dimensionMembers == null)
                    _dimensionMembers = new DimensionMembersCollection();
                return _dimensionMembers;
            }
        }

        public HCCollections Hypercubes
        {
            get
            {
                if (_hypercubes == null)
                    _hypercubes = new HCCollections();
                return _hypercubes;
            }
        }

        public PICollection PrimaryItems
        {
            get
            {
                if (_primaryItems == null)
                    _primaryItems = new PICollection();
                return _primaryItems;
            }
        }

        /// <summary>
        /// Creates any collection not yet created and then clears each one.
        /// </summary>
        public void Clear()
        {
            DefaultMembers.Clear();
            DimensionMembers.Clear();
            Hypercubes.Clear();
            PrimaryItems.Clear();
        }

        public TaxonomyDimensions(ITaxonomyXBRL taxonomy)
        {
            foreach (Link definitionLink in taxonomy.Links.Where(p => p.link is XML.www_xbrl_org_2003_linkbase.definitionLink))
            {
                foreach (DefinitionArc defintionArc in definitionLink.Children.Where(p => p is DefinitionArc))
                {
                    if (defintionArc is DefinitionArc definitionArc)
                    {
                        // Both arcroles build a hypercube. The isNotAll flag and the arc's closed
                        // value are passed on to GetHC.
                        if (definitionArc.arcrole == "http://xbrl.org/int/dim/arcrole/all" ||
                            definitionArc.arcrole == "http://xbrl.org/int/dim/arcrole/notAll")
                        {
                            bool isNotAll = (definitionArc.arcrole == "http://xbrl.org/int/dim/arcrole/notAll");

                            // Precondition: the arc's from and to labels resolve to Locators whose
                            // hrefs name IConcepts. Otherwise the href reads below hit a null
                            // reference.
                            var primaryLocator = taxonomy.GetElementByLabelInsideLink(definitionLink, definitionArc.from).FirstOrDefault() as Locator;
                            var hcLocator = taxonomy.GetElementByLabelInsideLink(definitionLink, definitionArc.to).FirstOrDefault() as Locator;

                            var primaryConcept = taxonomy.GetElementByHref(primaryLocator.href).FirstOrDefault() as IConcept;
                            var hcConcept = taxonomy.GetElementByHref(hcLocator.href).FirstOrDefault() as IConcept;

                            HypercubeBase hcBase = null;
                            // With a targetRole, the hypercube is read from the first definition
                            // link of that role that holds a locator for the hypercube concept. If
                            // there is none, an exception is thrown.
                            if (!string.IsNullOrEmpty(definitionArc.targetRole))
                            {
                                var targetRoleLinks = taxonomy.GetTaxonomyLinkByRole(definitionArc.targetRole);
                                foreach (Link targetRoleLink in targetRoleLinks.Where(p => p.link is XML.www_xbrl_org_2003_linkbase.definitionLink))
                                {
                                    var hcLocators = taxonomy.GetLocatorByHref(targetRoleLink, hcConcept.href);
                                    if (hcLocators != null && hcLocators.Any())
                                    {
                                        hcBase = Hypercubes.GetHC(taxonomy, DimensionMembers, DefaultMembers, targetRoleLink, hcConcept, isNotAll, definitionArc.closed);
                                        break;
                                    }
                                }

                                if (hcBase == null)
                                    throw new Exception($"Не найден куб для концепта {hcConcept.Name} для targetRole = {definitionArc.targetRole}");
                            }
                            else
                                hcBase = Hypercubes.GetHC(taxonomy, DimensionMembers, DefaultMembers, definitionLink, hcConcept, isNotAll, definitionArc.closed);

                            // The primary item always comes from the arc's own link, whatever the
                            // targetRole.
                            var pi = PrimaryItems.GetPI(taxonomy, definitionLink, primaryConcept);

                            // AddHC skips a repeat, so several arcs to the same hypercube attach
                            // it once.
                            pi.AddHC(hcBase);

                        }
                        else if (definitionArc.arcrole == "http://xbrl.org/int/dim/arcrole/dimension-default")
                        {
                            var dimLocator = taxonomy.GetElementByLabelInsideLink(definitionLink, definitionArc.from).FirstOrDefault() as Locator;
                            var memberLocator = taxonomy.GetElementByLabelInsideLink(definitionLink, definitionArc.to).FirstOrDefault() as Locator;

                            var dimConcept = taxonomy.GetElementByHref(dimLocator.href).FirstOrDefault() as IConcept;
                            var memberConcept = taxonomy.GetElementByHref(memberLocator.href).FirstOrDefault() as IConcept;

                            DefaultMembers.AddMember(dimConcept.Qname, memberConcept.Qname);
                        }
                    }
                }
            }
        }



    }
}
