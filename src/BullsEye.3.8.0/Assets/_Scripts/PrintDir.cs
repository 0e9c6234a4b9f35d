/*
 * Layout choice for printed collections: one line, or one item per line.
 */
namespace Extensions.Printables
{
    public enum PrintDir
    {
        Horizontal,
        Vertical
    }
}
