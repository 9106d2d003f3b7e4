/*
 * Tests of the sample taxonomy's dimensional rules and of the value restrictions on its concepts.
 * Each test loads a fresh taxonomy through Sample.Load and picks concepts and members by their
 * dict-namespace QNames. It then asserts the results of CheckDimensionalyValid, the effective
 * members of a hypercube dimension, and Restrictions.Check together with its ErrorInfo and Info
 * texts. Every expected result depends on the files under the sample data folder, so a change to
 * that data changes what these assertions must state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using XBRLConverter.Taxonomy.Dimension;
using Xunit;

namespace XBRLConverter.Tests
{
    public class DimensionAndRestrictionTests
    {
        [Fact]
        public void CheckDimensionalyValidFollowsTheDomainsTheClosedCubeTheExcludingCubeAndTheDefault()
        {
            var taxonomy = Sample.Load();
            var primaryItems = taxonomy.Dimensions.PrimaryItems;
            var revenue = taxonomy.GetConceptByQname(Sample.Dict("Revenue"));
            var contract = new DimensionTypedMember(Sample.Dict("ContractAxis"), "2018-001");
            // Local helper that builds an explicit RegionAxis member, so the cases below differ
            // only in the region and in any extra dimension they add.
            DimensionMember Region(string member) => new DimensionExplicitMember(Sample.Dict("RegionAxis"), Sample.Dict(member));

            // SaintPetersburg together with a contract value is the valid combination; each case
            // after it breaks one rule.
            Assert.True(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("SaintPetersburg"), contract }));
            // Kazan lies in the domain of the notAll cube, which its targetRole link gives.
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("Kazan"), contract }));
            // A member used with the channel axis elsewhere in this file is given here as a region
            // and is refused on RegionAxis.
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("ChannelOnline"), contract }));
            // A third dimension, ChannelAxis, is refused for Revenue even with a valid region and
            // contract.
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("Moscow"), contract,
                new DimensionExplicitMember(Sample.Dict("ChannelAxis"), Sample.Dict("ChannelOnline")) }));
            // With the region left out the check still passes, which the test name puts down to
            // the default.
            Assert.True(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { contract }));
            // Without the typed contract member the check fails, unlike the case above where the
            // region was the one left out.
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("Moscow") }));
            // Assets with no members at all is valid.
            Assert.True(primaryItems.CheckDimensionalyValid(taxonomy.GetConceptByQname(Sample.Dict("Assets")), new List<DimensionMember>()));

            // Liabilities has the same cube open: an extra dimension passes.
            Assert.True(primaryItems.CheckDimensionalyValid(taxonomy.GetConceptByQname(Sample.Dict("Liabilities")), new List<DimensionMember> { Region("Moscow"), contract,
                new DimensionExplicitMember(Sample.Dict("ChannelAxis"), Sample.Dict("ChannelOnline")) }));
            // Equity, below Liabilities through a targetRole link that labels it otherwise, has the cube too.
            Assert.False(primaryItems.CheckDimensionalyValid(taxonomy.GetConceptByQname(new XmlQualifiedName("Equity", "http://www.example.com/ext")), new List<DimensionMember> { Region("Moscow") }));
        }

        [Fact]
        public void MembersBelowTheFirstLevelKeepTheirDimension()
        {
            var taxonomy = Sample.Load();
            var revenue = taxonomy.GetConceptByQname(Sample.Dict("Revenue"));
            // Takes the SalesTable cube among the cubes of Revenue's single primary item entry;
            // Single throws if Revenue has no entry or more than one.
            var cube = taxonomy.Dimensions.PrimaryItems.FindPI(revenue).Single().Hypercubes.Single(p => p.HCConcept.Qname == Sample.Dict("SalesTable"));

            var regions = (HypercubeExplicitDimension)cube.HypercubeDimensions[Sample.Dict("RegionAxis")];
            // Kazan lies below Volga, as the fVolgaTree filter test shows, and it must still
            // report RegionAxis as its dimension.
            Assert.Equal(Sample.Dict("RegionAxis"), regions.EffectiveMembers[Sample.Dict("Kazan")].DimensionQname);
        }

        [Fact]
        public void RestrictionsOfAComplexTypeReportEveryViolation()
        {
            var restrictions = Sample.Load().GetConceptByQname(Sample.Dict("ClientCode")).Restrictions;

            // AB12 matches the letter branch and its length of 4 is within bounds, so ErrorInfo
            // stays empty.
            Assert.True(restrictions.Check("AB12"));
            Assert.Equal("", restrictions.ErrorInfo);
            Assert.False(restrictions.Check("a"));
            // "a" breaks both the pattern and the minimum length of 3, and both messages are
            // joined in one ErrorInfo, the pattern message first.
            Assert.Equal("Значение не соответствует шаблону: ^(?:[A-Z]{2}\\d+|\\d{3})$, Значение меньше допусимой длины: 3", restrictions.ErrorInfo);
            // The whole value must match one branch of the pattern.
            Assert.True(restrictions.Check("123"));
            // X123 has only one letter before the digits and is not three digits alone, so neither
            // branch matches.
            Assert.False(restrictions.Check("X123"));
            // AB12345 matches the pattern but is 7 characters long, above the maximum of 6, so
            // only the length message is left in ErrorInfo.
            Assert.False(restrictions.Check("AB12345"));
            Assert.Equal("Значение больше допусимой длины: 6", restrictions.ErrorInfo);
        }

        [Fact]
        public void RestrictionsOfASimpleTypeAreReadToo()
        {
            var restrictions = Sample.Load().GetConceptByQname(Sample.Dict("ContractId")).Restrictions;

            // The simple type fixes the length at 7, so 2018-01 passes and the 6-character 2018-1
            // fails.
            Assert.Equal("Требуемая длина: 7", restrictions.Info);
            Assert.True(restrictions.Check("2018-01"));
            Assert.False(restrictions.Check("2018-1"));
        }
    }
}
