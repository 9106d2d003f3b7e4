using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace XBRLConverter.Utilities
{
    public static class MyExtensions
    {
        private static readonly Regex _variableReference = new Regex(@"\$((?:[\p{L}_][\p{L}\p{Nd}._\-]*:)?[\p{L}_][\p{L}\p{Nd}._\-]*)");

        /// <summary>
        /// The labels as the table model writes them.
        /// </summary>
        public static XML.xbrl_org_2014_table_model.labeltype[] getTMLabels(this List<Taxonomy.Table.Label> labels)
        {
            return labels.Select(p => new XML.xbrl_org_2014_table_model.labeltype() { Value = p.Value, lang = p.Lang, role = p.Role, source = p.Source.ToString() }).ToArray();
        }

        /// <summary>
        /// Names of the variables an XPath expression references, each once, in order of
        /// appearance: "$par:a + $b" gives "par:a", "b".
        /// </summary>
        public static List<string> GetVaribles(this string expression)
        {
            return _variableReference.Matches(expression).Cast<Match>().Select(p => p.Groups[1].Value).Distinct().ToList();
        }

        /// <summary>
        /// The prefix of a qualified name, "" when it has none.
        /// </summary>
        public static string GetPrefix(this string qname)
        {
            int colon = qname.IndexOf(':');
            return colon < 0 ? string.Empty : qname.Substring(0, colon);
        }

        /// <summary>
        /// The local part of a qualified name.
        /// </summary>
        public static string GetLocalName(this string qname)
        {
            return qname.Substring(qname.IndexOf(':') + 1);
        }
    }
}
