// Stand-in for the missing string decoder a.h of 002 (bonus-card adapter). The strings stay hidden: it hands back
// the id (the encoded text) undecoded, so jobs that need the plain text do not work.
internal static class a
{
    internal static string h(string id)
    {
        return id;
    }
}
