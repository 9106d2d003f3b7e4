/*
 * Wraps an XBRL label resource, taking its text, its xlink:role and the culture named by xml:lang.
 * The xlink:label value passed in also becomes its Id.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using log4net;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Linkbase
{
    public class Label: Resource
    {
        public string Text { get; private set; }

        public CultureInfo Culture { get; private set; }

        internal Label(XElement labelElement, string label, string linkbaseSource, ExtendedLink extendedLink, DTS dts)
            : base(labelElement, label, linkbaseSource, extendedLink)
        {
            Id = label;
            Text = labelElement.Value;

            XNamespace xlink = labelElement.GetNamespaceOfPrefix("xlink");
            Role = (string)labelElement.Attribute(xlink + "role") ?? string.Empty;

            XNamespace xml = labelElement.GetNamespaceOfPrefix("xml");
            string cultureString = (string)labelElement.Attribute(xml + "lang") ?? string.Empty;
            // A missing or empty xml:lang gives the invariant culture. An unknown culture name is
            // logged, marks the DTS linkbases as not validated and leaves Culture null, without
            // stopping construction.
            try
            {
                Culture = new CultureInfo(cultureString);
            }
            catch (CultureNotFoundException ce)
            {
                log.Error("Validation error on create linkbase", ce);
                dts.ValidatedLinkbases = false;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
    

}
