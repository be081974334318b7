using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Runs FirstScreen on the stand-in host from a first start, with a device state, the smart hub's hand-off and the
    /// store server replacement (stubs/StoreServer) on a free port, whose address stands for "{store}" in the device
    /// state. What the run writes outside the repository is removed after it, the hand-off put back.
    /// </summary>
    static class FirstScreenRun
    {
        const string Program = "Tizen.Tv.App.FirstScreen/bin/com.quavilor.tv.csfs/bin/Tizen.Tv.App.FirstScreen.dll";
        const string HandOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        const string Start = "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer\nwait 1500\n";
        static readonly string[] Written = { "/home/owner/share", "/opt/usr/home/owner/share/com.quavilor.tv.csfs" };

        /// <summary>The requests the store server answered in the last run, one a line ("store: GET path -> status").</summary>
        public static string StoreLog { get; private set; }

        /// <summary>What the last run wrote to standard error (its log).</summary>
        public static string Log => StandInRun.LastError;

        /// <summary>The device state file the running program reads (a test may change it during the run).</summary>
        public static string DeviceFile { get; private set; }

        static IEnumerable<string> Entries(string dir) =>
            Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();

        // The top folder of path that does not exist yet, or null.
        static string Missing(string path)
        {
            string missing = null;
            for (var dir = new DirectoryInfo(path); dir != null && !dir.Exists; dir = dir.Parent)
                missing = dir.FullName;
            return missing;
        }

        /// <summary>Runs the smart-hub key's request, then the commands and exit; returns the dumps.</summary>
        public static string Run(string deviceState, string handOff, string commands) => Run(deviceState, handOff, commands, () => "");

        /// <summary>As above; then (each part asked for once the one before is written) gives the commands that follow them.</summary>
        public static string Run(string deviceState, string handOff, string commands, params Func<string>[] then) =>
            Run(deviceState, handOff, commands, then, null, null);

        /// <summary>As Run; then restarts the program on the data folder the first run left, with the restart's device
        /// state; each run's commands are asked for once its smart-hub key's request is written. Returns the restart's dumps.</summary>
        public static string RunAndRestart(string deviceState, string handOff, Func<string> commands, string restartState, Func<string> restartCommands) =>
            Run(deviceState, handOff, "", new[] { commands }, restartState, restartCommands);

        static string Run(string deviceState, string handOff, string commands, Func<string>[] then, string restartState, Func<string> restartCommands)
        {
            string data = Path.Combine(StandInRun.RepoRoot, Path.GetDirectoryName(Program), "../data");
            string device = DeviceFile = Path.GetTempFileName();
            var before = new HashSet<string>(Written.SelectMany(Entries));
            string[] missing = Written.Select(Missing).ToArray();
            string oldHandOff = File.Exists(HandOff) ? File.ReadAllText(HandOff) : null;
            var server = Process.Start(new ProcessStartInfo("python3")
            {
                ArgumentList = { Path.Combine(StandInRun.RepoRoot, "stubs/StoreServer/store_server.py"), "--port", "0" },
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            var requests = server.StandardError.ReadToEndAsync();
            try
            {
                string address = server.StandardOutput.ReadLine().Split(' ').Last().Replace("127.0.0.1", "localhost");
                File.WriteAllText(device, deviceState.Replace("{store}", address));
                Directory.CreateDirectory(Path.GetDirectoryName(HandOff));
                File.WriteAllText(HandOff, handOff);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                string output = StandInRun.Run(Program, then.Prepend(() => Start + commands).Append(() => "exit\n").ToArray(), device, new string[0]);
                if (restartState == null)
                    return output;
                File.WriteAllText(device, restartState.Replace("{store}", address));
                return StandInRun.Run(Program, new Func<string>[] { () => Start, restartCommands, () => "exit\n" }, device, new string[0]);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                StoreLog = requests.Result;
                File.Delete(device);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                foreach (string entry in Written.SelectMany(Entries).Where(e => !before.Contains(e)).OrderByDescending(e => e.Length).ToList())
                {
                    if (File.Exists(entry))
                        File.Delete(entry);
                    else if (Directory.Exists(entry))
                        Directory.Delete(entry, true);
                }
                foreach (string dir in missing.Where(d => d != null && Directory.Exists(d)))
                    Directory.Delete(dir, true);
                if (oldHandOff != null)
                    File.WriteAllText(HandOff, oldHandOff);
            }
        }
    }
}
