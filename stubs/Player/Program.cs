// The Player's part of the Unity player: runs the scene's frames, turns typed lines into input and button calls, prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static int Main()
        {
            // Steam runs for the app that the environment names, as a Steam client would start it.
            if (uint.TryParse(Environment.GetEnvironmentVariable("STEAM_APP_ID"), NumberStyles.None, Inv, out uint appId))
                Steamworks.SteamAPI.Start(appId);
            // Unlike Unity's player, which runs frames on its own clock, frames here run only once
            // at start-up and then when a command asks for them, so the first frame always runs
            // before any typed input.
            Scene.Build();
            Host.RunFrame();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
                Execute(line);
            return 0;
        }

        /// <summary>Runs one command line; a bad one is told on standard error.</summary>
        public static void Execute(string line)
        {
            List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            if (words.Count == 0) return;
            string error = Run(words[0], words.Skip(1).ToArray());
            if (error != null) Console.Error.WriteLine("error: " + error + ": " + line.Trim());
        }

        /// <summary>Runs one command; answers an error text, or null.</summary>
        private static string Run(string command, string[] args)
        {
            int n;
            float f;
            KeyCode key;
            switch (command)
            {
                case "frames":
                    if (args.Length != 1 || !int.TryParse(args[0], NumberStyles.Integer, Inv, out n) || n < 0) return "usage: frames N";
                    // A quit request made by the game during these frames stops the count early,
                    // and the loop in Main then ends.
                    for (int i = 0; i < n && !Application.QuitRequested; i++) Host.RunFrame();
                    return null;
                case "key":
                case "hold":
                case "release":
                    // Enum.TryParse accepts any number text, such as "13", so numbers are refused
                    // here to allow only named keys.
                    if (args.Length != 1 || !Enum.TryParse(args[0], true, out key) || int.TryParse(args[0], out n)) return "usage: " + command + " KeyCode";
                    Input.SetKey(key, command != "release");
                    // Instead of a device, "key" holds the key down for exactly one frame and
                    // releases it on the next, so the game sees one press and one release. "hold"
                    // and "release" change the key's state without running a frame.
                    if (command == "key") { Host.RunFrame(); Input.SetKey(key, false); Host.RunFrame(); }
                    return null;
                case "button":
                    if (args.Length != 1) return "usage: button NAME";
                    Input.SetButton(args[0], true);
                    Host.RunFrame();
                    Input.SetButton(args[0], false);
                    Host.RunFrame();
                    return null;
                case "axis":
                    if (args.Length != 2 || !float.TryParse(args[1], NumberStyles.Float, Inv, out f)) return "usage: axis NAME VALUE";
                    Input.SetAxis(args[0], f);
                    return null;
                case "call":
                    return args.Length < 1 ? "usage: call Type.Method args" : Call(args[0], args.Skip(1).ToArray());
                case "move":
                    float[] p = args.Skip(1).Select(a => float.TryParse(a, NumberStyles.Float, Inv, out f) ? f : float.NaN).ToArray();
                    if (args.Length != 4 || p.Any(float.IsNaN)) return "usage: move NAME x y z";
                    // An entity's object is named "name%index"; its name alone finds it.
                    GameObject go = GameObject.Find(args[0]) ?? UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name.StartsWith(args[0] + "%"));
                    if (go == null) return "no active object " + args[0];
                    go.transform.position = new Vector3(p[0], p[1], p[2]);
                    return null;
                case "show":
                    Show();
                    return null;
                default:
                    return "unknown command";
            }
        }

        /// <summary>What a button wired in the scene does: the public method on the active object of that type, then one frame.</summary>
        private static string Call(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            if (dot <= 0) return "usage: call Type.Method args";
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            Type type = Scene.Game.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            if (type == null) return "no component type " + typeName;
            UnityEngine.Object obj = UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
            if (obj == null) return "no active " + typeName;
            // Unlike a Unity button, which calls its wired method with the arguments set in the
            // inspector, this takes the first public overload of that name with a matching
            // parameter count. Every text argument must convert to that parameter's type, or the
            // next overload is tried.
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName && m.GetParameters().Length == args.Length))
            {
                object[] values;
                try { values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, Inv)).ToArray(); }
                catch (Exception) { continue; }
                try { m.Invoke(obj, values); }
                catch (TargetInvocationException e)
                {
                    // An exception inside the called method is recorded and logged rather than
                    // thrown, and the frame below still runs.
                    Host.Exceptions.Add(e.InnerException);
                    Debug.LogException(e.InnerException);
                }
                Host.RunFrame();
                return null;
            }
            return "no public method " + methodName + " of " + typeName + " for " + args.Length + " argument(s) of these types";
        }

        private static string F(float v) => v.ToString("0.###", Inv);

        private static object Member(object o, string name)
        {
            PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o);
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
            return f != null ? f.GetValue(o) : null;
        }

        /// <summary>The mode and the play state, the active screens with their visible texts, values and shown parts, where the camera stands, the playing audio, the audio snapshot and the stats that Steam keeps.</summary>
        private static void Show()
        {
            GameMode mode = Game.Instance != null ? Game.Instance.CurrentGameMode : null;
            Console.WriteLine("mode: " + (mode != null ? mode.Name : "none"));
            if (Game.Instance != null && Game.Instance.CurrentGameState != null) Console.WriteLine("play state: " + Game.Instance.CurrentGameState.CurrentPlayState);
            if (Scene.ScreenType != null)
                foreach (Component screen in UnityEngine.Object.FindObjectsOfType(Scene.ScreenType))
                {
                    bool top = Member(screen, "IsOnTop") is bool b && b;
                    Console.WriteLine("screen " + screen.GetType().Name + (top ? " (top)" : ""));
                    foreach (Component c in screen.GetComponentsInChildren<Component>())
                    {
                        string line = Describe(c);
                        if (line != null) Console.WriteLine("  " + line);
                    }
                    // The screen's parts that the game turns on and off (an arrow, a row of buttons).
                    foreach (FieldInfo f in screen.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (f.GetValue(screen) is GameObject part && part.activeInHierarchy) Console.WriteLine("  shown " + f.Name);
                }
            if (Camera.main != null)
            {
                Vector3 c = Camera.main.transform.position;
                Console.WriteLine("camera at " + F(c.x) + " " + F(c.y) + " " + F(c.z));
            }
            foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>())
                if (a.isPlaying) Console.WriteLine("audio " + (a.clip != null ? a.clip.name : "none") + (a.loop ? " loop" : "") + " volume " + F(a.volume));
            string snapshot = AudioManager.Instance.CurrentSnapshot;
            if (!string.IsNullOrEmpty(snapshot)) Console.WriteLine("snapshot " + snapshot);
            foreach (KeyValuePair<string, int> stat in Steamworks.SteamUserStats.Kept)
                Console.WriteLine("steam stat " + stat.Key + ": " + stat.Value);
        }

        private static string Describe(Component c)
        {
            string name = c.gameObject.name;
            if (c is Text t) return string.IsNullOrEmpty(t.text) ? null : "text " + name + ": \"" + t.text.Replace("\r", "").Replace("\n", "\\n") + "\"";
            if (c is Slider s) return "slider " + name + ": " + F(s.value);
            if (c is Image i) return i.fillAmount >= 1f ? null : "bar " + name + ": " + F(i.fillAmount);
            if (c is Toggle g) return "toggle " + name + ": " + (g.isOn ? "on" : "off");
            if (c is Button u) return u.interactable ? null : "button " + name + ": disabled";
            if (c.GetType().Assembly == Scene.Game && Member(c, "opened") is bool opened) return "item " + name + ": " + (opened ? "open" : "locked");
            PropertyInfo value = c.GetType().GetProperty("value", BindingFlags.Instance | BindingFlags.Public);
            if (c.GetType().Assembly != Scene.Game || value == null || value.PropertyType != typeof(int)) return null;
            int v = (int)value.GetValue(c);
            string[] labels = Member(c, "values") as string[];
            return c.GetType().Name.ToLowerInvariant() + " " + name + ": " + v + (labels != null && v >= 0 && v < labels.Length ? " \"" + labels[v] + "\"" : "");
        }
    }
}
