using System;
using System.IO;
using Player;
using UnityEngine;

namespace Game.Tests
{
    // A player run of its own: saves go to a new temporary folder, the player boots to the title,
    // and input lines go through the frame loop.
    public abstract class PlayerSession : IDisposable
    {
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));

        protected PlayerSession()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
            Host.Boot();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        protected static void Do(params string[] lines)
        {
            foreach (string l in lines) Host.Input(l);
        }

        // The title's new game through the opening (its difficulty choice, by default the second,
        // NORMAL, the game's own default, then two lines) to the main menu.
        public static void NewGame(string choice = "click Select1")
        {
            foreach (string l in new[] { "click NewGame", choice, "Submit", "Submit" }) Host.Input(l);
        }
    }
}
