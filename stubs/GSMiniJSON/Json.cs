// Stand-in for GSMiniJSON (a MiniJSON copy some SDKs ship): the game only imports the namespace and
// calls nothing in it, so it holds one empty type for the `using` to bind.
namespace GSMiniJSON
{
    internal static class NamespaceAnchor { }
}
