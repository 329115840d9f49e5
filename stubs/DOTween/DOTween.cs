// Stand-in for DOTween (DG.Tweening): the game's files import the namespace and call none of it,
// so the namespace is all there is.
namespace DG.Tweening
{
	internal static class StandIn { }
}
