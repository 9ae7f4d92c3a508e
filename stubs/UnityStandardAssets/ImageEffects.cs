// Stand-in for UnityStandardAssets.ImageEffects (Antialiasing, GlobalFog): components that keep their fields; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Empty here, unlike the Standard Assets base, which checks support and creates effect
    /// materials.
    /// </summary>
    public class PostEffectsBase : MonoBehaviour { }

    public class Antialiasing : PostEffectsBase
    {
        public bool showGeneratedNormals;
        public float offsetScale;
        public float blurRadius;
        public float edgeThresholdMin;
        public float edgeThreshold;
        public float edgeSharpness;
        public bool dlaaSharp;
        public Shader shader;
    }

    public class GlobalFog : PostEffectsBase
    {
        public bool distanceFog;
        public bool useRadialDistance;
        public bool heightFog;
        public float height;
        public float heightDensity;
        public float startDistance;
    }
}
