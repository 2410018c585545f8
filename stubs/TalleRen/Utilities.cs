// Stand-in for the TalleRen.Utilities namespace (its library is not available here): the game imports it and
// uses nothing from it; a namespace is only seen with a type in it.
namespace TalleRen.Utilities
{
    internal static class NamespaceMarker
    {
    }
}
