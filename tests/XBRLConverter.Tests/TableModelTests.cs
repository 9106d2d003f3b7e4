/*
 * Tests of SModel, which builds the table model for one role of the sample taxonomy; the results
 * are read back through the generated XML classes. Helpers pick the single header group of an axis
 * and flatten its rows and cell constraints into short strings, so each assertion compares plain
 * arrays. The tests cover how rule nodes nest and span, rollup padding, open aspects repeated
 * under each column, relationship nodes, parameters passed to the model, and a role that has no
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBRLConverter.Taxonomy;
using XBRLConverter.Taxonomy.Table;
using XBRLConverter.XML.xbrl_org_2014_table;
using XBRLConverter.XML.xbrl_org_2014_table_model;
using Xunit;

namespace XBRLConverter.Tests
{
    public class TableModelTests
    {
        private const string RegionsRole = "http://www.example.com/role/regions-table";
        /// <summary>
        /// Prefix for aspect and member names as the model writes them: the namespace, a colon,
        /// then the local name.
        /// </summary>
        private const string Dict = "http://www.example.com/dict:";

        private static SModel Model(string role)
        {
            return new SModel(new InformationProvider { Taxonomy = Sample.Load() }, role);
        }

        private static grouptype Axis(tableModel model, axistype axis)
        {
            // Single at each step: the model must hold one table set with one table, one headers
            // item for the axis and one group in it, or the call throws.
            return model.tableSet.Single().table.Single().Items.Cast<headerstype>().Single(p => p.axis == axis).group.Single();
        }

        /// <summary>
        /// "labels span", with " rollup" or " empty" for padding cells.
        /// </summary>
        private static string[] Row(grouptype group, int row)
        {
            // For example, a cell labelled Итого and 030 that spans 2 becomes "Итого|030 2", and a
            // rollup padding cell with no label becomes " 2 rollup".
            return group.header[row].cell.Select(c => string.Join("|", c.label.Select(l => l.Value)) + " " + c.span + (c.rollup ? " rollup" : "") + (c.emptyNode ? " empty" : "")).ToArray();
        }

        private static string[] Constraints(headerCelltype cell)
        {
            // Each constraint becomes tag:aspect=value, where the value is the inner text of all
            // its nodes run together; an untagged constraint starts with a colon.
            return cell.constraint.Select(c => c.tag + ":" + c.aspect + "=" + string.Concat(c.value.Any.Select(n => n.InnerText))).ToArray();
        }

        [Fact]
        public void XAxisNestsTheRuleNodesPadsTheTotalAndProjectsTheRegionsUnderEachColumn()
        {
            var x = Axis(Model(Sample.TableRole).GetTM(), axistype.x);

            Assert.Equal(new[] { "Периоды" }, x.label.Select(l => l.Value));
            // Row 0 spans 4 + 2 = 6 columns, matching the six region cells of row 2; the total has
            // no child rule node, so a rollup cell pads row 1 beneath it.
            Assert.Equal(new[] { "Период 4", "Итого|030 2" }, Row(x, 0));
            Assert.Equal(new[] { "На отчётную дату|010 2", "На предыдущую дату|020 2", " 2 rollup" }, Row(x, 1));
            // The two open regions are repeated under each of the three columns of row 1,
            // including the rollup column.
            Assert.Equal(Enumerable.Repeat(new[] { "Регион - Москва 1", "Регион - Санкт-Петербург 1" }, 3).SelectMany(p => p), Row(x, 2));
            Assert.All(x.header[1].cell, c => Assert.Equal(Dict + "RegionAxis", c.childNodeOpenAspectName));
            // Labels of the repeated region cells come from the processor rather than from the
            // definition.
            Assert.All(x.header[2].cell, c => Assert.Equal("processor", c.label.Single().source));
            Assert.Equal("ru", x.header[0].cell[1].label[1].lang);
        }

        [Fact]
        public void RuleNodesAndExpandedAspectNodesCarryTheirConstraints()
        {
            var x = Axis(Model(Sample.TableRole).GetTM(), axistype.x);

            // The root node adds no constraint; 010 constrains the period, and 020 adds an
            // untagged channel member and a period tagged prev.
            Assert.Empty(x.header[0].cell[0].constraint);
            Assert.Equal(new[] { ":period=2018-12-31" }, Constraints(x.header[1].cell[0]));
            Assert.Equal(new[] { ":" + Dict + "ChannelAxis=" + Dict + "ChannelOnline", "prev:period=2017-12-31" }, Constraints(x.header[1].cell[1]));
            // The period value is held as an element named instant rather than as text.
            Assert.Equal("instant", x.header[1].cell[0].constraint[0].value.Any.Single().LocalName);
            Assert.Equal(new[] { ":" + Dict + "RegionAxis=" + Dict + "SaintPetersburg" }, Constraints(x.header[2].cell[1]));
            // An expanded region cell names the open aspect it came from.
            Assert.Equal(Dict + "RegionAxis", x.header[2].cell[1].nodeOpenAspectName);
        }

        [Fact]
        public void RelationshipNodesExpandIntoTheNetworkTheyName()
        {
            var sales = Model(Sample.TableRole).GetTM();
            var regions = Model(RegionsRole).GetTM();

            var balance = Axis(sales, axistype.y);
            Assert.Equal(new[] { "Баланс 3" }, Row(balance, 0));
            Assert.Equal(new[] { "Активы 1", "Обязательства 1", "Капитал 1" }, Row(balance, 1));
            // Each concept cell of the balance tree constrains the concept aspect to its own
            // concept.
            Assert.Equal(new[] { ":concept=" + Dict + "Liabilities" }, Constraints(balance.header[1].cell[1]));

            var roots = Axis(regions, axistype.x);
            Assert.Equal(new[] { "Баланс 1" }, Row(roots, 0));
            // The regions table's x axis yields a single header row, holding the root alone.
            Assert.Single(roots.header);

            var domain = Axis(regions, axistype.y);
            Assert.Equal(new[] { "Все регионы 3" }, Row(domain, 0));
            Assert.Equal(new[] { "Москва 1", "Санкт-Петербург 1", "Поволжье 1" }, Row(domain, 1));
            // Each domain member constrains RegionAxis; Volga is the third child.
            Assert.Equal(new[] { ":" + Dict + "RegionAxis=" + Dict + "Volga" }, Constraints(domain.header[1].cell[2]));
        }

        [Fact]
        public void ParametersHandedToTheModelReplaceTheValuesOfItsTaxonomy()
        {
            var other = Sample.Load();
            var refPeriodEnd = other.GetParameterByQname(Sample.RefPeriodEnd);
            refPeriodEnd.SetValue(Sample.Date(other, "2020-06-30"));

            // Given a parameter from another loaded taxonomy set to 2020-06-30, the model uses
            // that date and derives 2019-06-30 for prev, instead of 2018-12-31 and 2017-12-31.
            var model = new SModel(new InformationProvider { Taxonomy = Sample.Load() }, Sample.TableRole, new List<Parameter> { refPeriodEnd });

            var x = Axis(model.GetTM(), axistype.x);
            Assert.Equal(new[] { ":period=2020-06-30" }, Constraints(x.header[1].cell[0]));
            Assert.Equal("prev:period=2019-06-30", Constraints(x.header[1].cell[1])[1]);
        }

        [Fact]
        public void EachAxisKeepsItsOpenAspectNodes()
        {
            var model = Model(Sample.TableRole);

            var z = Axis(model.GetTM(), axistype.z);
            Assert.Equal(new[] { "2018-01-01 - 2018-12-31 1", "2017-12-31 1" }, Row(z, 0));
            // A duration period runs its start and end dates together in the flattened constraint
            // text.
            Assert.Equal(new[] { ":period=2018-01-012018-12-31" }, Constraints(z.header[0].cell[0]));

            // Open aspect nodes are kept per axis: RegionAxis on x, none on y, and period on z.
            Assert.Equal(new[] { Dict + "RegionAxis" }, model.GetListOpenAspectNodes(Taxonomy.Table.Axis.x).Select(p => p.AspectName));
            Assert.Empty(model.GetListOpenAspectNodes(Taxonomy.Table.Axis.y));
            Assert.Equal(new[] { "period" }, model.GetListOpenAspectNodes(Taxonomy.Table.Axis.z).Select(p => p.AspectName));
        }

        [Fact]
        public void ARoleWithoutTablesIsRefused()
        {
            // SalesRole holds no table, so the constructor throws an ArgumentException whose
            // message names the role.
            var error = Assert.Throws<ArgumentException>(() => Model(Sample.SalesRole));

            Assert.Contains(Sample.SalesRole, error.Message);
        }
    }
}
