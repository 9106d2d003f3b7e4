using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using ZALRELIN.Tapioca.Taxonomy;
using ZALRELIN.Tapioca.Formula;
using ZALRELIN.Tapioca.Linkbase;
using ZALRELIN.Tapioca.Utilities;
using System.Linq;
using System.Xml.Linq;
using System.Threading; //To change Culture
using System.Globalization; //To set CultureInfo
using Saxon.Api;
using ZALRELIN.Tapioca.Formula.Filters;

namespace ZALRELIN.Tapioca.Instance
{	
	/// <summary>
	/// An XBRL instance document.
	/// </summary>	
	public class InstanceDocument : XbrlDocument
	{
		private XdmNode xdmNode;

		public XElement XbrlRootElement { get; private set; }
		public string Path { get; private set; }
		public Dictionary<string, XdmNode> ContextsXdmNode { get; internal set; }
		public List<Context> Contexts { get; internal set; }
		public List<Fact> Facts { get; internal set; }
		public List<Unit> Units { get; internal set; }
		public List<ExtendedLink> FootnoteLinks { get; internal set; }
		public XdmNode ThisXdmNode { get { return xdmNode;} set { xdmNode = value; } }

		/// <summary>
		/// Instance document constructor
		/// </summary>
		/// <param name="xbrlDocument">The parsed instance document</param>
		/// <param name="resolver">The Xml URL resolver to use when fetching taxonomy files</param>
		/// <param name="loader">The Xml schema taxonomy loader for loading taxonomy files</param>
		/// <param name="xsdPointEntryFullName">XsdPointEntry name</param>
		/// <param name="dts">Access to the dts class</param>
		public InstanceDocument(XbrlDocument xbrlDocument, XmlUrlResolver resolver, TaxonomyReader.TaxonomyLoader loader, string xsdPointEntryFullName, DTS dts)
		{
			// The culture is forced to invariant on the calling thread so that numbers parsed
			// later (such as arc order and weight) read "1.5" the same way on every machine; the
			// setting stays in place after the constructor returns.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			this.Path = xbrlDocument.PathFile;
			FileName = xbrlDocument.FileName;
			PathFile = xbrlDocument.PathFile;
			ThisXDocument = xbrlDocument.ThisXDocument;
			targetNamespace = xbrlDocument.ThisXDocument.Root.Name.NamespaceName;
			namespaceManager = xbrlDocument.ThisXDocument.CreateNamespaceManager();
			XbrlRootElement = xbrlDocument.ThisXDocument.Root;
			DocType = ThisXDocument.Root.Name.LocalName;
			
			//Getting xdmnode for more modularity with other systems
			XmlNode xmlNode = ThisXDocument.Root.GetXmlNode();
			Processor processor = new Processor();
			#pragma warning disable 0618
			// The Saxon tree is built from an XmlNode copy of the root, so later edits to
			// ThisXDocument do not show up in ThisXdmNode.
			ThisXdmNode = processor.NewDocumentBuilder().Build(xmlNode);
			#pragma warning restore 0618
								
			// With no DTS supplied this instance becomes the entry point and loads its own
			// taxonomy; otherwise it attaches itself to the given DTS.
			if(dts == null)
			{
				//Initializes the values Dict of the formula Lib in the case of loading an only instance that may follow a previous execution
				ExplicitDimensionFilter.Dict_Dim_Defaul = null;
				// These static caches are shared across loads, so they are reset here so that data
				// from a previous run is not reused for a new taxonomy.
				ExplicitDimensionFilter.Dict_Concept = null;
				ExplicitDimensionFilter.Dict_Inher = null;
				Filter.ClearVariableSetDict();

				//To load the taxonomy, the entry point must be one of the schemaRef elements
				string baseUri = this.GetBase();

				XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
				string schemaLocation = (string)ThisXDocument.Root.Attribute(xsi + "schemaLocation") ?? string.Empty;
				// Falls back to an empty string when the root has no xsi:noNamespaceSchemaLocation.
				string noNamespaceSchemaLocation = (string)ThisXDocument.Root.Attribute(xsi + "noNamespaceSchemaLocation") ?? string.Empty;
				string baseRoot = ThisXDocument.Root.BaseUri;
			
				Dts = new DTS(this, resolver, loader, xsdPointEntryFullName, baseUri, 
				              schemaLocation, noNamespaceSchemaLocation, baseRoot, this.FileName);
			}
			else
			{
				// The shared DTS is pointed back at this instance before it is stored, so the DTS
				// and the document refer to each other.
				dts.Instance = this;
				Dts = dts;
			}
		}

		/// <summary>
		/// Get the base attribute from the schemaRef element
		/// </summary>
		/// <returns>The base attribute value or empty string if it doesn't exist</returns>
		public string GetBase()
		{
			// First() throws when the root has no schemaRef child, so an instance without one
			// cannot get past this call.
			XElement schemaRef = ThisXDocument.Root.Elements().Where(c => c.Name.LocalName.Equals("schemaRef")).First();

			// When the "xml" prefix is not mapped, the empty namespace is used, so an unqualified
			// "base" attribute is read instead of xml:base.
			var xml = NamespaceManager.LookupNamespace("xml") ?? string.Empty;
			XNamespace attName = xml;
			string baseUri = (string)schemaRef.Attribute(attName + "base") ?? string.Empty;
			return baseUri;
		}

		/// <summary>
		/// Instance document constructor
		/// </summary>
		/// <param name="instanceFilename">Filename of the xbrl instance to load</param>
		/// <param name="resolver">The Xml URL resolver to use when fetching taxonomy files</param>
		public InstanceDocument(string instanceFilename, XmlUrlResolver resolver)
			: base(null, instanceFilename, string.Empty, string.Empty, resolver)
		{
			// This repeats the culture setting of the other constructor, so both load paths parse
			// numbers the same way.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Path = System.IO.Path.GetDirectoryName(instanceFilename);
			this.XbrlRootElement = ThisXDocument.Root;
			Dts = new DTS(this, resolver);
		}

		/// <summary>
		/// Get Context by context id
		/// </summary>
		/// <param name="contextId">Context id for iteration</param>
		/// <returns>Context class for the specified context id from the contexts list</returns>
		public Context GetContext(string contextId)
		{
			// This is a linear scan that returns the first match, so with duplicate ids only the
			// earliest context is found; ReadContexts must run first or Contexts is null.
			foreach(Context c in this.Contexts)
			{
				if(c.Id == contextId)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Get Unit by unit id
		/// </summary>
		/// <param name="unitId">Unit id for iteration</param>
		/// <returns>Unit class for the specified unit id from the units list</returns>
		public Unit GetUnit(string unitId)
		{
		    // As with GetContext, this returns the first unit with a matching id, or null;
		    // ReadUnits must have run first.
		    foreach ( Unit u in Units )
		    {
		        if ( u.Id == unitId )
		        {
		            return u;
		        }
		    }
		    return null;
		}

		/// <summary>
		/// Search for a namespace of an element called else in the target namespace in the Taxonomy Extension Schemas
		/// </summary>
		/// <param name="namespaceTarget">The namespace of the element</param>
		/// <returns>Return the taxonomy schema if exists; otherwise null</returns>
		public TaxonomySchema GetXbrlSchemaForNamespace(string namespaceTarget)
		{
			// An empty namespace returns null immediately rather than matching a schema that
			// declares no target namespace.
			if(namespaceTarget.Length == 0)
				return null;

			foreach(TaxonomySchema ts in this.Dts.TaxonomySchemas)
			{
				if( ts.TargetNamespace.Equals(namespaceTarget) )
				{
					return ts;
				}
			}
			return null;
		}

		/// <summary>
		/// Step through the parsed Xml document to extract the contexts
		/// </summary>
		internal void ReadContexts()
		{
		    Contexts = new List<Context>();
		    foreach ( XElement e in ThisXDocument.Root.Elements().Where(c => c.Name.LocalName.Equals("context")) )
		    {
		        Contexts.Add(new Context(this, e, Dts));
		    }
		}

		/// <summary>
		/// Step through the parsed Xml document to extract the Xdm Nodes of contexts
		/// </summary>
		public void ReadContextsXdmNode()
		{
			ContextsXdmNode = new Dictionary<string, XdmNode>();
			
			// The Saxon tree is rebuilt here with the DTS processor only when neither constructor
			// built one.
			if(ThisXdmNode == null)
			{
				XmlNode xmlNode = ThisXDocument.Root.GetXmlNode();
				ThisXdmNode = Dts.DtsProcessor.NewDocumentBuilder().Build(xmlNode);
			}
			
			// The first child of the document node is the xbrl root element.
			XdmNode root = ThisXdmNode.EnumerateAxis(XdmAxis.Child).GetFirst<XdmNode>();
			
			#pragma warning disable 0618
			var xdmNodesContext = root.EnumerateAxis(XdmAxis.Child, new QName("http://www.xbrl.org/2003/instance", "context"));
			#pragma warning restore 0618
			
			while(xdmNodesContext.MoveNext())
			{
				XdmNode xdmNodeContext = (XdmNode)xdmNodesContext.Current;
				var xdmNodesContextAtt = xdmNodeContext.EnumerateAxis(XdmAxis.Attribute);
				
				while(xdmNodesContextAtt.MoveNext())
				{
					XdmNode xdmNodeContextAtt = (XdmNode)xdmNodesContextAtt.Current;
					if(xdmNodeContextAtt.NodeName.LocalName.Equals("id"))
					{
						// Dictionary.Add throws on a repeated context id, so duplicate ids in the
						// instance stop this method.
						ContextsXdmNode.Add(xdmNodeContextAtt.StringValue, xdmNodeContext);
						// Only the first attribute whose local name is "id" is used, whatever its
						// namespace.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Step through the parsed Xml document to extract the facts
		/// </summary>
		internal void ReadFacts()
		{
		    Facts = new List<Fact>();
		    foreach ( XElement e in ThisXDocument.Root.Elements() )
		    {
		        //We don't parse the facts from the documentInfo, xsiLocations, or whatever we can't identify an element for
		        Fact f = Fact.Create(this, e, Dts);
		        // Fact.Create returns null for elements it cannot map to a fact, so those elements
		        // are skipped.
		        if ( f != null )
		        {
		            Facts.Add(f);
		        }
		    }
		}

		/// <summary>
		/// Step through the parsed Xml document to extract the Units
		/// </summary>
		internal void ReadUnits()
		{
		    Units = new List<Unit>();
		    foreach ( XElement e in ThisXDocument.Root.Elements().Where(c => c.Name.LocalName.Equals("unit")) )
		    {
		        Units.Add(new Unit(e, Dts));
		    }
		}

		/// <summary>
		/// Step through the parsed Xml document to extract the footnote links
		/// </summary>
		internal void ReadFootnoteLinks()
		{
		    FootnoteLinks = new List<ExtendedLink>();
		    foreach ( XElement e in ThisXDocument.Root.Elements().Where(c => c.Name.LocalName.Equals("footnoteLink")) )
		    {
		        // Each footnote link keeps a reference to the root element and this document.
		        FootnoteLinks.Add(new ExtendedLink(e, XbrlRootElement, this));
		    }
		}
	}
}
