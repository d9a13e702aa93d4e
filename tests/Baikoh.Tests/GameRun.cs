// Runs the example (the start command) as a separate process on a data folder and a cloud folder of its own,
// feeds it commands on standard input and returns what it printed. Several runs on one folder are one phone
// started several times. With what the tests share: the values on a screen, the PlayerPrefs and the profile the
// phone keeps, the server stand-in's database, and a Session (one start driven command by command).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Baikoh.Tests
{
    public sealed class GameRun : IDisposable
    {
        public readonly string Data, Cloud;

        // Two players' accounts (Session's settings), friends on Facebook.
        public static readonly string[] Ann = { "BAIKOH_PLAYER=Ann", "BAIKOH_FB_USER=Ann", "BAIKOH_FB_FRIENDS=Bob" };
        public static readonly string[] Bob = { "BAIKOH_PLAYER=Bob", "BAIKOH_FB_USER=Bob", "BAIKOH_FB_FRIENDS=Ann" };

        public GameRun()
        {
            Data = Directory.CreateTempSubdirectory("baikoh-data-").FullName;
            Cloud = Directory.CreateTempSubdirectory("baikoh-cloud-").FullName;
        }

        // A phone that has been to the menu once and through the versus tutorial.
        public static GameRun Ready()
        {
            GameRun g = new GameRun();
            // The first start is what creates playerprefs.json, so Prefs can only be changed after
            // it.
            g.Run("wait 8");
            // Marks the versus tutorial as done. Without it, Versus opens the tutorial scene
            // instead of the menu.
            g.Prefs(p => p["ints"]["VsTuto"] = 2);
            return g;
        }

        public string DataFile(string name) => Path.Combine(Data, name);

        public string CloudFile(params string[] path) => Path.Combine(Cloud, Path.Combine(path));

        // The server stand-in's database.
        public JObject Database() => JObject.Parse(File.ReadAllText(CloudFile("firebase", "database.json")));

        // The PlayerPrefs (playerprefs.json), changed and written back first when asked.
        public JObject Prefs(Action<JObject> change = null)
        {
            JObject prefs = JObject.Parse(File.ReadAllText(DataFile("playerprefs.json")));
            if (change == null) return prefs;
            change(prefs);
            File.WriteAllText(DataFile("playerprefs.json"), prefs.ToString());
            return prefs;
        }

        // The profile (BaikohData.dat, as DataControl keeps it), changed and written back first when asked.
        public BaikohData Profile(Action<BaikohData> change = null)
        {
            BaikohData d;
            using (FileStream f = File.OpenRead(DataFile("BaikohData.dat"))) d = (BaikohData)new BinaryFormatter().Deserialize(f);
            if (change == null) return d;
            change(d);
            using (FileStream f = File.Create(DataFile("BaikohData.dat"))) new BinaryFormatter().Serialize(f, d);
            return d;
        }

        static string ExampleDll()
        {
            string here = Path.Combine(AppContext.BaseDirectory, "Baikoh.Example.dll");
            // dotnet needs the runtimeconfig next to the dll to run it, so a copy without one is
            // not used.
            if (File.Exists(here) && File.Exists(Path.ChangeExtension(here, ".runtimeconfig.json"))) return here;
            // tests/Baikoh.Tests/bin/<Configuration>/net10.0/ -> example/bin/<Configuration>/net10.0/
            DirectoryInfo tfm = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five levels up from net10.0: Configuration, bin, Baikoh.Tests, tests, then the
            // repository root.
            string root = tfm.Parent.Parent.Parent.Parent.Parent.FullName;
            return Path.Combine(root, "example", "bin", tfm.Parent.Name, tfm.Name, "Baikoh.Example.dll");
        }

        // The example started on a data folder and a cloud folder, with settings "NAME=value" added to its environment.
        internal static Process Start(string data, string cloud, params string[] env)
        {
            ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            si.ArgumentList.Add(ExampleDll());
            si.Environment["BAIKOH_DATA"] = data;
            si.Environment["BAIKOH_CLOUD"] = cloud;
            // Later entries override earlier ones. Session puts BAIKOH_SEED first, so a seed
            // passed in env wins.
            foreach (string e in env) si.Environment[e.Split('=')[0]] = e.Split('=')[1];
            return Process.Start(si);
        }

        // Runs the commands (one a line) and returns standard output.
        public string Run(params string[] commands)
        {
            using Process p = Start(Data, Cloud);
            // Both streams are read while the app runs. Otherwise a full pipe could stall it and
            // WaitForExit would time out.
            var output = p.StandardOutput.ReadToEndAsync();
            var errors = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing input ends the app once it has run the last command.
            p.StandardInput.Close();
            // Two minutes. A hung run is killed along with its children, and its output so far
            // goes into the failure.
            if (!p.WaitForExit(120000)) { p.Kill(true); Assert.Fail("the example did not end; stdout:\n" + output.Result); }
            Assert.True(p.ExitCode == 0, "exit code " + p.ExitCode + "\nstdout:\n" + output.Result + "\nstderr:\n" + errors.Result);
            return output.Result;
        }

        // The screens printed by `show`, in order: each starts with its "scene N name" line.
        public static List<string> Screens(string output)
        {
            List<string> screens = new List<string>();
            foreach (string line in output.Split('\n'))
            {
                // Lines before the first "scene " line belong to no screen and are dropped.
                if (line.StartsWith("scene ")) screens.Add("");
                if (screens.Count > 0) screens[screens.Count - 1] += line + "\n";
            }
            return screens;
        }

        // What a screen shows for the object at Canvas/path.
        public static string Value(string screen, string path) => Regex.Match(screen, "^Canvas/" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;

        // Commands, then more.
        public static string[] Then(string[] first, params string[] more) => first.Concat(more).ToArray();

        public void Dispose()
        {
            // A file still held open leaves the folder behind rather than failing the test.
            try { Directory.Delete(Data, true); Directory.Delete(Cloud, true); } catch (IOException) { }
        }
    }

    // The example started once on a data folder and a cloud folder, with BAIKOH_SEED and any settings "NAME=value"
    // (BAIKOH_PLAYER, BAIKOH_FB_USER...); Do sends commands and returns what they printed (read up to the error
    // line of an unknown marker command); Send sends one without waiting: what it prints comes with the next Do.
    sealed class Session : IDisposable
    {
        readonly Process p;
        readonly StringBuilder errors = new StringBuilder();
        readonly List<string> lines = new List<string>(); // all it has printed
        int marks;

        public Session(GameRun g, int seed = 1) : this(g.Data, g.Cloud, null, seed) { }

        public Session(string data, string cloud, string[] env = null, int seed = 1)
        {
            // BAIKOH_SEED comes first, so the same seed gives the same letters on every run.
            p = GameRun.Start(data, cloud, (env ?? new string[0]).Prepend("BAIKOH_SEED=" + seed).ToArray());
            p.ErrorDataReceived += (s, e) => { lock (errors) errors.Append(e.Data).Append('\n'); };
            p.BeginErrorReadLine();
        }

        /// <summary>
        /// Trimmed, so "" means nothing at all was written to standard error.
        /// </summary>
        public string Errors { get { lock (errors) return errors.ToString().Trim(); } }

        public void Send(string command)
        {
            p.StandardInput.WriteLine(command);
            p.StandardInput.Flush();
        }

        public string Do(params string[] commands)
        {
            // Each Do ends with a fresh marker, so a leftover marker line can never end a later
            // read.
            string mark = "mark" + ++marks;
            Send(string.Join("\n", commands.Append(mark)));
            StringBuilder o = new StringBuilder();
            string line;
            // Also stops if the app exits, when ReadLine returns null.
            while ((line = p.StandardOutput.ReadLine()) != null && line != "error: unknown command: " + mark)
            {
                o.Append(line).Append('\n');
                lines.Add(line);
            }
            return o.ToString();
        }

        // Where its output has got to, and whether a line printed since that mark holds the text.
        public int Mark => lines.Count;

        public bool Showed(int mark, string text) => lines.Skip(mark).Any(l => l.Contains(text));

        public void Dispose()
        {
            // Closing input makes the app end. After a minute it is killed instead.
            p.StandardInput.Close();
            if (!p.WaitForExit(60000)) p.Kill(true);
        }

        // One start of the phone: the commands' output, once it has closed without a script error.
        public static string Run(string data, string cloud, string[] env, params string[] commands)
        {
            Session session = new Session(data, cloud, env);
            string output;
            using (session) output = session.Do(commands);
            Assert.Equal("", session.Errors);
            // ExitCode can be read because Dispose has waited for the exit.
            Assert.Equal(0, session.p.ExitCode);
            return output;
        }
    }
}
