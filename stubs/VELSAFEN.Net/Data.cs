// Stand-in for VELSAFEN.Net's namespaces VELSAFEN.Data and VELSAFEN.Net.DTA, which
// scraper files name in using directives; nothing of them is called.
namespace VELSAFEN.Data
{
    internal static class NamespaceMarker { }
}

namespace VELSAFEN.Net.DTA
{
    internal static class NamespaceMarker { }
}
