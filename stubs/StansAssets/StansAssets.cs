// Stand-in for Stan's Assets' iOS native plugin (SA.iOS.StoreKit, SA.Foundation.Templates): the
// game's files import the namespaces and call none of them, so the namespaces are all there is.
namespace SA.iOS.StoreKit
{
	internal static class StandIn { }
}

namespace SA.Foundation.Templates
{
	internal static class StandIn { }
}
