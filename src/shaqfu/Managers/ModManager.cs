/*
 * Keeps a string-keyed registry of IMod objects behind a lazily created shared instance; mods are
 * added once per key and fetched by key.
 */
using System.Collections.Generic;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.Managers {
    public class ModManager {
        private static ModManager _instance;
        public static ModManager Instance {
            get { return _instance ?? (_instance = new ModManager()); }
        }

        public ModManager() {
            ModDictionary = new Dictionary<string, IMod>(1024);
        }

        public Dictionary<string, IMod> ModDictionary { get; private set; }

        public void AddMod(string key, IMod mod) {
            // The first registration wins, and a later mod under the same key is dropped silently.
            if (ModDictionary.ContainsKey(key))
                return;
            ModDictionary.Add(key, mod);
        }

        public IMod GetMod(string key) {
            // A missing key throws KeyNotFoundException rather than returning null.
            return ModDictionary[key];
        }
        
    }
}
