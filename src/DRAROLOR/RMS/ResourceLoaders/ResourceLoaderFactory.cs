/*
 * Picks a loader by resource type and binds it to the given resource object: XML and Prefab
 * resources get their loaders, every other type gets null, which callers must check.
 */
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS.ResourceLoaders
{
    public class ResourceLoaderFactory
    {
        public ResourceLoaderFactory() { }

        public static IResourceLoader CreateResourceLoader(ref ResourceObject resourceObject)
        {
            switch (resourceObject.resourceType)
            {
                case ResourceTypes.XML:
                    return new XMLResourceLoader(ref resourceObject);
                case ResourceTypes.Prefab:
                    return new PrefabResourceLoader(ref resourceObject);
                default:
                    return null;
            }
        }
    }
}
