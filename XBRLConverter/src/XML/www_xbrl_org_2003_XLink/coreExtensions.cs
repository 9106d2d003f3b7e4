/*
 * Adds XBRL XLink attributes to the XLink resource and arc base types, so XmlSerializer reads and
 * writes id on resources and use, order and priority on arcs. Each property simply stores to and
 * returns its backing field.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using XBRLConverter.XML.www_w3_org_1999_xlink;
using XBRLConverter.XML.www_xbrl_org_2003_XLink;

namespace XBRLConverter.XML.www_xbrl_org_2003_XLink
{
    [System.Serializable]
    [XmlType(Namespace = "http://www.xbrl.org/2003/XLink")]
    public partial class resourceType : resourceTypeXlink
    {
        /// <summary>
        /// While null, XmlSerializer leaves the id attribute out of the output.
        /// </summary>
        private string idField;

        public resourceType()
        {
        }

        [XmlAttribute("id")]
        public string id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://www.xbrl.org/2003/XLink")]
    public partial class arcType : arcTypeXlink
    {
        /// <summary>
        /// A decimal keeps fractional order values such as 1.5 exact when they round-trip through
        /// the order attribute.
        /// </summary>
        private decimal orderField;
        private useEnum useField;
        private int priorityField;

        public arcType()
        {
        }

        [XmlAttribute("use")]
        public useEnum use
        {
            get { return this.useField; }
            set { this.useField = value; }
        }

        [XmlAttribute("order")]
        public decimal order
        {
            get { return this.orderField; }
            set { this.orderField = value; }
        }

        [XmlAttribute("priority")]
        public int priority
        {
            get { return this.priorityField; }
            set { this.priorityField = value; }
        }
    }
}
