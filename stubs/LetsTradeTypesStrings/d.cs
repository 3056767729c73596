// Stand-in for the missing string decoder d.p of 031 (Rendazo.LetsTrade types). The strings stay hidden: it hands
// back the id (the encoded text) undecoded, so jobs that need the plain text do not work.
internal static class d
{
    internal static string p(string id)
    {
        return id;
    }
}
