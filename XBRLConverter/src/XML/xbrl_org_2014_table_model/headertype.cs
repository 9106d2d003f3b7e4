/*
 * Holds one table-model header, whose child "cell" elements XmlSerializer reads into and writes
 * from an array of header cells in document order.
 */
namespace XBRLConverter.XML.xbrl_org_2014_table_model {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="header.type", Namespace="http://xbrl.org/2014/table/model")]
    public class headertype {
        
        private headerCelltype[] headerCellField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cell", typeof(headerCelltype), IsNullable=false)]
        public headerCelltype[] cell {
            get {
                // Returns the stored array itself, not a copy, so changes to its entries change
                // this header.
                return this.headerCellField;
            }
            set {
                this.headerCellField = value;
            }
        }
    }
}
