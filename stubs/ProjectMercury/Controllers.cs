// Stand-in for the Mercury particle engine: the game only names this namespace in using lines,
// and a namespace exists in an assembly only through a type in it.
namespace ProjectMercury.Controllers
{
    internal static class NamespaceMarker
    {
    }
}
