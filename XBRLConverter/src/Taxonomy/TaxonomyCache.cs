/*
 * Maps taxonomy addresses onto a local folder named by TaxonomyPath. ChangeHttpAddressesToLocal is
 * the public IAddressChanger entry point. The private helpers build paths under the running
 * assembly's directory or resolve relative paths against TaxonomyPath.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;

namespace XBRLConverter.Taxonomy
{
    public class TaxonomyCache : IAddressChanger
    {
        public string TaxonomyPath { get; set; }

        public TaxonomyCache(string taxonomyPath)
        {
            this.TaxonomyPath = taxonomyPath;

        }

        private string GetActualPath(string xsdPath)
        {
            xsdPath = HttpUtility.UrlDecode(xsdPath);

            if (xsdPath.StartsWith("http"))
            {
                xsdPath = ChangeHttpAddressesToLocal(xsdPath);   
            }             

            // The part of the path from TaxonomyPath onward is appended to the assembly's
            // directory with no separator added; a path without TaxonomyPath throws.
            int txmFolderPos = xsdPath.IndexOf(TaxonomyPath);

            if (txmFolderPos < 0)
                throw new Exception("Невозможно найти файл в загружаемой таксономии" + xsdPath);

            var location = Assembly.GetExecutingAssembly().Location;
            var executablePath = Path.GetDirectoryName(location) + xsdPath.Substring(txmFolderPos);

            return executablePath;
        }

        public string ChangeHttpAddressesToLocal(string xsdPath)
        {
            if (xsdPath.StartsWith("http"))
            {
                xsdPath = xsdPath.Replace("http://", TaxonomyPath + "\\");
            }
            return xsdPath;
        }


        private string GetPathForFile(string relativePath)
        {
            if (relativePath.StartsWith("http"))
                return relativePath;
            else if (TaxonomyPath == null)
                return relativePath;
            else  
            {
                Uri uri;

                if (TaxonomyPath.StartsWith("http"))
                {
                    uri = new Uri(new Uri(TaxonomyPath), relativePath);
                    return uri.AbsoluteUri;
                }
                else
                {
                    // TaxonomyPath acts as a base URI, so its last segment is dropped unless it
                    // ends with a separator, e.g. C:\tx\root.xsd with sub/a.xsd gives
                    // C:\tx\sub\a.xsd.
                    uri = new Uri(new Uri(TaxonomyPath), relativePath);
                    return uri.LocalPath;
                }

            }
        }
    }
}
