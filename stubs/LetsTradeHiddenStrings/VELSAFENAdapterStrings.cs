// Stand-in for the missing string decoder b.i of 017 (FinTS adapter). The strings stay hidden: it hands back
// the id (the encoded text) undecoded, so jobs that need the plain text do not work.
internal static class b
{
    internal static string i(string id)
    {
        return id;
    }
}
