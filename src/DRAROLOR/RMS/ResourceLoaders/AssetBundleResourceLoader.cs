/*
 * Loads an AssetBundle for a resource object from one of three places: synchronously from the
 * Resources path under "AssetBundles/", or asynchronously from the streaming-assets or persistent
 * data folder through WWWResourceLoader. Synchronous loads write to the passed object;
 * asynchronous ones complete in WWWResourceLoaded, which writes to CurrentResourceObject, so that
 * property must be set through the constructor or directly before loading. Both raise
 * ResourceLoaded when done, and WWWLoaderEventArgs carries each download's name, timeout flag,
 * target and progress. Any other location type neither loads nor raises the event.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS.ResourceLoaders
{
    public class AssetBundleResourceLoader : IResourceLoader
    {
        public const string DEFAULT_PATH = "AssetBundles/";

        public event EventHandler ResourceLoaded;
        public event EventHandler ResourceSaved;

        public AssetBundleResourceLoader() { }
        public AssetBundleResourceLoader(ref ResourceObject resourceObject)
        {
            CurrentResourceObject = resourceObject;
        }

        #region Properties

        public ResourceObject CurrentResourceObject { get; set; }

        #endregion

        public void Load(ref ResourceObject resourceObject)
        {
            AssetBundle assetBundle = null;
            if (resourceObject.resourceLocationType == ResourceLocationTypes.Internal)
            {
                assetBundle = (AssetBundle)ResourceManager.LoadUnityResource(DEFAULT_PATH + resourceObject.resourceName, typeof(AssetBundle));
                resourceObject.DeserializedObject = assetBundle;

                if (ResourceLoaded != null)
                    ResourceLoaded(this, EventArgs.Empty);

            }
            else if (resourceObject.resourceLocationType == ResourceLocationTypes.Streaming)
            {
                string path = Path.Combine(Application.streamingAssetsPath, DEFAULT_PATH + resourceObject.resourceName);
                WWWResourceLoader.Instance.Load(resourceObject.resourceName, path, new AssetBundle(), WWWResourceLoaded);
            }
            else if (resourceObject.resourceLocationType == ResourceLocationTypes.Persistent)
            {
				// On PS4 the persistent folder is not used: the callback runs with no arguments,
				// which completes the load with a null bundle.
				if(Application.platform == RuntimePlatform.PS4)
				{
					WWWResourceLoaded (null, null);
					Debug.LogWarning("Can't use persistent data path on PS4");
					return;
				}

                string path = Path.Combine(Application.persistentDataPath, DEFAULT_PATH + resourceObject.resourceName);
                WWWResourceLoader.Instance.Load(resourceObject.resourceName, path, new AssetBundle(), WWWResourceLoaded);
            }
        }

        public void Save(ref ResourceObject resourceObject)
        {
        }

        private void WWWResourceLoaded(object sender, WWWLoaderEventArgs eventArgs)
        {
            // Null arguments or a non-null Target mean completion, the former with a null object;
            // anything else is treated as a progress update and forwarded to ResourceManager.
            if (eventArgs == null || eventArgs.Target != null)
            {
                CurrentResourceObject.DeserializedObject = (eventArgs != null) ? eventArgs.Target.assetBundle : null;

                if (ResourceLoaded != null)
                    ResourceLoaded(this, EventArgs.Empty);
            }
            else
            {
                ResourceManager.Instance.ReportProgress(CurrentResourceObject, eventArgs.Progress);
            }
        }
    }
    
    public class WWWLoaderEventArgs : EventArgs
    {
        public WWWLoaderEventArgs(string name, WWW target, bool timeout, float progress = 0)
        {
            Name = name;
            Timeout = timeout;
            Target = target;
            Progress = progress;
        }

        public string Name { get; private set; }
        public bool Timeout { get; private set; }
        public WWW Target { get; private set; }
        public float Progress { get; private set; }
        
    }
}
