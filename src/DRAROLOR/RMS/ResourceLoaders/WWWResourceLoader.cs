using System;
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS.ResourceLoaders
{
    /// <summary>
    /// Loads a file by path through WWW and hands the finished request to the handler.
    /// </summary>
    public class WWWResourceLoader
    {
        private static WWWResourceLoader instance;

        public static WWWResourceLoader Instance
        {
            get { return instance ?? (instance = new WWWResourceLoader()); }
        }

        public void Load(string name, string path, AssetBundle typeHint, EventHandler<WWWLoaderEventArgs> handler)
        {
            var www = new WWW(path);
            handler(this, new WWWLoaderEventArgs(name, www, false, 1f));
        }
    }
}
