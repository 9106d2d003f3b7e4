/*
 * Tests for loading a sample taxonomy with TaxonomyXBRL.LoadEP and querying it. Concepts are
 * looked up by qualified name, links by role, locators by href inside a link, and arcs by their
 * start label. Assert.Same checks that these different lookups return the same object instances.
 * Label lookups are checked by language, label role and link role. Two tests build the taxonomy
 * themselves, one to apply a LinkbaseFilter and one to see how a missing file is reported.
 */
using System.IO;
using System.Linq;
using System.Xml;
using XBRLConverter.Taxonomy;
using XBRLConverter.XML.xbrl_org_2014_table;
using Xunit;

namespace XBRLConverter.Tests
{
    public class TaxonomyLoadingTests
    {
        [Fact]
        public void LoadEPReadsEveryFileAndTheLookupsJoinThem()
        {
            var taxonomy = Sample.Load();

            var revenue = taxonomy.GetConceptByQname(Sample.Dict("Revenue"));
            Assert.NotNull(revenue);
            // The concept's href leads back to exactly one element, and it is the same instance as
            // the one found by qualified name.
            Assert.Same(revenue, Assert.Single(taxonomy.GetElementByHref(revenue.href)));

            var link = Assert.Single(taxonomy.GetTaxonomyLinkByRole(Sample.SalesRole));
            // The locator is searched only inside this link; its label is the key for the arcs
            // that start there.
            var locator = Assert.Single(taxonomy.GetLocatorByHref(link, revenue.href));
            var arcs = taxonomy.GetArcByStartLabel(link, locator.label);
            // The order is checked too, so arcs[0] is the "all" arc.
            Assert.Equal(new[] { "http://xbrl.org/int/dim/arcrole/all", "http://xbrl.org/int/dim/arcrole/notAll" }, arcs.Select(p => p.arcrole));
            var arc = Assert.IsType<DefinitionArc>(arcs[0]);
            Assert.True(arc.closed);
            // arc.to is a locator label, and resolving it through the link gives the SalesTable
            // concept object itself.
            Assert.Same(taxonomy.GetConceptByQname(Sample.Dict("SalesTable")), Assert.Single(taxonomy.GetElementByLabel(link, arc.to)));

            // ep-ext.xsd is named only by a locator of ep-pre.xml.
            Assert.NotNull(taxonomy.GetConceptByQname(new XmlQualifiedName("Equity", "http://www.example.com/ext")));
        }

        [Fact]
        public void ConceptLabelsAreChosenByLanguageAndRole()
        {
            var taxonomy = Sample.Load();
            var href = taxonomy.GetConceptByQname(Sample.Dict("Revenue")).href;

            // With no arguments the call returns the Russian standard label.
            Assert.Equal(new[] { "Выручка" }, taxonomy.GetConceptLabelByHref(href));
            Assert.Equal(new[] { "Revenue" }, taxonomy.GetConceptLabelByHref(href, "en"));
            Assert.Equal(new[] { "Выр." }, taxonomy.GetConceptLabelByHref(href, "ru", "http://www.xbrl.org/2003/role/terseLabel"));
            // Generic element labels are kept apart from concept labels, so this concept has none.
            Assert.Empty(taxonomy.GetElementLabelByHref(href));
        }

        [Fact]
        public void GenericLabelsAreChosenByLanguageRoleAndLinkRole()
        {
            var taxonomy = Sample.Load();
            var nodes = taxonomy.FindElementsOfType<DefinitionNodeType>(taxonomy.GetTaxonomyLinkByRole(Sample.TableRole));
            // Item1 is the node, which has the id; Item2.Item1 is cast to IHrefElement to get its
            // href.
            var x1 = ((IHrefElement)nodes.Single(p => p.Item1.id == "x1").Item2.Item1).href;
            var table = ((IHrefElement)Assert.Single(taxonomy.FindElementsOfType<tabletype>(taxonomy.GetTaxonomyLinkByRole(Sample.TableRole))).Item2.Item1).href;

            Assert.Equal(new[] { "Продажи по регионам" }, taxonomy.GetElementLabelByHref(table));
            Assert.Equal(new[] { "Sales by region" }, taxonomy.GetElementLabelByHref(table, "en"));
            Assert.Equal(new[] { "010" }, taxonomy.GetElementLabelByHref(x1, "ru", "http://www.eurofiling.info/xbrl/role/rc-code"));
            // GetLabelByHref finds the node's generic label without being told which kind of label
            // it is.
            Assert.Equal(new[] { "На отчётную дату" }, taxonomy.GetLabelByHref(x1));
            // Naming the table's link role finds nothing, so the node's label must sit under a
            // different link role.
            Assert.Empty(taxonomy.GetLabelByHref(x1, linkrole: Sample.TableRole));
            Assert.Empty(taxonomy.GetConceptLabelByHref(x1));

            // The regions table is labelled in its own linkbase, through a locator "#t_regions".
            var regions = ((IHrefElement)Assert.Single(taxonomy.FindElementsOfType<tabletype>(taxonomy.GetTaxonomyLinkByRole("http://www.example.com/role/regions-table"))).Item2.Item1).href;
            Assert.Equal(new[] { "Регионы" }, taxonomy.GetElementLabelByHref(regions));
        }

        [Fact]
        public void LinkbaseFilterKeepsARejectedLinkbaseUnread()
        {
            // Any linkbase whose href contains "-lab" is never read, which drops the label
            // linkbases.
            var taxonomy = new TaxonomyXBRL { AddressChanger = new TaxonomyCache(Sample.Folder), LinkbaseFilter = href => !href.Contains("-lab") };
            taxonomy.LoadEP(Sample.EntryPoint);

            Assert.NotEmpty(taxonomy.GetTaxonomyLinkByRole(Sample.TableRole));
            // Table links still load, but the concept has no labels left.
            Assert.Empty(taxonomy.GetConceptLabelByHref(taxonomy.GetConceptByQname(Sample.Dict("Revenue")).href));
        }

        [Fact]
        public void AMissingFileAtAnHttpAddressIsNamedByItsLocalPath()
        {
            var taxonomy = new TaxonomyXBRL { AddressChanger = new TaxonomyCache(Sample.Folder) };

            var error = Assert.Throws<FileNotFoundException>(() => taxonomy.LoadEP("http://www.example.com/dict/missing.xsd"));

            // The http address is turned into a local path: the cache folder, then the host, then
            // each path segment.
            Assert.Equal("Не найден файл таксономии " + Path.Combine(Sample.Folder, "www.example.com", "dict", "missing.xsd"), error.Message);
        }
    }
}
