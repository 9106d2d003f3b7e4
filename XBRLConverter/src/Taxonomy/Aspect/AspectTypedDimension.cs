/*
 * Represents a typed dimension aspect whose value is omitted, given as a literal XML element, or
 * given as an XPath string. The protected constructor sorts the parsed formula item into these
 * cases, and the public one takes them directly. Value hands back the element as a one-node array,
 * and Labels pairs the dimension's Russian standard label with that element's text.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.XML.xbrl_org_2008_formula;
using XBRLConverter.Utilities;
using System;
using XBRLConverter.Taxonomy.Dimension;

namespace XBRLConverter.Taxonomy.Aspect
{
   /// <summary>
   /// Представляет собой типизированное Измерение XBRL, и предоставляет доступ к значению элемента,
   /// используемого для выражения измерения как набора фактов.
   /// </summary>
   public class AspectTypedDimension : AspectDimension
   {

      public bool Omit
      {
         get;
         private set;
      }

      public XmlElement XmlElementValue
      {
         get;
         private set;
      }

      public string Xpath
      {
         get;
         private set;
      }


      public override XmlNode[] Value
      {
         get
         {
            // An omitted dimension, and a dimension with neither an element nor an XPath, both
            // yield null rather than an empty array.
            if (Omit)
               return null;
            else if (XmlElementValue != null)
            {
               return new XmlNode[] { XmlElementValue };
            }
            else if (Xpath != null && !Xpath.Equals(string.Empty))
            {
               throw new NotImplementedException("SMAspectExplicitDimension QnameExpression");
            }
            else
               return null;
         }
      }

      public override List<string> Labels
      {
         get
         {
            // Labels come from the dimension concept's Russian label in the standard label role.
            // The concept is found by its qualified name and the label by the concept's href.
            // Without a dimension name the base class labels are used.
            if (Dimension != null)
            {
               var dim = Taxonomy.Taxonomy.GetConceptByQname(Dimension);
               var resLabel = Taxonomy.Taxonomy.GetConceptLabelByHref(dim.href, "ru", "http://www.xbrl.org/2003/role/label");
               // With a value element, each Russian standard label becomes "label - value". The
               // value is taken from the text of the element's first child.
               if (!Omit && XmlElementValue != null)
               {
                  List<string> labs = new List<string>();
                  foreach (string item in resLabel)
                  {
                     labs.Add(string.Format("{0} - {1}", item, XmlElementValue.FirstChild.Value));
                  }
                  resLabel = labs;
               }
               return resLabel;
            }
            else
               return base.Labels;
         }
      }


      protected AspectTypedDimension(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.typedDimension aspect)
         : base(taxonomy, aspect)
      {
         // An item that is neither the omit marker, an element nor a string sets nothing. That
         // leaves Omit false and both values null, so Value returns null.
         if (aspect.Item is typedDimensionOmit)
         {
            Omit = true;
         }
         else
         {
            XmlElement elem = aspect.Item as XmlElement;
            if (elem != null)
            {
               Omit = false;
               XmlElementValue = elem;
            }
            else
            {
               string xpath = aspect.Item as string;
               if (xpath != null)
               {
                  Omit = false;
                  Xpath = xpath;
               }
            }
         }
      }
      /// <summary>
      /// When omit is true the element and XPath arguments are dropped, so Value returns null
      /// whatever was passed.
      /// </summary>
      public AspectTypedDimension(IInformationProvider taxonomy, XmlQualifiedName dimension, bool omit, XmlElement xmlElementValue, string xpathExpression)
         : base(taxonomy, dimension)
      {

         Omit = omit;
         if (!omit)
         {
            XmlElementValue = xmlElementValue;
            Xpath = xpathExpression;
         }
      }

      /// <summary>
      /// Public entry point for parsed typedDimension items, because the reading constructor is
      /// protected.
      /// </summary>
      public static AspectTypedDimension Create(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.typedDimension aspect)
      {
         return new AspectTypedDimension(taxonomy, aspect);
      }
   }
}
