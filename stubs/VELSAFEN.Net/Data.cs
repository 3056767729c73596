// Stand-in for VELSAFEN.Net's namespaces VELSAFEN.Data, VELSAFEN.Net.DTA and VELSAFEN.Net.DTAUS, which
// scraper files name in using directives; nothing of them is called.
namespace VELSAFEN.Data
{
    internal static class NamespaceMarker { }
}

namespace VELSAFEN.Net.DTA
{
    internal static class NamespaceMarker { }
}

namespace VELSAFEN.Net.DTAUS
{
    internal static class NamespaceMarker { }
}
