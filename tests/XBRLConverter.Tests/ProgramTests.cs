/*
 * Tests of the command-line entry point, with Program.Main run in process and its console output
 * captured. Given a folder and an entry schema, the program lists the table roles with their
 * labels. Given a role as a third argument, it prints that table's model as XML. The tests also
 * check that a trailing separator on the folder does not change the output, and check the exit
 * code and standard error for a missing file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using XBRLConverter.XML.xbrl_org_2014_table_model;
using Xunit;

namespace XBRLConverter.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Swaps Console.Out and Console.Error for string writers and restores them in finally, so
        /// the console is put back and the captured text is handed out even when Main throws.
        /// </summary>
        private static int Run(out string output, out string error, params string[] args)
        {
            var stdout = new StringWriter();
            var stderr = new StringWriter();
            var oldOut = Console.Out;
            var oldError = Console.Error;
            Console.SetOut(stdout);
            Console.SetError(stderr);
            try
            {
                return Program.Main(args);
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
                output = stdout.ToString();
                error = stderr.ToString();
            }
        }

        [Fact]
        public void WithoutARoleTheProgramListsTheTablesByName()
        {
            var code = Run(out var output, out _, Sample.Folder, Sample.EntryPoint);

            Assert.Equal(0, code);
            // Each line holds a role, a tab and the table label; RemoveEmptyEntries drops the
            // empty piece after the last newline.
            Assert.Equal(new[] { Sample.TableRole + "\tПродажи по регионам", "http://www.example.com/role/regions-table\tРегионы" },
                output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void WithARoleTheProgramWritesItsTableModel()
        {
            var code = Run(out var output, out _, Sample.Folder, Sample.EntryPoint, Sample.TableRole);

            Assert.Equal(0, code);
            // The whole output must deserialize as one tableModel; its table has 3 items, and
            // TableModelTests reads x, y and z header items from the same table.
            var model = (tableModel)new XmlSerializer(typeof(tableModel)).Deserialize(new StringReader(output));
            Assert.Equal("Продажи по регионам", model.tableSet.Single().label.Single().Value);
            Assert.Equal(3, model.tableSet.Single().table.Single().Items.Length);
        }

        [Fact]
        public void AFolderWrittenWithATrailingSlashGivesTheSameOutput()
        {
            // Runs once with no role and once with the regions role, and compares the whole output
            // of each pair.
            foreach (var role in new[] { new string[0], new[] { "http://www.example.com/role/regions-table" } })
            {
                Run(out var plain, out _, new[] { Sample.Folder, Sample.EntryPoint }.Concat(role).ToArray());
                Run(out var slashed, out _, new[] { Sample.Folder + Path.DirectorySeparatorChar, Sample.EntryPoint }.Concat(role).ToArray());
                Assert.Equal(plain, slashed);
            }
        }

        [Fact]
        public void AMissingFileIsReportedOnStandardErrorWithExitCode1()
        {
            var missing = Path.Combine(Sample.Folder, "missing.xsd");

            // The missing schema lies inside the sample folder; nothing may reach standard output,
            // and standard error must name the full path.
            var code = Run(out var output, out var error, Sample.Folder, missing);

            Assert.Equal(1, code);
            Assert.Empty(output);
            Assert.Contains("Не найден файл таксономии " + missing, error);
        }
    }
}
