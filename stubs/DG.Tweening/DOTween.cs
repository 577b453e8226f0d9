// Stand-in for DOTween: the scripts import the namespace and call nothing in it. A namespace exists
// only with a type in it, hence the empty marker.
namespace DG.Tweening { public static class DOTweenStandIn { } }
