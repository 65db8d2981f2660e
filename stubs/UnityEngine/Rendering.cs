// Stand-in for Unity's rendering side: nothing is drawn. Camera maps its x/y plane to the screen (50 px a unit,
// centred on the camera); Screen, Renderer, Material, ParticleSystem, TrailRenderer, Animator keep their state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 50;
        public RenderTexture targetTexture;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit + c.x, (s.y - Screen.height / 2f) / PixelsPerUnit + c.y, c.z + s.z);
        }
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;
        public static Resolution[] resolutions => new[] { (1280, 720), (1600, 900), (1920, 1080) }
            .Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Material() { }
        public Material(Material source) { name = source.name; vectors = new Dictionary<string, Vector4>(source.vectors); }
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
    }

    public class Renderer : Behaviour
    {
        [SerializeField] Material m;
        bool own;
        // As in Unity, the first read gives this renderer its own copy of the material.
        public Material material
        {
            get { if (!own) { m = m == null ? new Material() : new Material(m); own = true; } return m; }
            set { m = value; own = true; }
        }
    }

    public class TrailRenderer : Renderer { public bool emitting = true; }

    public class ParticleSystem : Component
    {
        [SerializeField] bool playing;
        [SerializeField] float sizeMin = 1, sizeMax = 1, sizeMultiplier = 1;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public MainModule main => new MainModule { ps = this };

        // Writes through to its system, as Unity's modules do.
        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startSize => new MinMaxCurve { constantMin = ps.sizeMin, constantMax = ps.sizeMax };
            public float startSizeMultiplier { get => ps.sizeMultiplier; set => ps.sizeMultiplier = value; }
        }

        public struct MinMaxCurve { public float constantMin, constantMax; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> p = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => p[name] = value;
        public bool GetBool(string name) => p.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => p[name] = true;
        public void SetFloat(string name, float value) => p[name] = value;
        public void SetInteger(string name, int value) => p[name] = value;
    }
}
