/*
 * Caches save sections in memory by enum key, loading each from disk on its first request, and
 * writes every cached section back on Flush.
 */
using System.Collections.Generic;

namespace com.lordazo.DRAROLOR.RMS
{
    /// <summary>
    /// The sections of a save as objects. Flush writes them; a removed section is deleted at once.
    /// </summary>
    public class SaveData
    {
        private readonly Dictionary<SaveSections, object> sections = new Dictionary<SaveSections, object>();

        public T GetSection<T>(SaveSections section) where T : class
        {
            object data;
            if (!sections.TryGetValue(section, out data))
            {
                // The shown loader calls back before it returns, so data is set by the check
                // below; a missing or unreadable file gives null, which is not cached, so the next
                // call reads the disk again.
                SaveImplementation.LoadSectionAsync<T>(section.ToString(), loaded => data = loaded);
                if (data != null)
                    sections[section] = data;
            }
            return data as T;
        }

        public void SetSection(SaveSections section, object data)
        {
            sections[section] = data;
        }

        public void RemoveSection(SaveSections section)
        {
            sections.Remove(section);
            SaveImplementation.RemoveSection(section.ToString());
        }

        public void Flush()
        {
            foreach (var pair in sections)
                SaveImplementation.SaveObjectToXML(pair.Key.ToString(), pair.Value);
        }
    }
}
