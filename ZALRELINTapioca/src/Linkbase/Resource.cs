/*
 * Base for every resource inside an extended link. It keeps the source element, its text content,
 * the owning link, and the id and role attributes, and it supplies the two keys IndexedList uses.
 * Label and Reference overwrite Id and Role after this constructor runs.
 */
using System.Linq;
using System.Xml.Linq;
using ZALRELIN.Tapioca.Utilities;

namespace ZALRELIN.Tapioca.Linkbase
{
    public class Resource : ExtendedLinkElement, IIndexable
    {
        #region IIndexable Members

        int IIndexable.IdIndexable
        {
            get { return resourceIndex; }
        }

        /// <summary>
        /// The label's hash code is the name key. ExtendedLink looks resources up by this key and
        /// then checks the label text itself.
        /// </summary>
        int IIndexable.NameIndexable
        {
            get { return Label.GetHashCode(); }
        }

        #endregion

        public XElement ResourceXElement
        {
            get { return resourceXElement; }
            set { resourceXElement = value; }
        }

        public virtual string Lang
        {
            get { return lang; }
            set { lang = value; }
        }

        public virtual string Content
        {
            get { return content; }
            set { content = value; }
        }

        public ExtendedLink ExtendedLinkParent
        {
            get { return extendedLinkParent; }
            set { extendedLinkParent = value; }
        }

        /// <summary>
        /// Each new resource takes the next value of a counter shared by all instances. The first
        /// gets 0, the next 1, and so on across every link read in the process.
        /// </summary>
        int resourceIndex = GlobalResourceIndex++;
        private string lang;
        private string content;
        private XElement resourceXElement;
        private static int GlobalResourceIndex;
        private ExtendedLink extendedLinkParent;

        public Resource(XElement element, string label, string documentSource, ExtendedLink extendedLink) : base(label, documentSource)
        {
            extendedLinkParent = extendedLink;
            resourceXElement = element;
            LocalName = element.Name.LocalName;
            NamespaceUri = element.Name.NamespaceName;
            Content = element.Value;

            // Attributes are matched by local name in any namespace. A missing id or role becomes
            // an empty string.
            XAttribute idAttribue = element.HasAttributes
                                         ? element.Attributes().FirstOrDefault(attr => attr.Name.LocalName.Equals("id"))
                                         : null;
            XAttribute roleAttribue = element.HasAttributes
                                         ? element.Attributes().FirstOrDefault(attr => attr.Name.LocalName.Equals("role"))
                                         : null;
            Id = idAttribue != null ? idAttribue.Value : "";
            Role = roleAttribue != null ? roleAttribue.Value : "";
        }

        public override bool IsLocator()
        {
            return false;
        }

        public override bool IsResource()
        {
            return true;
        }
    }
}
