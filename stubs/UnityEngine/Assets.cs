// Stand-in for UnityEngine's art and bundle assets (Texture, Texture2D, MovieTexture, Sprite, Font, AudioClip, Material, Shader, RuntimeAnimatorController, AssetBundle) and WWW: blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture { }

    public class MovieTexture : Texture
    {
        /// <summary>A blank placeholder movie lasts one second.</summary>
        public float duration { get; internal set; } = 1f;
        public void Play() { }
        public void Stop() { }
    }

    public class Sprite : Object { }
    public class Font : Object { }
    /// <summary>A blank placeholder clip lasts one second.</summary>
    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class RuntimeAnimatorController : Object { }

    public class Shader : Object { }

    public class Material : Object { }

    public class AssetBundle : Object { }

    /// <summary>A local file (plain path or file:// URL), looked up at once: a missing file sets error.</summary>
    public class WWW : IDisposable
    {
        private readonly string path;
        private AssetBundle bundle;

        public WWW(string url)
        {
            path = url != null && url.StartsWith("file://") ? url.Substring(7) : url;
            if (path == null || !File.Exists(path)) error = "Couldn't open file " + path;
        }

        public string error { get; }
        public AssetBundle assetBundle => error != null ? null : bundle ?? (bundle = new AssetBundle { name = Path.GetFileName(path) });
        public void Dispose() { }
    }
}
