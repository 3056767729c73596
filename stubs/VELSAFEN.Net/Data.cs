// Stand-in for VELSAFEN.Net's namespace VELSAFEN.Data, which a scraper file names in a using
// directive; nothing of it is called.
namespace VELSAFEN.Data
{
    internal static class NamespaceMarker { }
}
