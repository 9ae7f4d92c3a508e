// The Player's part of the Unity player: the game's main scene, built in code, with blank placeholders for the references an inspector would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.lordazo.shaqfu.Core;
using UnityEngine;

namespace Player
{
    public static class Scene
    {
        public static readonly Assembly Game = typeof(ShaqFuGame).Assembly;
        public static readonly Type ScreenType = Game.GetType("com.lordazo.shaqfu.GUI.BaseViewController");
        private static readonly Assembly Engine = typeof(GameObject).Assembly;
        private static readonly List<Component> screens = new List<Component>();

        /// <summary>
        /// What the game's scene holds on a placeholder beyond the type of its field, by the field's name (an
        /// element of an array or list goes by its field's name), or on a screen by its type's name: "#panel" is
        /// the placeholder's parent, "#frame" its parent's parent, "/NAME" a child of that name. A field of an
        /// abstract type gets the first of its held types that fits.
        /// </summary>
        private static readonly Dictionary<string, string[]> Held = new Dictionary<string, string[]>
        {
            { "specialMoveGameObject", new[] { "RectTransform", "Animator", "ContextActionContainer" } },
            { "contextActionFastAttack", new[] { "RectTransform", "Animator", "ContextActionContainer" } },
            { "contextActionContainers", new[] { "RectTransform", "Animator" } },
            { "contextPowerContainers", new[] { "RectTransform", "Animator" } },
            { "ChapterItems", new[] { "RectTransform", "Animator" } },
            { "CheckpointItems", new[] { "RectTransform" } },
            { "Arrow", new[] { "RectTransform", "Animator" } },
            { "_buttonPool", new[] { "RectTransform", "Animator", "ContextActionContainer" } },
            { "_buttonPool/Icon", new[] { "RectTransform" } },
            { "_back", new[] { "RectTransform" } },
            { "KillEventText#panel", new[] { "Animator" } },
            { "HitAlert#panel", new[] { "Animator" } },
            { "GamePoints#frame", new[] { "Animator" } },
            { "hintTexts#panel", new[] { "RectTransform", "ContextActionContainer" } },
            { "stripes", new[] { "Animator" } },
            { "_targetGraphics", new[] { "Image", "Animator" } },
            { "WinViewController/Points", new string[0] },
            { "Sides", new[] { "RectTransform" } },
            { "Icon", new[] { "RectTransform" } },
        };

        /// <summary>The camera, the GUI system with one inactive child per screen, the managers, and last the game.</summary>
        public static void Build()
        {
            GameObject camera = new GameObject(ShaqFuGame.CAMERA_NAME);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Add(camera, Engine.GetType("UnityEngine.AudioListener"));
            // The animator that plays the camera's shakes, and the image effect with its editor-only preset.
            camera.AddComponent<Animator>();
            camera.AddComponent<UnityStandardAssets.ImageEffects.Antialiasing>();
            camera.AddComponent<AntialiasingSwitcher>();

            GameObject gui = new GameObject("GUISystem");
            gui.tag = "GUISystem";
            GameObject eventSystem = Child(gui, "EventSystem", true);
            Add(eventSystem, Engine.GetType("UnityEngine.EventSystems.EventSystem"));
            // The game's input module, which the settings screen asks for its pointer.
            Add(eventSystem, Game.GetTypes().FirstOrDefault(t => t.Name == "StandaloneInputModulePlus"));
            screens.Clear();
            foreach (Type type in Concrete(ScreenType))
                screens.Add(Child(gui, type.Name, false).AddComponent(type));
            foreach (Component screen in screens)
                Hold(screen.gameObject, screen.GetType().Name, new List<Component>());

            IEnumerable<Type> singletons = new[] { "TitleScreen", "PS4Canvas", "ShaqSteamManager" }
                .Select(name => Game.GetTypes().FirstOrDefault(t => t.Name == name))
                .Where(t => t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
            foreach (Type type in Concrete(Game.GetType("com.lordazo.DRAROLOR.Utils.Core.BaseManager")).Concat(singletons))
                new GameObject(type.Name).AddComponent(type);

            new GameObject("Game").AddComponent<ShaqFuGame>();
            // The project's script execution order: the game, which reads the frame's input and runs the mode, before
            // the screens, which read that input too.
            Host.ExecutionOrder = mb => mb is ShaqFuGame ? -1 : 0;
        }

        private static IEnumerable<Type> Concrete(Type baseType)
        {
            if (baseType == null) return new Type[0];
            return Game.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsSubclassOf(baseType)).OrderBy(t => t.Name);
        }

        private static void Add(GameObject go, Type type)
        {
            if (type != null) go.AddComponent(type);
        }

        /// <summary>A child made inactive (if asked) and parented before it gets components, so nothing wakes before its screen shows.</summary>
        private static GameObject Child(GameObject parent, string name, bool active)
        {
            GameObject go = new GameObject(name);
            go.SetActive(active);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        private static void Fill(GameObject go, List<Component> path)
        {
            foreach (Component c in go.GetComponents<Component>())
                if (Inspected(c.GetType()) && !path.Contains(c))
                    Fill(c, path);
        }

        /// <summary>The game's components, and the UI widgets whose references (a scroll view's viewport and content) the scene sets.</summary>
        private static bool Inspected(Type type)
        {
            return type.Assembly == Game || type.Namespace == "UnityEngine.UI";
        }

        /// <summary>
        /// A placeholder sits in a frame and a panel of its own, as a widget of a real scene does, so code that reaches its
        /// parent's parent (to show or hide the widget's panel) stays within the placeholder.
        /// </summary>
        private static GameObject Placeholder(GameObject owner, string name, List<Component> path)
        {
            GameObject go = Child(Child(Child(owner, name + "#frame", true), name + "#panel", true), name, true);
            string field = name.Split('[')[0];
            Hold(go, field, path);
            Hold(go.transform.parent.gameObject, field + "#panel", path);
            Hold(go.transform.parent.parent.gameObject, field + "#frame", path);
            return go;
        }

        private static void Hold(GameObject go, string key, List<Component> path)
        {
            foreach (string child in Held.Keys.Where(k => k.StartsWith(key + "/")).ToList())
                Hold(Child(go, child.Substring(key.Length + 1), true), child, path);
            string[] held;
            foreach (string name in Held.TryGetValue(key, out held) ? held : new string[0])
            {
                Type type = Engine.GetTypes().Concat(Game.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (go.GetComponent(type) == null) go.AddComponent(type);
            }
            Fill(go, path);
        }

        /// <summary>Every empty field that Unity would serialize and that holds objects gets blank placeholders; an array or list of other values starts empty.</summary>
        private static void Fill(Component c, List<Component> path)
        {
            path.Add(c);
            for (Type t = c.GetType(); t != null && Inspected(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    // A prefab is an asset that the scene may leave empty (the code tests it as a switch), not an object of the scene.
                    if (f.Name.EndsWith("Prefab")) continue;
                    Type element = f.FieldType.IsArray ? f.FieldType.GetElementType()
                        : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null;
                    object value = f.GetValue(c);
                    if (element == null && (value == null || (value is UnityEngine.Object o && !o)))
                    {
                        object made = Make(f.FieldType, f.Name, c.gameObject, path);
                        if (made != null) f.SetValue(c, made);
                    }
                    else if (element != null && (value == null || ((ICollection)value).Count == 0) && (Placeable(element) || Held.ContainsKey(f.Name)))
                    {
                        // A list holds its template, which the code clones as it needs more; an array is sized in the inspector.
                        int count = f.FieldType.IsArray ? 8 : 1;
                        IList list = f.FieldType.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < count; i++)
                        {
                            object made = Make(element, f.Name + "[" + i + "]", c.gameObject, path);
                            if (f.FieldType.IsArray) list[i] = made; else list.Add(made);
                        }
                        f.SetValue(c, list);
                    }
                    else if (element != null && value == null)
                    {
                        // Unity leaves a serialized array or list that the inspector gives no items empty, never null.
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                    }
                }
            path.RemoveAt(path.Count - 1);
        }

        private static bool Placeable(Type type)
        {
            return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                || (type.Assembly == Engine && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);
        }

        /// <summary>An object named after the field for objects and components (a screen or an enclosing component is referenced, not made again); a blank asset for assets and a new value for the engine's serialized classes.</summary>
        private static object Make(Type type, string name, GameObject owner, List<Component> path)
        {
            string[] held;
            if (type.IsAbstract && Held.TryGetValue(name.Split('[')[0], out held))
                type = Engine.GetTypes().Concat(Game.GetTypes()).First(t => held.Contains(t.Name) && type.IsAssignableFrom(t));
            if (!Placeable(type)) return null;
            if (type == typeof(GameObject)) return Placeholder(owner, name, path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component existing = path.LastOrDefault(type.IsInstanceOfType) ?? (ScreenType != null && ScreenType.IsAssignableFrom(type) ? screens.FirstOrDefault(type.IsInstanceOfType) : null);
                if (existing != null) return existing;
                GameObject go = Placeholder(owner, name, path);
                Component made = go.GetComponent(type) ?? go.AddComponent(type);
                Fill(go, path);
                return made;
            }
            // An asset, or a value the inspector always holds (an AnimationCurve).
            object value = Activator.CreateInstance(type);
            if (value is UnityEngine.Object asset) asset.name = name;
            return value;
        }
    }
}
