using System;
using System.IO;
using System.Xml.Serialization;
using XBRLConverter.Taxonomy;
using XBRLConverter.Taxonomy.Table;
using XBRLConverter.XML.xbrl_org_2014_table_model;

namespace XBRLConverter
{
    /// <summary>
    /// XBRLConverter &lt;taxonomy folder&gt; &lt;entry point&gt; [&lt;table role URI&gt;]: without a role it
    /// lists the tables of the taxonomy, one a line (role, then name); with a role it writes the
    /// table model of that role.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || args.Length > 3)
            {
                Console.Error.WriteLine("Использование: XBRLConverter <папка таксономии> <точка входа> [<роль таблицы>]");
                return 1;
            }
            try
            {
                // The folder must be absolute: hrefs are resolved with the working directory
                // switched to each linkbase's own folder. TaxonomyCache adds its own separator.
                TaxonomyXBRL taxonomy = new TaxonomyXBRL() { AddressChanger = new TaxonomyCache(Path.TrimEndingDirectorySeparator(Path.GetFullPath(args[0]))) };
                taxonomy.LoadEP(args[1]);
                InformationProvider provider = new InformationProvider() { Taxonomy = taxonomy };

                if (args.Length == 2)
                {
                    foreach (var table in provider.ListTables)
                        Console.WriteLine("{0}\t{1}", table.Item1, table.Item2);
                }
                else
                {
                    tableModel model = new SModel(provider, args[2]).GetTM();
                    new XmlSerializer(typeof(tableModel)).Serialize(Console.Out, model);
                    Console.WriteLine();
                }
                return 0;
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is ArgumentException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
