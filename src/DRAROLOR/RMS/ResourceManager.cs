/*
 * Keeps one process-wide cache of resource objects keyed by ID. LoadResource asks the loader
 * factory for a loader, lets it fill the object, and caches the object whether or not a loader was
 * found. LazyLoadResource returns the cached object for an ID and loads only on a miss.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.RMS.ResourceLoaders;
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// Loads resources through the loader of their type and keeps them by ID.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager instance;

        public static ResourceManager Instance
        {
            get { return instance ?? (instance = new ResourceManager()); }
        }

        private readonly Dictionary<int, ResourceObject> resources = new Dictionary<int, ResourceObject>();

        /// <summary>
        /// The loaded resource with that ID, or null.
        /// </summary>
        public ResourceObject GetResourceByID(int id)
        {
            ResourceObject resourceObject;
            return resources.TryGetValue(id, out resourceObject) ? resourceObject : null;
        }

        /// <summary>
        /// The resource as loaded before, or loaded now.
        /// </summary>
        public ResourceObject LazyLoadResource(ResourceObject resourceObject)
        {
            ResourceObject loaded = GetResourceByID(resourceObject.ID);
            if (loaded != null)
                return loaded;
            // On a miss, the object passed in is loaded and cached, so later calls with the same
            // ID get this instance, not their own argument.
            LoadResource(ref resourceObject);
            return resourceObject;
        }

        public void LoadResource(ref ResourceObject resourceObject)
        {
            IResourceLoader loader = ResourceLoaderFactory.CreateResourceLoader(ref resourceObject);
            if (loader != null)
                loader.Load(ref resourceObject);
            // The indexer replaces any earlier entry with the same ID instead of throwing, as Add
            // would.
            resources[resourceObject.ID] = resourceObject;
        }

        public static UnityEngine.Object LoadUnityResource(string path, Type type)
        {
            return Resources.Load(path, type);
        }

        public void ReportProgress(ResourceObject resourceObject, float progress)
        {
            // Sets the progress on the object itself; the cache is not consulted.
            resourceObject.Progress = progress;
        }

        public void Clear()
        {
            resources.Clear();
        }
    }
}
