/*
 * Names five parse error kinds, numbered zero to four in order.
 */
namespace HtmlAgilityPack
{
    public enum HtmlParseErrorCode
    {
        TagNotClosed = 0,
        TagNotOpened = 1,
        CharsetMismatch = 2,
        EndTagNotRequired = 3,
        EndTagInvalidHere = 4,
    }
}
