// Stand-in for the UnityEngine.Rendering namespace (Unity engine): the game only imports it.
namespace UnityEngine.Rendering
{
    internal static class NamespaceAnchor { }
}
