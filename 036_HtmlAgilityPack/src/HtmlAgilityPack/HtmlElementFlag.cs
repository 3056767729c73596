/*
 * Element flag values are distinct powers of two, so they combine bitwise.
 */
namespace HtmlAgilityPack
{
    public enum HtmlElementFlag
    {
        CData = 1,
        Empty = 2,
        Closed = 4,
        CanOverlap = 8,
    }
}
