using System;

namespace com.lordazo.DRAROLOR.RMS.ResourceLoaders
{
    /// <summary>
    /// Implementations report completion through events, so Load and Save may finish after the call
    /// returns.
    /// </summary>
    public interface IResourceLoader
    {
        /// <summary>
        /// Triggered when the resource is loaded.
        /// </summary>
        event EventHandler ResourceLoaded;
        
        /// <summary>
        /// Triggered when the resource is Saved.
        /// </summary>
        event EventHandler ResourceSaved;
        
        /// <summary>
        /// Current resource object.
        /// </summary>
        ResourceObject CurrentResourceObject { get; set; }
        
        /// <summary>
        /// Loads the resource.
        /// </summary>
        /// <param name="resourceObject">Resource object.</param>
        void Load(ref ResourceObject resourceObject);
        
        /// <summary>
        /// Saves the resource.
        /// </summary>
        /// <param name="resourceObject">Resource object.</param>
        void Save(ref ResourceObject resourceObject);
    }
}
