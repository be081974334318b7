// Stands in for the TV platform: the stand-in host that runs an application and reads its commands from standard input.
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Applications;

namespace Tizen.StandIn
{
    /// <summary>
    /// Runs an application's lifecycle on the main loop and reads commands, one a line:
    /// appcontrol OPERATION [key=value ...] [--caller=APPID], wait MS, vconf KEY VALUE, datacontrol DATAID get|set|add|remove KEY [VALUE], pause, resume, exit, and whatever
    /// the UI layer registers (key NAME, dump).
    /// </summary>
    public static class Host
    {
        /// <summary>Commands that other layers add (the UI layer adds key and dump).</summary>
        public static readonly Dictionary<string, Action<string[]>> UICommands = new Dictionary<string, Action<string[]>>();

        internal static void Run(CoreApplication app, string[] args)
        {
            VconfSetPoster(vconfPoster);
            MainLoop.Post(() =>
            {
                try
                {
                    app.HostCreate();
                    Launches.Listen(app);
                    if (app.IsUIApp)
                        app.HostResume();
                    if (args != null && args.Length > 0)
                        app.HostAppControl(ParseAppControl(args, 0));
                }
                finally
                {
                    var reader = new Thread(() => ReadCommands(app)) { IsBackground = true, Name = "stand-in commands" };
                    reader.Start();
                }
            });
            MainLoop.Run();
            ExitWithMain();
        }

        /// <summary>
        /// On the TV the process ends with its application, whatever threads it still runs; here the
        /// runtime would wait for them. So once the main loop is done, Main is given a moment to finish
        /// and the process then ends.
        /// </summary>
        static void ExitWithMain()
        {
            new Thread(() =>
            {
                Thread.Sleep(1000);
                Console.Out.Flush();
                Environment.Exit(Environment.ExitCode);
            }) { IsBackground = true, Name = "stand-in exit" }.Start();
        }

        /// <summary>Builds the request of "OPERATION [key=value ...]" from words[start..].</summary>
        public static ReceivedAppControl ParseAppControl(string[] words, int start)
        {
            string operation = words.Length > start ? words[start] : AppControlOperations.Default;
            var data = new Dictionary<string, object>();
            string caller = null;
            for (int i = start + 1; i < words.Length; i++)
            {
                int eq = words[i].IndexOf('=');
                if (words[i].StartsWith("--caller="))
                    caller = words[i].Substring(eq + 1);
                else if (eq > 0)
                    data[words[i].Substring(0, eq)] = words[i].Substring(eq + 1);
            }
            return new ReceivedAppControl(operation, data, caller);
        }

        static void ReadCommands(CoreApplication app)
        {
            string line;
            bool exit = false;
            while (!exit && (line = Console.In.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                using (var done = new ManualResetEventSlim())
                {
                    MainLoop.Post(() =>
                    {
                        try
                        {
                            exit = Execute(app, words, done);
                        }
                        catch (Exception e)
                        {
                            Log.Error("StandIn", "command '" + line + "' failed: " + e);
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }
            if (!exit)
                MainLoop.Post(() => Exit(app));
        }

        /// <summary>Runs one command on the loop; done is set once what it started has run.</summary>
        static bool Execute(CoreApplication app, string[] words, ManualResetEventSlim done)
        {
            Action finish = () => MainLoop.Post(() => done.Set());
            switch (words[0])
            {
                case "wait":
                    MainLoop.Post(() => done.Set(), words.Length > 1 ? int.Parse(words[1]) : 0);
                    return false;
                case "appcontrol":
                    app.HostAppControl(ParseAppControl(words, 1));
                    break;
                case "pause":
                    app.HostPause();
                    break;
                case "resume":
                    app.HostResume();
                    break;
                case "exit":
                    Exit(app);
                    done.Set();
                    return true;
                case "vconf":
                    SetVconf(words[1], string.Join(" ", words, 2, words.Length - 2));
                    break;
                case "bixby":
                    BixbyIncoming("1.0", words[1], (++bixbyRequests).ToString(), string.Join(" ", words, 2, words.Length - 2));
                    break;
                case "datacontrol":
                    Tizen.Applications.DataControl.Provider.HostRequest(words);
                    break;
                default:
                    if (app.IsUIApp && UICommands.TryGetValue(words[0], out var command))
                        command(words);
                    else
                        Log.Error("StandIn", "unknown command: " + string.Join(" ", words));
                    break;
            }
            finish();
            return false;
        }

        delegate void VconfPoster(IntPtr work, IntPtr arg);

        // A vconf change reaches the key's callbacks on the main loop, as on the device (stubs/native/vconf.c).
        static readonly VconfPoster vconfPoster = (work, arg) => MainLoop.Post(() => RunNative(work, arg));

        static unsafe void RunNative(IntPtr work, IntPtr arg) => ((delegate* unmanaged<IntPtr, void>)work)(arg);

        [System.Runtime.InteropServices.DllImport("libvconf.so.0", EntryPoint = "standin_vconf_set_poster")]
        static extern void VconfSetPoster(VconfPoster post);

        static int bixbyRequests;

        /// <summary>The voice assistant's service sends the app a command (bixby COMMAND CONTENT: a path rule's state is
        /// "emes_state" with the state's JSON), through the library the app reached it by (stubs/native/bixby_ipc.c).</summary>
        [System.Runtime.InteropServices.DllImport("libbixby-ipc.so.0", EntryPoint = "standin_bixby_incoming")]
        static extern int BixbyIncoming(string version, string command, string requestId, string content);

        [System.Runtime.InteropServices.DllImport("libvconf.so.0", EntryPoint = "vconf_set_int")]
        static extern int VconfSetInt(string key, int value);

        [System.Runtime.InteropServices.DllImport("libvconf.so.0", EntryPoint = "vconf_set_bool")]
        static extern int VconfSetBool(string key, int value);

        [System.Runtime.InteropServices.DllImport("libvconf.so.0", EntryPoint = "vconf_set_str")]
        static extern int VconfSetStr(string key, string value);

        /// <summary>Sets a vconf key as the device or another program would: a whole number is set as an int,
        /// true or false as a bool, anything else as a string; the key's listeners are told.</summary>
        static void SetVconf(string key, string value)
        {
            Log.Info("StandIn", "vconf " + key + " = " + value);
            if (int.TryParse(value, out int number))
                VconfSetInt(key, number);
            else if (bool.TryParse(value, out bool flag))
                VconfSetBool(key, flag ? 1 : 0);
            else
                VconfSetStr(key, value);
        }

        static void Exit(CoreApplication app)
        {
            app.HostTerminate();
            Launches.Stop();
            Console.Out.Flush();
            MainLoop.Quit();
        }
    }
}
