// Stand-in for Unity's UnityEngine.Networking namespace: src names it in using lines and uses none of
// its types (its requests go through the WWW stand-in).
namespace UnityEngine.Networking
{
}
