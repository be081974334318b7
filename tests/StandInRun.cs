using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Starts a program of the tree on the stand-in host, feeds it host commands and returns what it printed.</summary>
    static class StandInRun
    {
        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "TizenTv.slnx")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>Runs program (a path below the repository) with the commands on standard input; returns standard output.</summary>
        public static string Run(string program, string commands, string deviceJson = null, params string[] args)
        {
            string dll = Path.Combine(RepoRoot, program);
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(dll),
            };
            start.ArgumentList.Add(dll);
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            start.Environment["LD_PRELOAD"] = Path.Combine(Path.GetDirectoryName(dll), "libstandin-smack.so");
            if (deviceJson != null)
                start.Environment["TV_DEVICE_JSON"] = deviceJson;
            foreach (var variable in Environment)
                start.Environment[variable.Key] = variable.Value;
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(commands);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(120000))
                    process.Kill();
                LastError = error.Result;
                return output;
            }
        }

        /// <summary>Environment variables the runs get beside those above (a test sets and clears them).</summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> Environment = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>What the last run wrote to standard error (its log).</summary>
        public static string LastError { get; private set; }
    }
}
