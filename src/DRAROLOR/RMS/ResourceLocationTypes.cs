/*
 * Serializable resource locations; each XmlEnum attribute sets the XML text to the member's own
 * name, so renaming a member keeps saved XML readable.
 */
using System;
using System.Xml.Serialization;

namespace com.lordazo.DRAROLOR.RMS
{
    [Serializable]
    public enum ResourceLocationTypes
    {
        [XmlEnum("Internal")]
        Internal,
        [XmlEnum("Streaming")]
        Streaming,
        [XmlEnum("AssetBundle")]
        AssetBundle,
        [XmlEnum("Persistent")]
        Persistent
    }
}
