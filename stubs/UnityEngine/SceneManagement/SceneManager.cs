// Stand-in for Unity's scene manager: the scripts import the namespace and call nothing in it. A
// namespace exists only with a type in it, hence the empty marker.
namespace UnityEngine.SceneManagement { public static class SceneManagerStandIn { } }
