/*
 * Shared fixture for the tests: it locates the sample taxonomy next to the test binaries, loads it
 * through a TaxonomyCache rooted at that folder, and builds xs:date values and dict-namespace
 * QNames. Load builds a new TaxonomyXBRL on every call, so each test gets its own instance to set
 * parameters on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using XBRLConverter.Expression;
using XBRLConverter.Taxonomy;
using Xunit;

// Locator and Concept switch the process's working directory while they resolve hrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XBRLConverter.Tests
{
    /// <summary>
    /// The sample taxonomy of tests/data/sample, loaded the way the program loads it.
    /// </summary>
    internal static class Sample
    {
        /// <summary>
        /// Resolved against AppContext.BaseDirectory, so data/sample must be present in the test
        /// output folder.
        /// </summary>
        public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "data", "sample");
        public static readonly string EntryPoint = Path.Combine(Folder, "ep.xsd");
        public const string SalesRole = "http://www.example.com/role/sales";
        /// <summary>
        /// The role that holds the sales table; SalesRole above has no table, which
        /// ARoleWithoutTablesIsRefused relies on.
        /// </summary>
        public const string TableRole = "http://www.example.com/role/sales-table";
        public static readonly XmlQualifiedName RefPeriodEnd = new XmlQualifiedName("refPeriodEnd", "http://www.example.com/par");

        public static TaxonomyXBRL Load()
        {
            var taxonomy = new TaxonomyXBRL { AddressChanger = new TaxonomyCache(Folder) };
            taxonomy.LoadEP(EntryPoint);
            return taxonomy;
        }

        public static XPath2Value Date(TaxonomyXBRL taxonomy, string date)
        {
            // Puts the text into an xs:date constructor and evaluates it against the taxonomy's
            // empty instance with no variables; the text must be a lexical date such as
            // 2020-06-30.
            return XPath2ExpressionFactory.Instance.GetExpression("xs:date('" + date + "')")
                .EvaluateExpression(XPath2ExpressionContextFactory.Instance.GetExpressionContext(taxonomy.EmptyInstanceDocument), new List<IExpressionVariable>());
        }

        public static XmlQualifiedName Dict(string name)
        {
            // Every concept, axis and member of the sample lives in this namespace, so tests pass
            // only the local name.
            return new XmlQualifiedName(name, "http://www.example.com/dict");
        }
    }
}
