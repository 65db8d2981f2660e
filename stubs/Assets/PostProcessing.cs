// Stand-in for Unity's post-processing stack (UnityEngine.Rendering.PostProcessing): the volume is only switched on and off.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour { }
}
