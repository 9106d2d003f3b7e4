namespace XBRLConverter.Taxonomy.Table
{
    /// <summary>
    /// A label of a table, breakdown or node, as it goes into the table model.
    /// </summary>
    public class Label
    {
        public string Value { get; set; }
        public string Lang { get; set; }
        public string Role { get; set; }
        public LabelSourceEnum Source { get; set; } = LabelSourceEnum.@explicit;
    }
}
