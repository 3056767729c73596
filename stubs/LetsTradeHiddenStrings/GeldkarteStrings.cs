// Stand-in for the missing string decoder TextHelpers.DecodeBase64Text of 032 (IBCManager2,
// Geldkarte). The strings stay hidden: it hands back the id (the encoded text) undecoded.
internal static class TextHelpers
{
    internal static string DecodeBase64Text(string id)
    {
        return id;
    }
}
