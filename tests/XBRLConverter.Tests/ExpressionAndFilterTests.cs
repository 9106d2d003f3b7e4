/*
 * Tests of parameters, of XPath evaluation through InformationProvider, of open aspect lists, of
 * dimension filters and of how MemberModel is built, all against the sample taxonomy. Parameters
 * are changed with SetValue and ClearValue on a loaded taxonomy and read back through GetValue or
 * EvaluateExpression. Values set after the first evaluation are not seen until RefreshParameters
 * is called. Filters are found by resource id in the table role link and checked against explicit
 * and typed dimension aspects built by hand.
 */
using System.Linq;
using System.Xml;
using XBRLConverter.Taxonomy;
using XBRLConverter.Taxonomy.Aspect;
using XBRLConverter.Taxonomy.Filters;
using Xunit;

namespace XBRLConverter.Tests
{
    public class ExpressionAndFilterTests
    {
        private static readonly XmlQualifiedName RefPeriodEnd = Sample.RefPeriodEnd;
        /// <summary>
        /// Parameter whose value comes one year before refPeriodEnd: 2018-12-31 gives 2017-12-31,
        /// and 2020-06-30 gives 2019-06-30.
        /// </summary>
        private static readonly XmlQualifiedName PrevPeriodEnd = new XmlQualifiedName("prevPeriodEnd", "http://www.example.com/par");

        [Fact]
        public void AParameterSelectUsesAnotherParameterAndSetValueOverridesIt()
        {
            var taxonomy = Sample.Load();
            var refPeriodEnd = taxonomy.GetParameterByQname(RefPeriodEnd);
            var prevPeriodEnd = taxonomy.GetParameterByQname(PrevPeriodEnd);

            // With refPeriodEnd left at its taxonomy value of 2018-12-31, prevPeriodEnd is a year
            // earlier.
            Assert.Equal("2017-12-31", prevPeriodEnd.GetValue().ToString());

            refPeriodEnd.SetValue(Sample.Date(taxonomy, "2020-06-30"));
            Assert.Equal("2019-06-30", prevPeriodEnd.GetValue().ToString());

            // ClearValue drops the set value, so prevPeriodEnd goes back to following the taxonomy
            // value.
            refPeriodEnd.ClearValue();
            Assert.Equal("2017-12-31", prevPeriodEnd.GetValue().ToString());
        }

        [Fact]
        public void EvaluateExpressionBindsParametersUntilRefreshParameters()
        {
            var taxonomy = Sample.Load();
            var provider = new InformationProvider { Taxonomy = taxonomy };

            // 2017-12-31 plus one day gives 2018-01-01; by the test name, this first evaluation
            // binds the parameter values.
            Assert.Equal("2018-01-01", provider.EvaluateExpression("$par:prevPeriodEnd + xs:dayTimeDuration('P1D')"));
            Assert.Equal("true", provider.EvaluateExpression("1 = 1"));

            taxonomy.GetParameterByQname(RefPeriodEnd).SetValue(Sample.Date(taxonomy, "2020-06-30"));
            // A value set after that binding is not seen: the expression still yields the old
            // 2018-12-31.
            Assert.Equal("2018-12-31", provider.EvaluateExpression("$par:refPeriodEnd"));

            // After RefreshParameters the next evaluation picks up the current value, here one set
            // just after the refresh, and string() returns it as text.
            provider.RefreshParameters();
            taxonomy.GetParameterByQname(RefPeriodEnd).SetValue(Sample.Date(taxonomy, "2021-03-31"));
            Assert.Equal("2021-03-31", provider.EvaluateExpression("string($par:refPeriodEnd)"));
        }

        [Fact]
        public void GetOpenAspectsListsPeriodsDomainMembersAndATypedValue()
        {
            var provider = new InformationProvider { Taxonomy = Sample.Load() };

            // Period aspects are labelled start - end for a duration and as a single date for an
            // instant, in exactly this order.
            Assert.Equal(new[] { "2018-01-01 - 2018-12-31", "2017-12-31" }, provider.GetOpenAspects("period", null).Select(p => p.Aspect.Labels.Single()));

            // RegionAxis lists Moscow, SaintPetersburg and Volga, in this order; Kazan and
            // AllRegions do not appear.
            var regions = provider.GetOpenAspects("http://www.example.com/dict:RegionAxis", null).Select(p => (AspectExplicitDimension)p.Aspect);
            Assert.Equal(new[] { "Moscow", "SaintPetersburg", "Volga" }, regions.Select(p => p.QnameModel.Qname.Name));

            // The typed dimension yields exactly one aspect, which carries its dimension and the
            // dict:ContractId element that holds the typed value.
            var contract = (AspectTypedDimension)Assert.Single(provider.GetOpenAspects("http://www.example.com/dict:ContractAxis", null)).Aspect;
            Assert.Equal(Sample.Dict("ContractAxis"), contract.Dimension);
            Assert.Equal("ContractId", contract.XmlElementValue.LocalName);
            Assert.Equal("http://www.example.com/dict", contract.XmlElementValue.NamespaceURI);
        }

        [Fact]
        public void DimensionFiltersCheckTheDimensionAndExplicitMembersDirectlyOrAlongTheNetwork()
        {
            var taxonomy = Sample.Load();
            var provider = new InformationProvider { Taxonomy = taxonomy };
            // Each variable resource in the table role link is cast to Filter and keyed by its id;
            // the cast throws for a resource that is not a Filter, and ToDictionary throws on a
            // duplicate id.
            var filters = taxonomy.FindElementsOfType<XML.xbrl_org_2008_variable.resourcetype>(taxonomy.GetTaxonomyLinkByRole(Sample.TableRole))
                .ToDictionary(p => p.Item1.id, p => (Filter)p.Item2.Item1);
            // Builds an explicit aspect for the given dimension and member and asks the named
            // filter whether it matches.
            bool Check(string filter, string dimension, string member) =>
                filters[filter].CheckAspect(new AspectExplicitDimension(provider, Sample.Dict(dimension), false, Sample.Dict(member), null));

            // fVolga matches one member on one dimension: the same member on ChannelAxis fails.
            Assert.True(Check("fVolga", "RegionAxis", "Volga"));
            Assert.False(Check("fVolga", "RegionAxis", "Kazan"));
            Assert.False(Check("fVolga", "ChannelAxis", "Volga"));

            // fAllRegions accepts members below AllRegions but not AllRegions itself.
            Assert.True(Check("fAllRegions", "RegionAxis", "Kazan"));
            Assert.True(Check("fAllRegions", "RegionAxis", "Moscow"));
            Assert.False(Check("fAllRegions", "RegionAxis", "AllRegions"));

            // fVolgaTree accepts Volga and Kazan below it, but not Moscow, which lies outside that
            // branch.
            Assert.True(Check("fVolgaTree", "RegionAxis", "Volga"));
            Assert.True(Check("fVolgaTree", "RegionAxis", "Kazan"));
            Assert.False(Check("fVolgaTree", "RegionAxis", "Moscow"));

            var contract = new XmlDocument().CreateElement("dict", "ContractId", "http://www.example.com/dict");
            contract.InnerText = "2018-01";
            // The typed filter checks the dimension as well as the value: the same element under
            // RegionAxis fails.
            Assert.True(filters["fContract"].CheckAspect(new AspectTypedDimension(provider, Sample.Dict("ContractAxis"), false, contract, null)));
            Assert.False(filters["fContract"].CheckAspect(new AspectTypedDimension(provider, Sample.Dict("RegionAxis"), false, contract, null)));
            // The test of the filter, string-length(.) = 7, refuses the value "test".
            contract.InnerText = "test";
            Assert.False(filters["fContract"].CheckAspect(new AspectTypedDimension(provider, Sample.Dict("ContractAxis"), false, contract, null)));
            // An explicit aspect on the typed dimension is refused as well.
            Assert.False(Check("fContract", "ContractAxis", "Moscow"));
        }

        [Fact]
        public void AMemberModelWithoutAQnameTakesItsExpressionOrVariableAndRefusesNeither()
        {
            // One of the expression or the variable is enough when no qname is given; with all
            // three arguments null the constructor throws ArgumentNullException.
            Assert.Equal("$member", new MemberModel(null, "$member", null).QnameExpression);
            Assert.Equal("member", new MemberModel(null, null, "member").Variable);
            Assert.Throws<System.ArgumentNullException>(() => new MemberModel(null, null, null));
        }
    }
}
