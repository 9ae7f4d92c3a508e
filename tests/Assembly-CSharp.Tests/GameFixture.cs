using System;
using System.IO;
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
            Host.Reset();
            Player.Scene.Build();
            Host.RunFrame();
        }

        public void Run(params string[] lines)
        {
            foreach (var line in lines)
                Player.Program.Execute(line);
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

        public void Dispose()
        {
            Host.Reset();
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }
}
