namespace ZALRELIN.Tapioca.Linkbase
{
	/// <summary>
	/// Contains common attributes for different types of link elements
	/// </summary>
	public abstract class ExtendedLinkElement
	{
		/// <summary>
		/// ExtendedLinkElement is the base for locators and resources; the subclasses say which
		/// kind they are through IsLocator and IsResource.
		/// </summary>
		private string localName;
		private string namespaceUri;
		private string label;
		private string role;
		private string title;
		private string id;
		private string extendedLinkRole;
		private string documentSource;

		/// <summary>
		/// Common attributes
		/// <param name="label">Label of link element</param>
		/// <param name="documentSource">Source file</param>
		/// </summary>
		public ExtendedLinkElement(string label, string documentSource)
		{
			// Only the label and source are fixed here; the other fields stay null until set
			// through their properties.
			this.label = label;
			this.documentSource = documentSource;
		}

		// Read only properties
		public abstract bool IsLocator();
		public abstract bool IsResource();

		// Read/write properties
		public string NamespaceUri { get { return this.namespaceUri; } set { this.namespaceUri = value; } }
		public string LocalName { get { return this.localName; } set { this.localName = value; } }
		public string Label { get { return this.label; } set { this.label = value; } }
		public string Role { get { return this.role; } set { this.role = value; } }
		public string Title { get { return this.title; } set { this.title = value; } }
		public string ExtendedLinkRole { get { return this.extendedLinkRole; } set { this.extendedLinkRole = value; } }
		public string Id { get { return this.id; } set { this.id = value; } }
		/// <summary>
		/// DocumentSource has no setter, so it can only be set through the label constructor and is
		/// null after the protected one.
		/// </summary>
		public string DocumentSource { get { return this.documentSource; } }

		/// <summary>
		/// protected constructor
		/// </summary>
		protected ExtendedLinkElement()
		{
		}
	}
}
