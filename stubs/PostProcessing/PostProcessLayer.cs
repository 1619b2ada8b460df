// Stand-in for Unity's Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing.PostProcessLayer): the camera
// component that applies post effects. Written for this project, which only references it; nothing is processed.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessLayer : MonoBehaviour { }
}
