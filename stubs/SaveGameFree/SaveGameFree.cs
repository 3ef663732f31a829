// Stand-in for the SaveGameFree package's namespace (src only imports it; nothing of it is called).
namespace BayatGames.SaveGameFree
{
    internal static class NamespacePlaceholder
    {
    }
}
