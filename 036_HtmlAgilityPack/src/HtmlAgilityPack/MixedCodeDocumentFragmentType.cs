/*
 * Names two fragment kinds; a default value of zero means Code.
 */
namespace HtmlAgilityPack
{
    public enum MixedCodeDocumentFragmentType
    {
        Code = 0,
        Text = 1,
    }
}
