/*
 * Resource formats; for a prefab, ResourceObject.ID hashes the lowercased name "prefab", so
 * renaming Prefab changes every prefab's ID.
 */
using System;
using System.Xml.Serialization;

namespace com.lordazo.DRAROLOR.RMS
{
    [Serializable]
    public enum ResourceTypes
    {
        [XmlEnum("None")]
        None,
        [XmlEnum("XML")]
        XML,
        [XmlEnum("JSON")]
        JSON,
        [XmlEnum("Prefab")]
        Prefab
    }
}
