// Each test starts the game afresh through the host in example/, in its own PERSISTENT_DATA_PATH,
// with the studio server stand-in in this process, and reads what the game logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlotMakerHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SlotMaker.Tests
{
    /// <summary>
    /// Base for every test class. xUnit builds one instance per test, so each test gets a new data
    /// folder, and parallel runs are disabled because the environment variable and Console.Out are
    /// process-wide.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "slotmaker-tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects everything the game writes to the console; Logged returns slices of it.
        /// </summary>
        readonly StringWriter log = new StringWriter();
        readonly TextWriter stdout = Console.Out;

        protected GameTest()
        {
            // Set before any Host.Start so the game uses this folder for its saved data.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
            Console.SetOut(log);
        }

        /// <summary>
        /// The optional settings file is written before Host.Start so that it already exists when
        /// the game starts.
        /// </summary>
        protected void Start(string serverSettings = null)
        {
            if (serverSettings != null)
            {
                Directory.CreateDirectory(Path.Combine(dataPath, "StudioServer"));
                File.WriteAllText(Path.Combine(dataPath, "StudioServer", "settings.txt"), serverSettings);
            }
            Host.Start();
        }

        /// <summary>Runs typed commands and returns what the game logged meanwhile.</summary>
        protected string Run(params string[] commands)
        {
            // Commands run one by one, in the given order.
            return Logged(() => commands.ToList().ForEach(Host.Run));
        }

        protected string Logged(Action action)
        {
            // Remembers how much text the log held before, for example 120 characters, and returns
            // only what was written from character 120 on.
            int from = log.GetStringBuilder().Length;
            action();
            return log.ToString().Substring(from);
        }

        protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
        protected static string TextOf(string name) { return Get<Text>(name).text; }
        /// <summary>
        /// An object counts as active when Host.Find returns it.
        /// </summary>
        protected static bool Active(string name) { return Host.Find(name) != null; }
        protected static bool Interactable(string name) { return Get<Selectable>(name).interactable; }
        /// <summary>
        /// Only top-level files whose names start with SlotData are matched.
        /// </summary>
        protected string[] SlotFiles() { return Directory.GetFiles(dataPath, "SlotData*"); }

        protected void StartWithNick(string nick = "Bob")
        {
            Start();
            Run("type InputFieldNickName " + nick, "click ButtonConfirmNickName");
        }

        /// <summary>
        /// Writes a saved layout as the editor writes it: symbol(rotor, position) on each position,
        /// pay-table rows (or poker payouts) from pays, and extra lines first so their keys win.
        /// </summary>
        protected string WriteLayout(string name, int rotors, Func<int, int, string> symbol, Dictionary<string, int[]> pays, params string[] extra)
        {
            List<string> lines = new List<string>(extra);
            // Poker mode is recognised only from the exact extra line "#ISPOKER=True#", and then
            // no pay-table rows are written.
            bool poker = extra.Contains("#ISPOKER=True#");
            lines.AddRange(new[] { "#ISPOKER=" + poker + "#", "#ISMOBILEMODE=False#", "#WANT_PAYTABLE_ABOVE=False#", "#ROTOR_COLOR=FF0000#" });
            List<KeyValuePair<string, int[]>> rows = pays.ToList();
            // Exactly 20 rows are written: rows past the end of pays get zeros and an empty sprite
            // name, and entries past the 20th are dropped; each array needs at least five values.
            for (int i = 0; i < 20 && !poker; i++)
            {
                int[] got = i < rows.Count ? rows[i].Value : new int[5];
                for (int n = 1; n <= 5; n++)
                {
                    lines.Add("#PAYTABLE_VAL_" + i + "_Got" + n + "=" + got[n - 1] + "#");
                }
                lines.Add("#PAYTABLE_VAL_" + i + "_SpriteName=" + (i < rows.Count ? rows[i].Key : string.Empty) + "#");
            }
            for (int r = 0; r < rotors; r++)
            {
                for (int k = 0; k < 20; k++)
                {
                    lines.Add("#ROTOR_DATA_" + r + "_" + k + "_=" + symbol(r, k) + "#");
                    lines.Add("#IMG_SIZE_" + r + "_" + k + "_=(2.5, 3.0)#");
                }
                lines.Add("#PERSONAL_IMG_ABOVE_" + r + "_=NULL#");
                lines.Add("#PERSONAL_IMG_BELOW_" + r + "_=NULL#");
            }
            // Name, GUID without dashes and rotor count are joined by underscores after the fixed
            // owner Bob, so a name containing underscores is written as is.
            string file = "SlotData_Bob_" + Guid.NewGuid().ToString("N") + "_" + name + "_" + rotors;
            Directory.CreateDirectory(dataPath);
            File.WriteAllLines(Path.Combine(dataPath, file), lines);
            return file;
        }

        /// <summary>
        /// Restores the console, disposes the host's server and deletes the data folder with
        /// everything in it.
        /// </summary>
        public void Dispose()
        {
            Console.SetOut(stdout);
            Host.server.Dispose();
            Directory.Delete(dataPath, true);
        }
    }
}
