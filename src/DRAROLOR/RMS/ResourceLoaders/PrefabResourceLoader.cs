/*
 * Loads prefabs synchronously from the Resources path under "Prefabs/" for Internal resources,
 * stores the GameObject on the passed resource object and raises ResourceLoaded. The object is
 * assigned and the event raised for every location type, so for anything but Internal, listeners
 * see a null object.
 */
using System;
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS.ResourceLoaders
{
    public class PrefabResourceLoader : IResourceLoader
    {
        public const string DEFAULT_PATH = "Prefabs/";

        public event EventHandler ResourceLoaded;
        public event EventHandler ResourceSaved;

        public PrefabResourceLoader() { }
        public PrefabResourceLoader(ref ResourceObject resourceObject) 
        {
            CurrentResourceObject = resourceObject;
        }

        #region Properties

        public ResourceObject CurrentResourceObject { get; set; }

        #endregion

        public void Load(ref ResourceObject resourceObject)
        {
            GameObject prefabObject = null;
            if (resourceObject.resourceLocationType == ResourceLocationTypes.Internal)
            {
                prefabObject = (GameObject)ResourceManager.LoadUnityResource(DEFAULT_PATH + resourceObject.resourceName, typeof(GameObject));
            }
            else if (resourceObject.resourceLocationType == ResourceLocationTypes.AssetBundle)
            {
                
            }
            resourceObject.DeserializedObject = prefabObject;

            if (ResourceLoaded != null)
                ResourceLoaded(this, EventArgs.Empty);
        }

        public void Save(ref ResourceObject resourceObject)
        {
        }
    }
}
