// Stand-in for UnityStandardAssets.ImageEffects (and the project's Matrixscale): camera effects as plain components, no drawing.
namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : UnityEngine.MonoBehaviour
    {
    }

    public class Fisheye : UnityEngine.MonoBehaviour
    {
    }

    public class NoiseAndScratches : UnityEngine.MonoBehaviour
    {
    }

    public class Matrixscale : UnityEngine.MonoBehaviour
    {
    }
}
