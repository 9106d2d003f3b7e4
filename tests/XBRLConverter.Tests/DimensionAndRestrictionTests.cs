using System.Collections.Generic;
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
            DimensionMember Region(string member) => new DimensionExplicitMember(Sample.Dict("RegionAxis"), Sample.Dict(member));

            Assert.True(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("SaintPetersburg"), contract }));
            // Kazan lies in the domain of the notAll cube, which its targetRole link gives.
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("Kazan"), contract }));
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("ChannelOnline"), contract }));
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("Moscow"), contract,
                new DimensionExplicitMember(Sample.Dict("ChannelAxis"), Sample.Dict("ChannelOnline")) }));
            Assert.True(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { contract }));
            Assert.False(primaryItems.CheckDimensionalyValid(revenue, new List<DimensionMember> { Region("Moscow") }));
            Assert.True(primaryItems.CheckDimensionalyValid(taxonomy.GetConceptByQname(Sample.Dict("Assets")), new List<DimensionMember>()));
        }

        [Fact]
        public void RestrictionsOfAComplexTypeReportEveryViolation()
        {
            var restrictions = Sample.Load().GetConceptByQname(Sample.Dict("ClientCode")).Restrictions;

            Assert.True(restrictions.Check("AB12"));
            Assert.Equal("", restrictions.ErrorInfo);
            Assert.False(restrictions.Check("a"));
            Assert.Equal("Значение не соответствует шаблону: ^[A-Z]{2}\\d+$, Значение меньше допусимой длины: 3", restrictions.ErrorInfo);
            Assert.False(restrictions.Check("AB12345"));
            Assert.Equal("Значение больше допусимой длины: 6", restrictions.ErrorInfo);
        }

        [Fact]
        public void RestrictionsOfASimpleTypeAreReadToo()
        {
            var restrictions = Sample.Load().GetConceptByQname(Sample.Dict("ContractId")).Restrictions;

            Assert.Equal("Требуемая длина: 7", restrictions.Info);
            Assert.True(restrictions.Check("2018-01"));
            Assert.False(restrictions.Check("2018-1"));
        }
    }
}
