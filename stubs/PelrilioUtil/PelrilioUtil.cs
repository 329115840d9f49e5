// Stand-in for the PelrilioUtil utility library: the game's files import the namespace and call
// none of it, so the namespace is all there is.
namespace PelrilioUtil
{
	internal static class StandIn { }
}
