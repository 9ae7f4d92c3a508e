// Stand-in for UnityEngine's art and bundle assets (Texture, Texture2D, MovieTexture, Sprite, Font, AudioClip, Material, Shader, RuntimeAnimatorController, AssetBundle) and WWW: blank placeholders.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank movie of no length (duration 0): it ends as soon as it plays.</summary>
    public class MovieTexture : Texture
    {
        /// <summary>A blank placeholder movie lasts one second.</summary>
        public float duration { get; internal set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { public float length { get; set; } }
    public class RuntimeAnimatorController : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class AssetBundle : Object
    {
        public AssetBundle() { }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>Reads a local file (plain path or file:// URL) at once.</summary>
    public class WWW : IDisposable
    {
        private readonly byte[] data;
        private readonly string path;
        private AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            path = url != null && url.StartsWith("file://") ? url.Substring(7) : url;
            if (path != null && File.Exists(path)) data = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public byte[] bytes => data ?? new byte[0];
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public AssetBundle assetBundle => error != null ? null : bundle ?? (bundle = new AssetBundle { name = Path.GetFileName(path) });
        public void Dispose() { }
    }
}
