/*
 * Loads internal resources as text assets under "Data/" and turns the XML into an object whose
 * type is picked by the name of the root element. Load stores the result on the resource object,
 * or null when the asset is missing or the location is not Internal, and then raises
 * ResourceLoaded. Save does nothing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.Utils.String;
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS.ResourceLoaders
{
    /// <summary>
    /// Loads an XML file from resources under "Data/" (name "credits.paramobj" reads
    /// "Data/credits.paramobj") into the type its root element names, such as EntitiesSL.
    /// </summary>
    public class XMLResourceLoader : IResourceLoader
    {
        public const string DEFAULT_PATH = "Data/";

        public event EventHandler ResourceLoaded;
        public event EventHandler ResourceSaved;

        public XMLResourceLoader(ref ResourceObject resourceObject)
        {
            CurrentResourceObject = resourceObject;
        }

        public ResourceObject CurrentResourceObject { get; set; }

        public void Load(ref ResourceObject resourceObject)
        {
            object deserialized = null;
            if (resourceObject.resourceLocationType == ResourceLocationTypes.Internal)
            {
                var textAsset = ResourceManager.LoadUnityResource(DEFAULT_PATH + resourceObject.resourceName, typeof(TextAsset)) as TextAsset;
                if (textAsset != null)
                    deserialized = Deserialize(textAsset.text);
            }
            // Assigned even when nothing loaded, so a failed reload clears an earlier result.
            resourceObject.DeserializedObject = deserialized;

            if (ResourceLoaded != null)
                ResourceLoaded(this, EventArgs.Empty);
        }

        public void Save(ref ResourceObject resourceObject)
        {
        }

        public static object Deserialize(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // MoveToContent skips the declaration and whitespace to the root element, whose
                // local name picks the type; the serializer then reads from that position.
                reader.MoveToContent();
                Type rootType = StringUtils.GetTypeByName(reader.LocalName);
                // An unknown root name gives null rather than an exception.
                return rootType != null ? new XmlSerializer(rootType).Deserialize(reader) : null;
            }
        }
    }
}
