/*
 * Contract: settable TaxonomyPath plus a string-to-string ChangeHttpAddressesToLocal method.
 */
namespace XBRLConverter.Taxonomy
{
    public interface IAddressChanger
    {
        string TaxonomyPath { get; set; }
        string ChangeHttpAddressesToLocal(string xsdPath);
    }
}
