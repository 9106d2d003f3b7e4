/*
 * Three table axes numbered 0, 1 and 2: x, y, z.
 */
namespace XBRLConverter.Taxonomy.Table
{
    public enum Axis
    {
        x = 0,
        y = 1,
        z = 2
    }
}
