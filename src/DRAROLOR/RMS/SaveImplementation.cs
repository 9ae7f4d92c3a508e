using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// Keeps each save section as an XML file, named after the section, in the persistent data
    /// folder.
    /// </summary>
    public static class SaveImplementation
    {
        private static string SectionPath(string section)
        {
            return Path.Combine(Application.persistentDataPath, section + ".xml");
        }

        public static bool HasSection(string section)
        {
            return File.Exists(SectionPath(section));
        }

        /// <summary>
        /// Reads the section and hands it to onLoaded; a section that is missing or unreadable is
        /// handed on as default(T).
        /// </summary>
        public static void LoadSectionAsync<T>(string section, Action<T> onLoaded)
        {
            T loaded = default(T);
            if (HasSection(section))
            {
                try
                {
                    using (var stream = File.OpenRead(SectionPath(section)))
                        loaded = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                catch (InvalidOperationException e)
                {
                    Debug.LogWarning("Save section " + section + " is unreadable: " + e.Message);
                }
            }
            onLoaded(loaded);
        }

        public static void SaveObjectToXML(string section, object data)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (var stream = File.Create(SectionPath(section)))
                new XmlSerializer(data.GetType()).Serialize(stream, data);
        }

        public static void RemoveSection(string section)
        {
            if (HasSection(section))
                File.Delete(SectionPath(section));
        }
    }
}
