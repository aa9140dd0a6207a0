// Stand-in for Unity's UnityEngine.Rendering namespace: src names it in a using line and uses none of
// its types.
namespace UnityEngine.Rendering
{
}
