/*
 * Names four node kinds; a default value of zero means Document.
 */
namespace HtmlAgilityPack
{
    public enum HtmlNodeType
    {
        Document = 0,
        Element = 1,
        Comment = 2,
        Text = 3,
    }
}
