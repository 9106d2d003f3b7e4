/*
 * Wraps an XBRL reference resource, setting Id to the xlink:label value and reading its role and
 * its xml:lang culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using log4net;

namespace ZALRELIN.Tapioca.Linkbase
{
    public class Reference : Resource
    {
        public string ReferenceText { get; private set; }

        public CultureInfo Culture { get; private set; }

        internal Reference(XElement referenceElement, string label, string linkbaseSource, ExtendedLink extendedLink)
            : base(referenceElement, label, linkbaseSource, extendedLink)
        {
            Id = label;

            // Only the text of the first child element is kept. With no children, ReferenceText
            // stays null.
            if (referenceElement.Elements().Count() > 0)
            {
                ReferenceText = referenceElement.Elements().ElementAt(0).Value;
            }

            XNamespace xlink = referenceElement.GetNamespaceOfPrefix("xlink");
            Role = (string)referenceElement.Attribute(xlink + "role") ?? string.Empty;

            XNamespace xml = referenceElement.GetNamespaceOfPrefix("xml");
            string cultureString = (string)referenceElement.Attribute(xml + "lang") ?? string.Empty;
            // Nothing catches here, so an unknown culture name throws out of this constructor and
            // out of ExtendedLink's resource reading.
            Culture = new CultureInfo(cultureString);
        }
    }
}
