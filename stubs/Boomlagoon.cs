// Stand-in for the Boomlagoon.JSON library: Share.cs only imports its namespace.
namespace Boomlagoon.JSON
{
	internal static class Namespace { }
}
