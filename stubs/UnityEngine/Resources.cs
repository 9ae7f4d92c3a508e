// Stand-in for UnityEngine.Resources and TextAsset: files under Application.dataPath/Resources; a .prefab file lists its components and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { text = ""; }
        internal TextAsset(string file, string assetName)
        {
            text = File.ReadAllText(file);
            name = assetName;
        }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (cache.TryGetValue((path, type), out Object hit) && !Object.IsNull(hit)) return hit;
            List<string> files = Match(path);
            if (files.Count == 0) return null;
            string prefab = files.FirstOrDefault(f => Path.GetExtension(f) == ".prefab");
            string other = files.FirstOrDefault(f => Path.GetExtension(f) != ".prefab");
            string assetName = Path.GetFileName(path);
            Object result = null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && prefab != null))
            {
                if (prefab == null) return null;
                GameObject go = cache.TryGetValue((path, typeof(GameObject)), out Object g) && !Object.IsNull(g) ? (GameObject)g : BuildPrefab(prefab);
                cache[(path, typeof(GameObject))] = go;
                result = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                if (other == null) return null;
                Type art = type == typeof(Object) ? ArtType(Path.GetExtension(other).ToLowerInvariant()) : null;
                // An image, sound, material, shader, font, controller or movie comes back as a
                // fresh empty instance of its type named after the path, and nothing is read from
                // the file. Unity gives the imported asset with its content.
                if (art != null) { result = (Object)Activator.CreateInstance(art, true); result.name = assetName; }
                else result = new TextAsset(other, assetName);
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Any other concrete asset type gives a new empty instance whatever file matched.
                // Unity gives the imported asset only when the file holds that type, and null
                // otherwise.
                result = (Object)Activator.CreateInstance(type, true);
                result.name = assetName;
            }
            if (result != null) cache[(path, type)] = result;
            return result;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Gives the objects Host tracks plus the objects Load has cached and, for a cached
            // prefab, every object and component in its tree. Unity also lists every other loaded
            // asset, built-in ones included.
            var all = new List<Object>(Host.FindObjects(type, true));
            foreach (Object o in cache.Values.Distinct())
            {
                if (Object.IsNull(o) || o is Component) continue;
                if (o is GameObject g)
                {
                    foreach (GameObject n in Host.SubTree(g))
                    {
                        if (type.IsInstanceOfType(n)) all.Add(n);
                        all.AddRange(n.components.Where(type.IsInstanceOfType));
                    }
                }
                else if (type.IsInstanceOfType(o)) all.Add(o);
            }
            return all.ToArray();
        }

        internal static void ClearCache()
        {
            foreach (Object o in cache.Values.Distinct().ToArray())
                if (!Object.IsNull(o) && !(o is Component)) Host.DestroyNow(o);
            cache.Clear();
        }

        private static List<string> Match(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), baseName = Path.GetFileName(full);
            if (!Directory.Exists(dir) || baseName.Length == 0) return new List<string>();
            // A file matches by its full name or by its name without the extension, and a match
            // that differs only in case ranks after an exact one. Unity's Resources paths leave
            // the extension out, and a path given with one finds nothing there.
            return Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta"))
                .Select(f => new { f, n = Path.GetFileName(f) })
                .Select(x => new { x.f, rank = x.n == baseName || Path.GetFileNameWithoutExtension(x.n) == baseName ? 0
                    : string.Equals(x.n, baseName, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(x.n), baseName, StringComparison.OrdinalIgnoreCase) ? 1 : 2 })
                .Where(x => x.rank < 2)
                .OrderBy(x => x.rank).ThenBy(x => x.f, StringComparer.Ordinal)
                .Select(x => x.f).ToList();
        }

        private static Type ArtType(string ext)
        {
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": case ".gif": case ".tif": case ".exr": return typeof(Texture2D);
                case ".wav": case ".ogg": case ".mp3": case ".aif": case ".aiff": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                case ".shader": return typeof(Shader);
                case ".ttf": case ".otf": case ".fontsettings": return typeof(Font);
                case ".controller": case ".overridecontroller": return typeof(RuntimeAnimatorController);
                case ".ogv": case ".mp4": case ".mov": case ".webm": return typeof(MovieTexture);
                default: return null;
            }
        }

        private static void Set(GameObject root, Component c, string name, string text)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            PropertyInfo p = c.GetType().GetProperty(name, flags);
            FieldInfo f = p == null ? c.GetType().GetField(name, flags) : null;
            object value = Value(root, p != null ? p.PropertyType : f.FieldType, text);
            if (p != null) p.SetValue(c, value); else f.SetValue(c, value);
        }

        /// <summary>
        /// An inspector value: a struct (a vector) as its fields in order between ';', an array or a list as its items
        /// between '|', an object as the path of a child of the prefab, an asset as its path under Resources.
        /// </summary>
        private static object Value(GameObject root, Type type, string text)
        {
            Type item = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (item != null)
            {
                string[] parts = text.Split('|');
                IList list = type.IsArray ? Array.CreateInstance(item, parts.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                    if (type.IsArray) list[i] = Value(root, item, parts[i]); else list.Add(Value(root, item, parts[i]));
                return list;
            }
            if (type == typeof(GameObject)) return Child(root, text);
            if (typeof(Object).IsAssignableFrom(type)) return Load(text, type);
            if (!type.IsValueType || type.IsPrimitive || type.IsEnum) return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            object value = Activator.CreateInstance(type);
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            string[] values = text.Split(';');
            for (int i = 0; i < values.Length; i++) fields[i].SetValue(value, Value(root, fields[i].FieldType, values[i]));
            return value;
        }

        /// <summary>The child at the path (NAME/SUB) below the root, made if it is missing.</summary>
        private static GameObject Child(GameObject root, string childPath)
        {
            GameObject target = root;
            foreach (string part in childPath.Split('/').Where(p => p.Length > 0))
            {
                Transform found = target.tr.Find(part);
                if (found == null)
                {
                    var child = new GameObject(part, true);
                    child.tr.par = target.tr;
                    target.tr.children.Add(child.tr);
                    found = child.tr;
                }
                target = found.go;
            }
            return target;
        }

        /// <summary>Lines: a component type name (short or full), or "child NAME[/SUB][: Type1, Type2]", a type followed by its inspector values (name=value). Blank lines and # comments are skipped.</summary>
        private static GameObject BuildPrefab(string file)
        {
            var root = new GameObject(Path.GetFileNameWithoutExtension(file), true) { active = false };
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//")) continue;
                GameObject target = root;
                string comps = line;
                if (line.StartsWith("child ") || line.StartsWith("child\t"))
                {
                    string rest = line.Substring(6).Trim();
                    int colon = rest.IndexOf(':');
                    string childPath = colon < 0 ? rest : rest.Substring(0, colon).Trim();
                    comps = colon < 0 ? "" : rest.Substring(colon + 1);
                    target = Child(root, childPath);
                }
                foreach (string entry in comps.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    // "Type name=value ...": a component and the values its inspector holds (a vector as x;y;z).
                    string[] words = entry.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    Type t = ResolveType(words[0]);
                    if (t == null) { Debug.LogError("Prefab " + file + ": unknown component type " + words[0]); continue; }
                    Component c = target.GetComponent(t) ?? target.AddComponent(t);
                    foreach (string setting in words.Skip(1))
                        Set(root, c, setting.Substring(0, setting.IndexOf('=')), setting.Substring(setting.IndexOf('=') + 1));
                }
            }
            return root;
        }

        private static Type ResolveType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = Search(name);
            if (t == null)
            {
                try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
                t = Search(name);
            }
            if (t != null) types[name] = t;
            return t;
        }

        private static Type Search(string name)
        {
            Type byShort = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in all)
                {
                    if (!typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.FullName == name) return t;
                    if (byShort == null && t.Name == name) byShort = t;
                }
            }
            return byShort;
        }
    }
}
