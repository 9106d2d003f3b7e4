/*
 * Arc turns one XLink arc element into typed fields: arc role, from and to labels, order, weight,
 * priority, use and dimensional flags. Its constructor finds the locators that the from and to
 * labels name in the parent extended link. Override and prohibition checks all go through
 * IsEquivalentRelationship, which needs the same source, target and extended link role plus
 * matching non-XLink attributes, with numbers and booleans normalized first. ArcRoleRef splits a
 * schema href at '#' into schema name and id. Both classes turn arc role URIs into ArcRole values
 * through the static GetArcRole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Core;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;
using ZALRELIN.Tapioca.Utilities;
using ZALRELIN.Tapioca.Taxonomy;

namespace ZALRELIN.Tapioca.Linkbase
{
	/// <summary>
	/// A single arc within a linkbase
	/// </summary>
	public class Arc : IIndexable, IEquatable<ArcRoleRef>, IEquatable<ArcRoleType>
	{
		/// <summary>
		/// Shared by every Arc; used to report malformed arcrole and targetRole URIs found while
		/// parsing.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private XElement arcElement;
		private ExtendedLink extendedLinkParent;
		private string localName;
		private string namespaceUri;
		private decimal weight;
		private decimal order;
		private int priority;
		private string title;
		private string fromId;
		private string toId;
		/// <summary>
		/// Stays null when the arcrole attribute is missing or is not an absolute URI, because the
		/// Uri constructor then throws and the catch below keeps going.
		/// </summary>
		private Uri arcRole;	//This attribute has string type in the ArcRoleRefs
		private string extendedLinkRole;

		//An arc might have multiple From/To/Locators. The individual ones are stored here in FromLocator/ToLocator
		private Locator fromLocator;
		private Locator toLocator;
		private Resource toResource;
		private string useAttribute;
		/// <summary>
		/// Raw attribute sequence of the element, kept so that HasSameAttributes on another arc can
		/// read this arc's attributes.
		/// </summary>
		private IEnumerable<XAttribute> attributes;
		private Uri targetRole;
		private string contextElement;
		private string summable;
		private string usable;
		private string closed;
		/// <summary>
		/// Cached result of GetArcRole for arcRole, so role comparisons do not repeat the string
		/// switch.
		/// </summary>
		private ArcRole roleType;
		
		/// <summary>
		/// Both index keys are the arc's hash code, built from link role, element name, arcrole, to
		/// and from, so arcs that agree on those five values share a key.
		/// </summary>
		int IIndexable.IdIndexable { get { return GetHashCode(); } }
		int IIndexable.NameIndexable { get { return GetHashCode(); } }

		public XElement ArcElement { get { return this.arcElement; } set { this.arcElement = value; } }
		public ExtendedLink ExtendedLinkParent { get { return this.extendedLinkParent; } set { this.extendedLinkParent = value; } }
		
		// Read/write properties
		public string LocalName { get { return this.localName; } set { this.localName = value; } }
		public string NamespaceUri { get { return this.namespaceUri; } set { this.namespaceUri = value; } }
		public decimal Weight { get { return this.weight; } set { this.weight = value; } }
		public decimal Order { get { return this.order; } set { this.order = value; } }
		public int Priority { get { return this.priority; } set { this.priority = value; } }
		public string Title { get { return this.title; } set { this.title = value; } }
		public string FromId { get { return this.fromId; } set {this.fromId = value; } }
		public string ToId { get { return this.toId; } set {this.toId = value; } }
		/// <summary>
		/// Setting the URI also refreshes the cached RoleType, keeping the two consistent.
		/// </summary>
		public Uri ArcRole { get { return this.arcRole; } set { this.arcRole = value; roleType = GetArcRole(this.arcRole.AbsoluteUri); } }
		public string ExtendedLinkRole { get { return this.extendedLinkRole; } set { this.extendedLinkRole = value; } }
		public Locator FromLocator { get { return this.fromLocator; } set { this.fromLocator = value; } }
		public Locator ToLocator { get { return this.toLocator; } set { this.toLocator = value; } }
		/// <summary>
		/// Filled by ResolveToLocators during construction, with at most one locator each.
		/// </summary>
		public List<Locator> FromLocators { get; private set; }
		public List<Locator> ToLocators { get; private set; }
		public Resource ToResource { get { return this.toResource; } set { this.toResource = value; } }
		/// <summary>
		/// Read-only from outside; set only from the use attribute while parsing, otherwise
		/// "optional".
		/// </summary>
		public virtual string UseAttribute { get { return useAttribute; } }
		public ArcRole RoleType { get { return roleType; } }
		public Uri TargetRole { get { return targetRole; } set { targetRole = value; } }
		public string ContextElement { get { return contextElement; } set { contextElement = value; } }
		
		public string Summable { get { return summable; } set { summable = value; } }
		public string Usable { get { return usable; } set { usable = value; } }
		public string Closed { get { return closed; } set { closed = value; } }


		// Create an arc from its XElement representation
		internal Arc(XElement arcElement, ExtendedLink extendedLink)
		{
			this.arcElement = arcElement;
			this.extendedLinkParent = extendedLink;
			ToLocators = new List<Locator>();
			FromLocators = new List<Locator>();
			this.localName = arcElement.Name.LocalName;
			this.namespaceUri = arcElement.Name.NamespaceName;
			// Needs the parent link's role to be set already, because the role is read through
			// AbsoluteUri here.
			this.extendedLinkRole = extendedLink.ExtendedLinkRole.AbsoluteUri;
			// Defaults taken when the attributes are absent: use "optional", priority 0, weight 0
			// and order 1.
			this.useAttribute = "optional";
			this.priority = 0;	// Priority defaults to 0
			this.weight = 0;	// Values default to 0 if not supplied in arc (overridden in calculated arcs where unspecified)
			this.order = 1;	// Order defaults to 1

			attributes = arcElement.Attributes();
			// Attributes are matched by local name only, so xlink:from and an unprefixed from both
			// land in the same branch, whatever their namespace.
			foreach (XAttribute att in arcElement.Attributes())
			{
				if (att.Name.LocalName.Equals("arcrole"))
				{
					try
					{
						// The Uri constructor rejects relative or malformed values; the catch logs
						// the error and marks the DTS linkbases as not validated instead of
						// failing the constructor.
						ArcRole = new Uri(att.Value);
						roleType = GetArcRole(att.Value);
					}
					catch (Exception e)
					{
						log.Error("Validation error on Uri:", e);
						extendedLinkParent.ParentDocument.Dts.ValidatedLinkbases = false;
					}
				}
				else if (att.Name.LocalName.Equals("title"))
				{
					Title = att.Value;
				}
				else if (att.Name.LocalName.Equals("from"))
				{
					FromId = att.Value;
				}
				else if (att.Name.LocalName.Equals("to"))
				{
					ToId = att.Value;
				}
				else if (att.Name.LocalName.Equals("order"))
				{
					// Decimal.Parse follows the thread culture and throws on non-numeric text;
					// that exception is not caught, so it leaves the constructor.
					Order = Decimal.Parse(att.Value);
				}
				else if (att.Name.LocalName.Equals("weight"))
				{
					Weight = Decimal.Parse(att.Value);
				}
				else if (att.Name.LocalName.Equals("use"))
				{
					useAttribute = att.Value;
				}
				else if (att.Name.LocalName.Equals("priority")) 
				{
					// int.Parse rejects values such as "1.0" or numbers outside the int range, and
					// that exception also leaves the constructor.
					priority = int.Parse(att.Value);
				}
				else if (att.Name.LocalName.Equals("targetRole"))
				{
					try
					{
						// Same handling as arcrole: a bad URI is logged, the linkbases are flagged
						// as not validated, and targetRole stays null.
						targetRole = new Uri(att.Value);
					}
					catch (Exception e)	
					{
						log.Error("Validation error on Uri:", e);
						extendedLinkParent.ParentDocument.Dts.ValidatedLinkbases = false;
					}
				}
				else if (att.Name.LocalName.Equals("summable"))
				{
					summable = att.Value;
				}
				else if (att.Name.LocalName.Equals("usable"))
				{
					usable = att.Value;
				}
				else if (att.Name.LocalName.Equals("closed"))
				{
					closed = att.Value;
				}
				else if (att.Name.LocalName.Equals("contextElement"))
				{
					contextElement = att.Value;
				}
			}	// end for each attribute

			// Runs only after the loop, since it needs both fromId and toId.
			ResolveToLocators();
		}
		
		private void ResolveToLocators()
		{
			// Requires both from and to attributes; if one is missing, that id is null and
			// GetHashCode throws. The hash codes are looked up in the name index of the parent
			// link's locator list.
			int fromKey = fromId.GetHashCode();
			int toKey = toId.GetHashCode();
			IndexedList<Locator> locators = extendedLinkParent.Locators;
			// A label that names a resource rather than a locator is not found here, and the
			// matching list stays empty.
			if(locators.ContainsKeyByName(fromKey))
			{
				Locator foundLocator = locators.GetItemByName(fromKey);
				FromLocators.Add(foundLocator);
			}
			if(locators.ContainsKeyByName(toKey))
			{
				Locator foundLocator = locators.GetItemByName(toKey);
				ToLocators.Add(foundLocator);
			}
		}
		
		/// <summary>
		/// Overriding needs both arcs to point at locators or both at resources, an equal or higher
		/// priority, and an equivalent relationship. Example: this arc has priority 0 and the other
		/// has 1 or 0; either way the result is true. With priority -1 it is false.
		/// </summary>
		public virtual bool IsOverriddenByArc(Arc overridingArc)
		{
			if (overridingArc.ToLocator != null && ToLocator != null)
			{
				if(overridingArc.Priority >= priority && IsEquivalentRelationship(overridingArc))
					return true;
			}
			else if (overridingArc.ToResource != null && ToResource != null)
			{
				if(overridingArc.Priority >= priority && IsEquivalentRelationship(overridingArc))
					return true;
			}
			return false;
		}
		
		public virtual bool IsProhibitedByArc(Arc prohibitingArc)
		{
			// The other arc must have use="prohibited", its priority must be at least this arc's,
			// and the relationship must be equivalent.
			return prohibitingArc.UseAttribute.Equals("prohibited") && prohibitingArc.Priority >= priority && IsEquivalentRelationship(prohibitingArc);
		}
		
		public virtual bool ProhibitsArc(Arc prohibitedArc)
		{
			// The reverse of IsProhibitedByArc: this arc does the prohibiting, so the other arc's
			// priority must be no higher than this one's.
			return useAttribute.Equals("prohibited") && prohibitedArc.Priority <= priority && IsEquivalentRelationship(prohibitedArc);
		}

		/// <summary>
		/// See 5.2.2 Arc Overriding (non-normative): specification 1.0 2003
		/// </summary>
		/// <param name="equivalentArc"></param>
		/// <returns>Determines if two arcs are equivalent</returns>
		public virtual bool IsEquivalentRelationship (Arc equivalentArc)
		{
			// Checks endpoints before attributes, so the costlier attribute comparison runs only
			// for arcs that link the same resources.
			return EqualSourceTarget(equivalentArc) && HasSameAttributes(equivalentArc);
		}
		
		/// <summary>
		/// See 5.2.2 Arc Overriding (non-normative): specification 1.0 2003
		/// </summary>
		/// <param name="arcToCompare"></param>
		/// <returns>Determines if two arcs have the same source/target</returns>
		public virtual bool EqualSourceTarget(Arc arcToCompare)
		{
            // The same instance is always equivalent to itself, whatever its locators hold.
            if ( this == arcToCompare )
            {
                return true;
            }

			// Locator targets are compared through the href resource ids of both ends plus the
			// extended link role.
			if (ToLocator != null && arcToCompare.ToLocator != null)
			{
				return FromLocator.HrefResourceId.Equals(arcToCompare.FromLocator.HrefResourceId)
					 && ToLocator.HrefResourceId.Equals(arcToCompare.ToLocator.HrefResourceId)
					 && extendedLinkRole.Equals(arcToCompare.ExtendedLinkRole);
			}
			else if (ToResource != null && arcToCompare.ToResource != null)
			{
				// Resource targets are compared by the resource label instead of a locator href.
				return FromLocator.HrefResourceId.Equals(arcToCompare.FromLocator.HrefResourceId)
					 && ToResource.Label.Equals(arcToCompare.ToResource.Label)
					 && extendedLinkRole.Equals(arcToCompare.ExtendedLinkRole);
			}
			// Reached when one arc points at a locator and the other at a resource, or when
			// neither has a target set.
			return false;
		}
	
		/// <summary>
		/// See 5.2.2 Arc Overriding (non-normative): specification 1.0 2003
		/// </summary>
		/// <param name="arcToCompare"></param>
		/// <returns>Determines if two arcs have the same attributes</returns>
		public virtual bool HasSameAttributes(Arc arcToCompare)
		{
			//Treating booleans specially. false and 0 are equals. true and 1 are equals.
			//The rest of the attributes must be the same, there are many of them in every arc and there may be order variations between
			//elements the from and to of an arc. That's why a massive comparison by hashing is impossible. We must go checking attribute by attribute

			IEnumerable<XAttribute> attributesToCompare = arcToCompare.attributes;
			// The use, priority and xlink attributes are left out of the comparison; the arc
			// elements themselves keep them.
			attributesToCompare = attributesToCompare.Where(a => !(a.Name.LocalName.Equals("use") || a.Name.LocalName.Equals("priority")));
			// Drops attributes in the XLink and xmlns namespaces, so from, to, arcrole and title
			// never take part in the comparison.
			attributesToCompare = attributesToCompare.Where(a => !(a.Name.NamespaceName.Equals("http://www.w3.org/1999/xlink") || a.Name.NamespaceName.Equals("http://www.w3.org/2000/xmlns")));
			// Removes namespace declarations in any form, including a default xmlns declaration.
			attributesToCompare = attributesToCompare.Where(a => !a.IsNamespaceDeclaration);
			
			// Turned into a list so the default order attribute can be appended below.
			List<XAttribute> attributesToCompareList = attributesToCompare.ToList();
			
			//Treating bool & int types attributes specially, except order
			IEnumerable<XAttribute> leftAttributes = this.arcElement.Attributes();
			// The same attributes are left out on this side.
			leftAttributes = leftAttributes.Where(a => !(a.Name.LocalName.Equals("use") || a.Name.LocalName.Equals("priority")));
			leftAttributes = leftAttributes.Where(a => !(a.Name.NamespaceName.Equals("http://www.w3.org/1999/xlink") || a.Name.NamespaceName.Equals("http://www.w3.org/2000/xmlns")));
			leftAttributes = leftAttributes.Where(a => !a.IsNamespaceDeclaration);
			
			List<XAttribute> leftAttributesList = leftAttributes.ToList();
			
			//Since order is not mandatory, will treat it specially. This means it's 1 by default
			//Adding the default order attribute if missing order attribute in both
			XAttribute orderAttr = new XAttribute("order", "1");
			// An arc without order is treated as order="1". So an arc with no order matches one
			// with order="1", but not one with order="2".
			if(IsMissingOrderAttribute(leftAttributes))
				leftAttributesList.Add(orderAttr);
			
			if(IsMissingOrderAttribute(attributesToCompare))
				attributesToCompareList.Add(orderAttr);
			
			//Comparing attributes with normalization of numeric and boolean values
			if(leftAttributesList.Count() != attributesToCompareList.Count())
				return false;
			
			foreach(XAttribute leftAttr in leftAttributesList) 
			{
				// The left value is normalized once, outside the inner loop.
				string leftAttrNormValue = NormalizeNumericValue(leftAttr);
				bool found = false;
				foreach(XAttribute rightAttr in attributesToCompareList) 
				{
					string rightAttrNormValue = NormalizeNumericValue(rightAttr);
					
					// A match needs the same local name, namespace and normalized value. For
					// example, order="1.0" and order="1" match only if their schema type lets
					// NormalizeNumericValue reduce both to the same text.
					if(leftAttr.Name.LocalName.Equals(rightAttr.Name.LocalName) 
					   && leftAttrNormValue.Equals(rightAttrNormValue)
					   && leftAttr.Name.NamespaceName.Equals(rightAttr.Name.NamespaceName))
					{
						found = true;
						break;
					}
				}
				// One unmatched left attribute is enough to make the arcs non-equivalent.
				if(!found)
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Since order is not mandatory, will treat it specially
		/// </summary>
		/// <returns>Boolean if missing order attributes in the given collection</returns>
		private bool IsMissingOrderAttribute(IEnumerable<XAttribute> attributesToCompare)
		{
			// Any attribute with local name "order" counts, whatever its namespace.
			foreach(XAttribute rightAttr in attributesToCompare)
			{
				if(rightAttr.Name.LocalName.Equals("order"))
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// If the value is numeric it needs to be normalized
		/// </summary>
		/// <returns>The normalized value</returns>
		private string NormalizeNumericValue(XAttribute attrToNormalize)
		{
			//Need to normalize numeric types
			string attrNormValue = attrToNormalize.Value;
			
			//Custom XBRL attributes caution
			if(attrToNormalize.Name.NamespaceName.Equals("http://www.xbrl.org/2003/linkbase"))
				return attrNormValue;
			
			//Content/XBRL attributes
			if(attrToNormalize.GetSchemaInfo() != null && attrToNormalize.GetSchemaInfo().SchemaType != null)
			{
				// Only attributes carrying schema info from a validated document get normalized;
				// otherwise the raw text is compared as written.
				switch(attrToNormalize.GetSchemaInfo().SchemaType.TypeCode)
    			{
        		case XmlTypeCode.Decimal:
        		    // "G29" drops trailing zeros, so decimal "1.50" and "1.5" both print as "1.5".
        		    attrNormValue = decimal.Parse(attrToNormalize.Value).ToString("G29");
        			break;
        		case XmlTypeCode.Double:
        			// Goes through double, so "1.0" and "1" both print as "1"; the text follows
        			// the thread culture.
        			attrNormValue = double.Parse(attrToNormalize.Value).ToString();
        			break;
        		case XmlTypeCode.Float:
        			attrNormValue = float.Parse(attrToNormalize.Value).ToString();
        			break;
        		case XmlTypeCode.Integer:
        			// Removes leading zeros and a plus sign, so "007" becomes "7". int.Parse
        			// throws for values outside the int range.
        			attrNormValue = int.Parse(attrToNormalize.Value).ToString();
        			break;
        		// Maps the lexical forms "1" and "0" onto "true" and "false", so that for example
        		// closed="1" matches closed="true".
        		case XmlTypeCode.Boolean: //comprehensive 1-true 0-false
        			if(attrToNormalize.Value.Equals("1"))
        				attrNormValue = "true";
        			if(attrToNormalize.Value.Equals("0"))
        				attrNormValue = "false";
        			break;
    			}
			}
			// Returned unchanged for types not listed in the switch and for attributes without
			// schema info.
			return attrNormValue;
		}

		/// <summary>
		/// Get a hash code representing the arc
		/// </summary>
		/// <returns>The hashcode</returns>
		public override int GetHashCode()
		{
			// Combines five values with the common multiply-by-31 pattern. Order, weight, priority
			// and use are left out, so arcs that differ only in those values hash the same.
			int hashCode = 1;
			hashCode = 31 * hashCode + extendedLinkRole.GetHashCode();
			hashCode = 31 * hashCode + this.arcElement.Name.GetHashCode();
			// Calls into arcRole, so it needs an arc whose arcrole was parsed as a valid URI.
			hashCode = 31 * hashCode + this.arcRole.GetHashCode();
			hashCode = 31 * hashCode + this.toId.GetHashCode();
			hashCode = 31 * hashCode + this.fromId.GetHashCode();
			return hashCode;
		}
		
		/// <summary>
		/// Exact, case-sensitive string match against known XBRL arc role URIs. Any other URI, such
		/// as a custom taxonomy role, gives arcRoleUnknown.
		/// </summary>
		public static ArcRole GetArcRole(string taxonomyRole)
		{
            switch ( taxonomyRole )
            {
                case "http://xbrl.org/arcrole/2008/element-label":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleElementLabel;
                case "http://xbrl.org/arcrole/2016/assertion-satisfied-severity":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleAssertionSatisfiedSeverity;
                case "http://xbrl.org/arcrole/2016/assertion-unsatisfied-severity":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleAssertionUnsatisfiedSeverity;
                case "http://xbrl.org/arcrole/2008/variable-set":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleVariableSet;
                case "http://xbrl.org/arcrole/2008/variable-set-precondition":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleVariableSetPrecondition;
                case "http://xbrl.org/arcrole/2010/assertion-satisfied-message":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleAssertionSatisfiedMessage;
                case "http://xbrl.org/arcrole/2010/assertion-unsatisfied-message":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleAssertionUnsatisfiedMessage;
                case "http://xbrl.org/arcrole/2008/variable-filter":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleVariableFilter;
                case "http://xbrl.org/arcrole/2008/variable-set-filter":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleVariableSetFilter;
                case "http://www.xbrl.org/2003/arcrole/summation-item":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleSummationItem;
                case "http://www.xbrl.org/2003/arcrole/essence-alias":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleEssenceAlias;
                case "http://www.xbrl.org/2003/arcrole/general-special":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleGeneralSpecial;
                case "http://www.xbrl.org/2003/arcrole/similar-tuples":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleSimilarTuples;
                case "http://www.xbrl.org/2003/arcrole/requires-element":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleRequiresElement;
               	case "http://www.xbrl.org/2003/arcrole/parent-child":
               		return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleParentChild;
               	case "http://www.xbrl.org/2003/arcrole/child-parent":
               		return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleChildParent;
               	case "http://xbrl.org/int/dim/arcrole/aggregator-contributor":
               		return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleAggregatorContributor;
               	case "http://www.xbrl.org/2003/arcrole/concept-label":
               		return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleConceptLabel;
               	case "http://xbrl.org/arcrole/2008/boolean-filter":
               		return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleBooleanFilter;
                case "http://xbrl.org/int/dim/arcrole/domain-member":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleDomainMember;
                case "http://xbrl.org/int/dim/arcrole/all":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleHypercubeAll;
                case "http://xbrl.org/int/dim/arcrole/notAll":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleHypercubeNotAll;
                case "http://xbrl.org/int/dim/arcrole/hypercube-dimension":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleHypercubeDimension;
                case "http://xbrl.org/int/dim/arcrole/dimension-domain":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleDimensionDomain;
                case "http://xbrl.org/int/dim/arcrole/dimension-default":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleDimensionDefault;
                case "http://www.xbrl.org/2003/arcrole/fact-footnote":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleFactFootnote;
                case "http://www.xbrl.org/2003/arcrole/concept-reference":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleConceptReference;
                case "http://xbrl.org/arcrole/2008/consistency-assertion-parameter":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleConsistencyAssertionParameter;
                case "http://xbrl.org/arcrole/2008/consistency-assertion-formula":
                    return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleConsistencyAssertionFormula;
                default:
            		return ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleUnknown;
            }
		}
		
		/// <summary>
		/// Known roles are compared by their ArcRole value; unknown roles fall back to comparing
		/// the absolute URI text with the reference's stored arcrole string.
		/// </summary>
		public bool Equals(ArcRoleRef other)
		{
			if(other == null)
				return false;
			
			// Unknown roles cannot be compared by value, since all of them map to arcRoleUnknown
			// and would look equal.
			if(this.RoleType != ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleUnknown)
				return this.RoleType == other.RoleType;
			else
				return this.ArcRole.AbsoluteUri.Equals(other.arcroleURI);
		}

        /// <summary>
        /// Same rule as the ArcRoleRef overload, but the fallback compares the type's ArcRoleUri in
        /// absolute form.
        /// </summary>
        public bool Equals(ArcRoleType other)
        {
            if(other == null)
                return false;
            
            if(this.RoleType != ZALRELIN.Tapioca.Linkbase.ArcRole.arcRoleUnknown)
                return this.RoleType == other.RoleType;
            else
                return this.ArcRole.AbsoluteUri.Equals(other.ArcRoleUri.AbsoluteUri);
        }
	}

	/// <summary>
	/// A reference to an ArcRole defined in the schema
	/// </summary>
	[Serializable]
	public class ArcRoleRef
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Where the role is defined, as "schema#id"; the constructor splits it into schemaUri and
        /// id.
        /// </summary>
        internal string href;
        internal string schemaUri;
        internal string id;
        internal string arcroleURI;
        internal XbrlDocument parentDocument;
        private ArcRole roleType;

        public ArcRole RoleType { get { return roleType; } }

        /// <summary>
        /// Leaves every field null and the role type at its default; GetSchemaName and GetId cannot
        /// run until href is set.
        /// </summary>
        public ArcRoleRef()
        {
        }
        
        /// <summary>
        /// Create an ArcRoleRef
        /// </summary>
        /// <param name="document">the document that references the role</param>
        /// <param name="hrefArg">where the role is defined</param>
        /// <param name="uriArg">the role</param>
        public ArcRoleRef(XbrlDocument document, string hrefArg, string uriArg)
        {
        	// Written to the debug log before parsing, so a href that later fails to split still
        	// shows up in the log.
        	log.Debug("Creating ArcRoleRef: " + uriArg + "-" + hrefArg);
            href = hrefArg;
            // Must come after href is assigned, since both helpers split it. A href without '#'
            // throws XbrlException from the constructor.
            schemaUri = GetSchemaName();
            id = GetId();
            arcroleURI = uriArg;
            // Cached once here from the same switch that Arc uses, so RoleType values from arcs
            // and from references can be compared directly.
            roleType = Arc.GetArcRole(uriArg);
            parentDocument = document;
        }
        
        /// <summary>
        /// Extract the schema name from the href
        /// </summary>
        /// <returns>The first element of the href tag split by # (the shema name)</returns>
        internal string GetSchemaName()
        {
            // Example: "roles.xsd#myRole" splits into "roles.xsd" and "myRole". "a#b#c" gives
            // three parts; the schema is "a" and the id is "b".
            string[] hrefParts = href.Split(new char[1]{ '#' });
            if ( hrefParts.Length < 2 )
            {
                throw new XbrlException( "Can't split href: " + href);
            }
            return hrefParts[0];
        }
        
        /// <summary>
        /// Get the Id
        /// </summary>
        /// <returns>The second element of the href (the id)</returns>
        public string GetId()
        {
            // Splits href on every call rather than reading the cached id, so it reflects the
            // current href.
            string[] hrefParts = href.Split(new char[1]{ '#' });
            if ( hrefParts.Length < 2 )
            {
                throw new XbrlException( "Can't split href: " + href);
            }
            return hrefParts[1];
        }
        
        /// <summary>
        /// Return the href
        /// </summary>
        /// <returns>The href</returns>
        internal string GetHref()
        {
            return this.href;
        }
        
        /// <summary>
        /// Write the href
        /// </summary>
        /// <param name="s">string href</param>
        internal void SetHref(string s)
                { 
            // Only href changes here; schemaUri and id keep the values split out when the object
            // was constructed.
            href = s;
        }
	}
}
