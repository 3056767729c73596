// Stand-in for the obfuscator's missing string decoders that the scraper files call. The hidden
// texts are not rebuilt: each call hands back the id it was given, behind the noncharacter U+FFFF,
// which no real text holds: used as a pattern, separator or text to replace, it matches nothing
// (see README, "Hidden strings"). Compiled as source into the projects whose files call them.
namespace L2uoxdKnYV589Nn4tq
{
    internal static class StringLookup
    {
        internal static string MNvYRA6rfr(int id) { return "\uFFFF" + id; }
    }
}

namespace uLI5BuWCnjqS31JRxB
{
    internal static class cIs7y12veGlSUyPbea
    {
        internal static string ogagTxWBtq(int id) { return "\uFFFF" + id; }
    }
}

namespace StringTable
{
    internal static class StringTable
    {
        internal static string a3RKl4qgJG(int id) { return "\uFFFF" + id; }
    }
}

namespace StringLookup
{
    internal static class StringResolver
    {
        internal static string xCnqVSnial(int id) { return "\uFFFF" + id; }
    }

    internal static class StringLookup
    {
        internal static string LXythNf4gK(int id) { return "\uFFFF" + id; }
        internal static string GetString(int id) { return "\uFFFF" + id; }
    }
}

namespace ScraperResources
{
    internal static class StringTable
    {
        internal static string LXythNf4gK(int id) { return "\uFFFF" + id; }
        internal static string GetString(int id) { return "\uFFFF" + id; }
        internal static string Get(int id) { return "\uFFFF" + id; }
    }
}

internal static class ScraperStrings
{
    internal static string E9BDTaaGfN(int id) { return "\uFFFF" + id; }
}

internal static class StringResolver
{
    internal static string Resolve(int id) { return "\uFFFF" + id; }
    internal static string xCnqVSnial(int id) { return "\uFFFF" + id; }
}
