using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// A run of the game as the host starts it, on a fresh engine and data folder, driven by the host's commands.
    public sealed class Play
    {
        readonly StringWriter output = new StringWriter();
        public readonly Host.Session Session;
        public readonly string DataDir;

        public Play(string dataDir = null, bool online = false)
        {
            Engine.Reset();
            DataDir = dataDir ?? Directory.CreateTempSubdirectory().FullName;
            Application.persistentDataPath = DataDir;
            Application.online = online;
            Session = new Host.Session(output);
            Session.Start();
        }

        /// Runs the commands and returns what they printed.
        public string Do(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (var c in commands) Session.Execute(c);
            return output.ToString().Substring(start);
        }

        /// Ends this run as the host does (PlayerPrefs saved) and starts the next one on the same data folder.
        public Play Restart()
        {
            Session.Stop();
            return new Play(DataDir);
        }
    }
}
