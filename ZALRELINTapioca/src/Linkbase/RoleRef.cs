/*
 * Holds a roleRef entry: the href pointing to a role definition, the role URI and the owning
 * document. The href is split at '#' into a schema part and an id part.
 */
using System;
using System.Reflection;
using log4net;
using ZALRELIN.Tapioca.Utilities;

namespace ZALRELIN.Tapioca.Linkbase
{
    [Serializable]
    public class RoleRef
    {
        internal string href;
        internal string schemaUri;
        internal string id;
        internal string roleUri;
        private XbrlDocument parentDocument;

        internal XbrlDocument ParentDocument
        {
            get { return parentDocument; }
            set { parentDocument = value; }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RoleRef()
        {
        }

        public RoleRef(XbrlDocument document, string hrefArg, string uriArg)
        {
            {
                log.Debug("Creating ArcRoleRef: " + uriArg + "-" + hrefArg);
                href = hrefArg;
                // href must be assigned first because both helpers split it. An href without '#'
                // makes the constructor throw XbrlException.
                schemaUri = GetSchemaName();
                id = GetId();
                roleUri = uriArg;
                parentDocument = document;
            }
        }

        internal String GetSchemaName()
        {
            // For "schema.xsd#role1" the tokens are "schema.xsd" and "role1". This method returns
            // the first and GetId the second; any further '#' pieces are ignored.
            string[] tokens = href.Split('#');
            if (tokens.Length < 2)
            {
                throw new XbrlException("Can't split href: " + href);
            }
            return tokens[0];
        }

        public String GetId()
        {
            string[] tokens = href.Split('#');
            if (tokens.Length < 2)
            {
                throw new XbrlException("Can't split href: " + href);
            }
            return tokens[1];
        }

        internal String GetHref()
        {
            return href;
        }

        /// <summary>
        /// A relative or absolute path to the ArcRoleRef element.
        /// </summary>
        /// <param name="s">The relative or absolute path to the role.</param>
        internal void SetHref(string s)
        {
            // Changing href here does not recompute schemaUri or id, which the constructor
            // derived.
            href = s;
        }

        }

}
