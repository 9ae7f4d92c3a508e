using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The game's texts by key, read from localization.config. In a text, {KEY} stands for
    /// another text, taken for the platform first (KEY_XBOX...), and [Action] marks an input
    /// action that SplitByAction cuts out.
    /// </summary>
    public static class Localization
    {
        public static Action OnChangeLanguage;

        private static Dictionary<string, string> texts;

        private static Dictionary<string, string> Texts
        {
            get
            {
                if (texts == null)
                {
                    texts = new Dictionary<string, string>();
                    var resource = ResourceManager.Instance.LazyLoadResource(new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, "localization.config"));
                    var config = resource.DeserializedObject as ConfigSL;
                    if (config != null && config.data != null)
                        foreach (var text in config.data)
                            texts[text.name] = text.value;
                }
                return texts;
            }
        }

        /// <summary>
        /// The text of the key; a key without text is given back as it is.
        /// </summary>
        public static string GetValue(string key)
        {
            string value;
            return key != null && Texts.TryGetValue(key, out value) ? value : key;
        }

        public static string Substitute(string text, PLATFORM platform = PLATFORM.PC)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return Regex.Replace(text, @"\{([A-Za-z0-9_]+)\}", match =>
            {
                string key = match.Groups[1].Value;
                string value;
                if (Texts.TryGetValue(key + "_" + platform, out value) || Texts.TryGetValue(key, out value))
                    return value;
                return match.Value;
            });
        }

        /// <summary>
        /// "Press [Jump] to jump" gives { "Press ", "Jump", " to jump" }: texts at even places,
        /// actions at odd ones.
        /// </summary>
        public static string[] SplitByAction(string text)
        {
            return text.Split('[', ']');
        }
    }
}
