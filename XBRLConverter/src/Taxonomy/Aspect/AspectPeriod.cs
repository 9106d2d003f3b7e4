/*
 * Holds the period aspect of a formula rule as at most one of three parts: an instant, a start/end
 * duration or a forever marker. The protected constructor picks the part from the type of the
 * parsed formula item, while the public constructors take a ready part; Create is the public route
 * for parsed items. Instant and duration parts evaluate their expressions through the information
 * provider once, at construction, and keep only the results. Value and Labels then read whichever
 * part is set, checking instant, then duration, then forever.
 */
using System.Collections.Generic;
using System.Xml;
using XBRLConverter.Utilities;
using System;

namespace XBRLConverter.Taxonomy.Aspect
{


   /// <summary>
   /// Для каждого набора фактов в OIM существует, по крайней мере, один отчетный период, связанный с ним.
   /// Предоставляется информация о соответствующем отчетном периоде. Аспект представляет собой либо дату остатка,
   /// либо временной диапазон, с которым связан факт. Можно также указать пустой период.
   /// Если фактом является измерение, указывается пустой период.
   /// </summary>
   public class AspectPeriod : Aspect
   {
      public override string Name
      {
         get
         {
            return "period";
         }
      }

      /// <summary>
      /// Builds period child elements in the XBRL 2003 instance namespace: one instant element, a
      /// startDate and endDate pair, or an empty forever element. Each call creates them in a new
      /// XmlDocument, so a caller placing them into another document has to import them first. With
      /// no part set the array is empty.
      /// </summary>
      public override XmlNode[] Value
      {
         get
         {
            List<XmlNode> listNodes = new List<XmlNode>();
            if (_ins != null)
            {
               XmlDocument d = new XmlDocument();
               XmlNode inst = d.CreateNode(XmlNodeType.Element, "instant", "http://www.xbrl.org/2003/instance");
               inst.AppendChild(d.CreateTextNode(_ins.Value));
               listNodes.Add(inst);
            }
            else if (_dur != null)
            {
               XmlDocument d = new XmlDocument();
               XmlNode start = d.CreateNode(XmlNodeType.Element, "startDate", "http://www.xbrl.org/2003/instance");
               start.AppendChild(d.CreateTextNode(_dur.Start));
               XmlNode end = d.CreateNode(XmlNodeType.Element, "endDate", "http://www.xbrl.org/2003/instance");
               end.AppendChild(d.CreateTextNode(_dur.End));
               listNodes.Add(start);
               listNodes.Add(end);
            }
            else if (_for != null)
            {
               XmlDocument d = new XmlDocument();
               XmlNode forever = d.CreateNode(XmlNodeType.Element, "forever", "http://www.xbrl.org/2003/instance");
               listNodes.Add(forever);
            }

            return listNodes.ToArray();
         }
      }
      /// <summary>
      /// Gives a single label: the instant value, the two duration ends joined by " - " (ends S and
      /// E give "S - E"), or the literal forever. With no part set it falls back to the base class
      /// labels.
      /// </summary>
      public override List<string> Labels
      {
         get
         {
            if (_ins != null)
            {
               List<string> listStr = new List<string>();
               listStr.Add(_ins.Value);
               return listStr;
            }
            else if (_dur != null)
            {
               List<string> listStr = new List<string>();
               listStr.Add(string.Format("{0} - {1}", _dur.Start, _dur.End));
               return listStr;
            }

            else if (_for != null)
            {
               List<string> listStr = new List<string>();
               listStr.Add("forever");
               return listStr;
            }
            else
               return base.Labels;
         }
      }


      /// <summary>
      /// Each constructor assigns one of these three fields and leaves the other two null.
      /// </summary>
      private AspectPeriodForever _for = null;
      private AspectPeriodInstant _ins = null;
      private AspectPeriodDuration _dur = null;

      /// <summary>
      /// Tests the parsed item against the instant, duration and forever types in turn. Any other
      /// item type raises ArgumentException, and its message names the type of the aspect object
      /// itself, not the type of its item.
      /// </summary>
      protected AspectPeriod(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriod aspect)
         : base(taxonomy)
      {
         XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriodInstant curInstant;
         if ((curInstant = aspect.Item as XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriodInstant) != null)
         {
            _ins = new AspectPeriodInstant(taxonomy, curInstant.value);
         }
         else
         {
            XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriodDuration curDur;
            if ((curDur = aspect.Item as XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriodDuration) != null)
            {
               _dur = new AspectPeriodDuration(taxonomy, curDur.start, curDur.end);
            }
            else
            {
               XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriodForever curFor;
               if ((curFor = aspect.Item as XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriodForever) != null)
               {
                  _for = new AspectPeriodForever();
               }
               else
                  throw new System.ArgumentException(string.Format("Ошибка аргумента {0}", aspect.GetType()));
            }
         }
      }
      /// <summary>
      /// Wraps an already built part. A null argument leaves every part empty, so Value returns an
      /// empty array and Labels returns the base labels.
      /// </summary>
      public AspectPeriod(IInformationProvider taxonomy, AspectPeriodInstant aspect)
         : base(taxonomy)
      {
         _ins = aspect;
      }
      public AspectPeriod(IInformationProvider taxonomy, AspectPeriodDuration aspect)
         : base(taxonomy)
      {
         _dur = aspect;
      }
      public AspectPeriod(IInformationProvider taxonomy, AspectPeriodForever aspect)
         : base(taxonomy)
      {
         _for = aspect;
      }
      /// <summary>
      /// Public entry for parsed formula aspects, because the constructor that reads them is
      /// protected.
      /// </summary>
      public static AspectPeriod Create(IInformationProvider taxonomy, XBRLConverter.XML.xbrl_org_2008_formula.aspectsAbstractaspectPeriod aspect)
      {
         return new AspectPeriod(taxonomy, aspect);
      }
   }

   /// <summary>
   /// A period range whose two ends are stored already evaluated.
   /// </summary>
   public class AspectPeriodDuration
   {
      public string Start { get; private set; }

      public string End { get; private set; }
      /// <summary>
      /// Both expressions are evaluated here, start first, so later reads see fixed strings rather
      /// than expressions.
      /// </summary>
      public AspectPeriodDuration(IInformationProvider taxonomy, string start, string end)
      {
         Start = taxonomy.EvaluateExpression(start);
         End = taxonomy.EvaluateExpression(end);
      }
   }

   /// <summary>
   /// Carries no data; its presence alone marks an unbounded period.
   /// </summary>
   public class AspectPeriodForever
   {
      public AspectPeriodForever()
      {
      }
   }

   public class AspectPeriodInstant
   {
      public string Value { get; private set; }
      
      /// <summary>
      /// The expression is evaluated here, and only its result is kept in Value.
      /// </summary>
      public AspectPeriodInstant(IInformationProvider taxonomy, string value)
      {
         Value = taxonomy.EvaluateExpression(value);
      }
   }
}
