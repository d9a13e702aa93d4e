// Runs the example (the start command) as a separate process on a data folder and a cloud folder of its own,
// feeds it commands on standard input and returns what it printed. Several runs on one folder are one phone
// started several times.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Baikoh.Tests
{
    public sealed class GameRun : IDisposable
    {
        public readonly string Data, Cloud;

        public GameRun()
        {
            Data = Directory.CreateTempSubdirectory("baikoh-data-").FullName;
            Cloud = Directory.CreateTempSubdirectory("baikoh-cloud-").FullName;
        }

        public string DataFile(string name) => Path.Combine(Data, name);

        static string ExampleDll()
        {
            string here = Path.Combine(AppContext.BaseDirectory, "Baikoh.Example.dll");
            if (File.Exists(here) && File.Exists(Path.ChangeExtension(here, ".runtimeconfig.json"))) return here;
            // tests/Baikoh.Tests/bin/<Configuration>/net10.0/ -> example/bin/<Configuration>/net10.0/
            DirectoryInfo tfm = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string root = tfm.Parent.Parent.Parent.Parent.Parent.FullName;
            return Path.Combine(root, "example", "bin", tfm.Parent.Name, tfm.Name, "Baikoh.Example.dll");
        }

        // Runs the commands (one a line) and returns standard output.
        public string Run(params string[] commands)
        {
            ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            si.ArgumentList.Add(ExampleDll());
            si.Environment["BAIKOH_DATA"] = Data;
            si.Environment["BAIKOH_CLOUD"] = Cloud;
            using Process p = Process.Start(si);
            var output = p.StandardOutput.ReadToEndAsync();
            var errors = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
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
                if (line.StartsWith("scene ")) screens.Add("");
                if (screens.Count > 0) screens[screens.Count - 1] += line + "\n";
            }
            return screens;
        }

        public void Dispose()
        {
            try { Directory.Delete(Data, true); Directory.Delete(Cloud, true); } catch (IOException) { }
        }
    }
}
