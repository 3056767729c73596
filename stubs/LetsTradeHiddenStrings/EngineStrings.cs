// Stand-in for the missing string decoder a.i of 029 (engine facade). The strings stay hidden: it hands back
// the id (the encoded text) undecoded, so jobs that need the plain text do not work.
internal static class a
{
    internal static string i(string id)
    {
        return id;
    }
}
