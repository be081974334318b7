using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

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
        public static string Run(string program, string commands, string deviceJson = null, params string[] args) =>
            Run(program, new Func<string>[] { () => commands }, deviceJson, args);

        /// <summary>As above, the commands written in parts: each part is asked for once the one before is written (it may
        /// first wait for the program, or run another beside it).</summary>
        public static string Run(string program, Func<string>[] parts, string deviceJson, string[] args)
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
                var log = new StringBuilder();
                var previous = running;
                running = log;
                var error = Task.Run(() =>
                {
                    var buffer = new char[8192];
                    for (int n; (n = process.StandardError.Read(buffer, 0, buffer.Length)) > 0;)
                        lock (log)
                            log.Append(buffer, 0, n);
                });
                var dumps = process.StandardOutput.ReadToEndAsync();
                try
                {
                    foreach (var part in parts)
                    {
                        process.StandardInput.Write(part());
                        process.StandardInput.Flush();
                    }
                }
                finally
                {
                    running = previous;
                }
                process.StandardInput.Close();
                string output = dumps.Result;
                if (!process.WaitForExit(120000))
                    process.Kill();
                error.Wait();
                LastError = log.ToString();
                return output;
            }
        }

        // What the running program has written to standard error so far.
        static StringBuilder running;

        /// <summary>In a part of Run: waits (up to two minutes) until the running program's log holds the texts, in this
        /// order; true once it does.</summary>
        public static bool WaitForLog(params string[] texts)
        {
            var log = running;
            for (int i = 0; i < 1200; i++, Thread.Sleep(100))
                if (Holds(log, texts))
                    return true;
            return false;
        }

        static bool Holds(StringBuilder log, string[] texts)
        {
            string text;
            lock (log)
                text = log.ToString();
            int at = 0;
            foreach (string t in texts)
                if ((at = text.IndexOf(t, at)) < 0)
                    return false;
            return true;
        }

        /// <summary>For a part of the commands: waits until the running program's log holds text, then gives the commands.</summary>
        public static string AfterLog(string text, string commands = "")
        {
            WaitForLog(text);
            return commands;
        }

        /// <summary>Environment variables the runs get beside those above (a test sets and clears them).</summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> Environment = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>What the last run wrote to standard error (its log).</summary>
        public static string LastError { get; private set; }
    }
}
