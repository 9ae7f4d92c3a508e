using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using UnityEngine;

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// Starts the game as the Player does, with its save in a folder of its own, and runs the
    /// Player's commands; Show gives what the `show` command prints.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "shaqfu-tests-" + Guid.NewGuid().ToString("N"));

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
            Start();
        }

        public void Start()
        {
            UnloadLevel();
            Host.Reset();
            // The input manager outlives a game; it reads and listens to the new game's settings
            // as it would in a new program.
            typeof(InputManager).GetField("_initialized", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(InputManager.Instance, false);
            Player.Scene.Build();
            Host.RunFrame();
        }

        public void Run(params string[] lines)
        {
            foreach (var line in lines)
                Player.Program.Execute(line);
        }

        /// <summary>
        /// A new game from the main menu with the difficulty confirmed: the first level loaded and
        /// playing.
        /// </summary>
        public void StartNewGame()
        {
            Run("call MenuViewController.NewGame", "frames 2", "call DifficultyViewController.OnConfirm", "frames 40");
        }

        public static EntityWorld World
        {
            get { return ShaqFuGame.Instance.GetGameModeByName("SessionGameMode").EntityWorld; }
        }

        public static EventedList<T> Map<T>()
        {
            return World.ComponentsManager.GetComponentsMapByType<T>();
        }

        /// <summary>The active entities of that name.</summary>
        public static int[] Active(string name)
        {
            var entities = Map<com.lordazo.DRAROLOR.CES.Components.EntityComponent>();
            return World.ActiveEntities.Where(i => entities[i].entityName == name).ToArray();
        }

        public static PlayStateTypes PlayState
        {
            get { return Game.Instance.CurrentGameState.CurrentPlayState; }
        }

        public string Show()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { Player.Program.Execute("show"); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        /// <summary>
        /// The session's managers and the input manager live as long as the program: a level still
        /// loaded is unloaded, as leaving it does, and the running mode lets go of them, so the
        /// next game starts them clean.
        /// </summary>
        private static void UnloadLevel()
        {
            if (LevelManager.Instance != null)
                LevelManager.Instance.UnloadSyncroXbox();
            if (Game.Instance != null && Game.Instance.CurrentGameMode != null)
                Game.Instance.CurrentGameMode.Deactivate();
        }

        public void Dispose()
        {
            UnloadLevel();
            Host.Reset();
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }
}
