/*
 * Tests of helper classes: dependency ordering and cycle detection in Graph, round trips of
 * SerializableList through a file, and the MultiMap and DictionaryMap collections, which create an
 * empty list when an unknown key is read. Graphs are built from "from>to" strings. All vertices
 * are added before any edge, because edges refer to their vertices by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZALRELIN.Tapioca.Taxonomy;
using ZALRELIN.Tapioca.Utilities;

namespace XBRLConverter.Tests
{
    public class TapiocaUtilitiesTests
    {
        /// <summary>
        /// Each string must contain one '&gt;': the strings are split once to collect distinct
        /// vertex names and again to add the edges, and a string without '&gt;' makes the second
        /// split's index 1 throw.
        /// </summary>
        private static Graph BuildGraph(params string[] edges)
        {
            var graph = new Graph();
            foreach (var name in edges.SelectMany(e => e.Split('>')).Distinct())
                graph.addVertex(new Vertex(name));
            foreach (var edge in edges)
                graph.addEdge(edge.Split('>')[0], edge.Split('>')[1]);
            return graph;
        }

        [Fact]
        public void DependencyResolvePutsEveryDependencyBeforeItsDependents()
        {
            var graph = BuildGraph("report>sales", "report>totals", "totals>sales", "sales>dict");
            // No vertex has this name, so no edge is added.
            graph.addEdge("report", "missing");
            var resolved = new List<Vertex>();
            var unresolved = new List<Vertex>();

            // Only the vertices reachable from report are resolved: four names, and the edge to
            // "missing" plays no part.
            graph.DependencyResolve(graph.vertices().First(v => v.name == "report"), ref resolved, ref unresolved, false);

            var order = resolved.Select(v => v.name).ToList();
            Assert.Equal(4, order.Count);
            // For each edge the destination must come first, so dict comes before sales, sales
            // before totals, and report comes last.
            foreach (var vertex in graph.vertices())
                foreach (var edge in vertex.outEdges)
                    Assert.True(order.IndexOf(edge.destination.name) < order.IndexOf(vertex.name), edge.source.name + " > " + edge.destination.name);
            Assert.Empty(unresolved);
        }

        [Fact]
        public void DependencyResolveThrowsOnACycleNamingBothVertices()
        {
            var graph = BuildGraph("a>b", "b>c", "c>a");
            var resolved = new List<Vertex>();
            var unresolved = new List<Vertex>();

            // Starting at a, the walk passes b and c and reaches a again; the message names the
            // closing edge c --> a.
            var error = Assert.Throws<XbrlException>(() => graph.DependencyResolve(graph.vertices().First(v => v.name == "a"), ref resolved, ref unresolved, false));

            Assert.Contains("c --> a", error.Message);
        }

        [Fact]
        public void SerializableListSavedToAFileLoadsBackTheSameItems()
        {
            // A unique temporary name; finally deletes the file even when an assertion fails.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var list = new SerializableList<ExistenceAssertionEvaluationLogLine>
                {
                    new ExistenceAssertionEvaluationLogLine { ConceptName = "dict:Revenue", Date = "2018-12-31", MessageText = "Нет факта" },
                    new ExistenceAssertionEvaluationLogLine { ConceptName = "dict:Assets", VariableSetAssertionId = "ea1" }
                };
                list.SaveToFile(file);

                var loaded = new SerializableList<ExistenceAssertionEvaluationLogLine>();
                loaded.LoadFromFile(file);

                // Compares the four fields as tuples, in order; the second line leaves Date and
                // MessageText unset and must load back the same way.
                Assert.Equal(list.Select(l => (l.ConceptName, l.Date, l.MessageText, l.VariableSetAssertionId)),
                             loaded.Select(l => (l.ConceptName, l.Date, l.MessageText, l.VariableSetAssertionId)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SerializableListRefusesAnEmptyFileName()
        {
            var list = new SerializableList<string> { "a" };

            // Assert.Throws<Exception> requires exactly the type Exception, not a subclass of it.
            var error = Assert.Throws<Exception>(() => list.SaveToFile(""));

            Assert.Contains("Не задано название файла", error.Message);
        }

        [Fact]
        public void MultiMapGathersValuesUnderTheirKeyAndAddsAnUnknownKeyOnRead()
        {
            var map = new MultiMap<string>();
            var key = Tuple.Create("role", "arcrole", "from", "to");
            // Tuples built separately with equal parts hit the same key, because Tuple compares by
            // value; the repeated x is stored once, so the key ends with x and y only.
            map.Add(key, "x");
            map.Add(Tuple.Create("role", "arcrole", "from", "to"), "y");
            map.Add(key, "x");

            Assert.Equal(new[] { "x", "y" }, map[key].OrderBy(v => v));

            var unknown = Tuple.Create("other", "", "", "");
            // Reading an unknown key returns an empty collection and adds that key to Keys.
            Assert.Empty(map[unknown]);
            Assert.Contains(unknown, map.Keys);
        }

        [Fact]
        public void DictionaryMapGathersValuesUnderTheirKeyTakesASetListAndAddsAnUnknownKeyOnRead()
        {
            var map = new DictionaryMap<int>();
            map.Add("a", 1);
            // Unlike MultiMap, DictionaryMap keeps the duplicate 1.
            map.Add("a", 1);
            map.Add("b", 2);

            Assert.Equal(new[] { 1, 1 }, map["a"]);
            // The setter replaces the whole list for b.
            map["b"] = new List<int> { 3 };
            Assert.Equal(new[] { 3 }, map["b"]);

            Assert.Empty(map["c"]);
            // c is present only because it was read above.
            Assert.Equal(new[] { "a", "b", "c" }, map.Keys.OrderBy(k => k));
        }
    }
}
