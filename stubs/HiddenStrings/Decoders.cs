// Stand-in for the obfuscator's missing string decoders that the scraper files call. The hidden
// texts are not rebuilt: each call hands back the id it was given, as its digits (see README,
// "Hidden strings"). Compiled as source into the projects whose files call them.
namespace L2uoxdKnYV589Nn4tq
{
    internal static class StringLookup
    {
        internal static string MNvYRA6rfr(int id) { return id.ToString(); }
    }
}

namespace uLI5BuWCnjqS31JRxB
{
    internal static class cIs7y12veGlSUyPbea
    {
        internal static string ogagTxWBtq(int id) { return id.ToString(); }
    }
}

namespace StringTable
{
    internal static class StringTable
    {
        internal static string a3RKl4qgJG(int id) { return id.ToString(); }
    }
}

namespace StringLookup
{
    internal static class StringResolver
    {
        internal static string xCnqVSnial(int id) { return id.ToString(); }
    }

    internal static class StringLookup
    {
        internal static string LXythNf4gK(int id) { return id.ToString(); }
        internal static string GetString(int id) { return id.ToString(); }
    }
}

namespace ScraperResources
{
    internal static class StringTable
    {
        internal static string LXythNf4gK(int id) { return id.ToString(); }
        internal static string GetString(int id) { return id.ToString(); }
        internal static string Get(int id) { return id.ToString(); }
    }
}

internal static class ScraperStrings
{
    internal static string E9BDTaaGfN(int id) { return id.ToString(); }
}

internal static class StringResolver
{
    internal static string Resolve(int id) { return id.ToString(); }
    internal static string xCnqVSnial(int id) { return id.ToString(); }
}
