/*
 * Tree node for one taxonomy file; FullName joins the stored bare file name and absolute
 * directory.
 */
using System.IO;

namespace XBRLConverter.Taxonomy
{
    public class TaxonomyFile : GenericElement
    {
        string _fileName;
        string _directoryName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = Path.GetFileName(value); }
        }

        public string DirectoryName
        {

            get { return _directoryName; }
            // Keeps only the directory part of the full path, so C:\tx\sub gives C:\tx while
            // C:\tx\sub\ gives C:\tx\sub. Relative values resolve against the current directory at
            // the time of setting.
            set { _directoryName = Path.GetDirectoryName(Path.GetFullPath(value)); }
        }

        public string FullName
        {
            get { return Path.Combine(DirectoryName, FileName); }
        }

        public TaxonomyFile(TaxonomyXBRL taxonomy, string fileName, string directoryName) : base(taxonomy, null)
        {
            FileName = fileName;
            DirectoryName = directoryName;
        }
    }
}
