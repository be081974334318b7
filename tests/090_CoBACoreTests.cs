using System.Collections.Generic;
using System.IO;
using System.Runtime.Loader;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;
using Vconf = Tizen.TV.System.Vconf;

namespace Tests
{
    public class CoBACoreTests
    {
        static readonly object started = Start();

        // The core logs through its logger, whose error lines wait for the logger's thread: start it as the program does
        // (after the platform, which finds the device libraries the logger's threads name themselves through).
        static object Start()
        {
            Assert.NotNull(Tizen.Applications.PackageManager.GetPackage("com.quavilor.tv.coba"));
            // The event manager first, as the start does: the logger's watchdog thread posts to it every few seconds.
            FSEventManager.Initialize();
            FSLogger.Initialize("com.quavilor.tv.coba", "CoBA");
            return new object();
        }

        public CoBACoreTests()
        {
            Assert.NotNull(started);
        }

        // A class registered again replaces the first only with a higher version; an equal or lower one is refused.
        [Fact]
        public void ComponentVersionHigherReplacesEqualOrLowerRefused()
        {
            var cvm = new ComponentVersionManager();
            DelegateFork first = (parent, id) => null;
            DelegateFork second = (parent, id) => null;

            Assert.True(cvm.Add("s/x", new ComponentAgent(first, 1)));
            Assert.False(cvm.Add("s/x", new ComponentAgent(second, 1)));
            Assert.Same(first, cvm.Data("s/x"));
            Assert.True(cvm.Add("s/x", new ComponentAgent(second, 2)));
            Assert.Same(second, cvm.Data("s/x"));
            Assert.False(cvm.Add("s/x", new ComponentAgent(first, 1)));
            Assert.Same(second, cvm.Data("s/x"));
        }

        // A key the core names in another spelling reaches its declared twin's vconf entry; a key added for CoBA
        // keeps an entry of its own; system-info keys read the device and cannot be written.
        [Fact]
        public void ConfigKeysReachTheirVconfEntries()
        {
            var config = FSConfigAdapter.GetInstance();
            Assert.True(config.SetConfigStr(FSConfigAdapter.StrKey.LastService, "org.tizen.tv-viewer"));
            Assert.Equal("org.tizen.tv-viewer", Vconf.GetString("memory/volt/last_service"));
            Assert.True(config.SetConfigInt(FSConfigAdapter.IntKey.MSOCONFIG, 3));
            Vconf.GetInt("db/coba/msoconfig", out int mso);
            Assert.Equal(3, mso);
            Assert.True(config.GetConfigStr(FSConfigAdapter.StrKey.FirstScreenType, out string type));
            Assert.Equal("com.quavilor.tv.coba", type);
            Assert.False(config.SetConfigStr(FSConfigAdapter.StrKey.PluginPath, "plugins"));
            Assert.False(config.SetConfigInt(FSConfigAdapter.IntKey.CountrySetting, 1));
        }

        class QueueContext : SynchronizationContext
        {
            public readonly List<(SendOrPostCallback, object)> Posts = new List<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => Posts.Add((d, state));
        }

        // The app row's edits: insert after a tile (at the front when that tile is unknown), move by index, rename
        // only a known tile, remove; the saved cache holds the row in that order.
        [Fact]
        public void AppRowEditsKeepOrderAndAreSaved()
        {
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            FSEventManager.Initialize();
            SynchronizationContext.SetSynchronizationContext(previous);
            DB.Initialize("com.quavilor.tv.coba", null);
            Directory.CreateDirectory(DB.PATH_DATA);
            // The smart hub's hand-off already taken: the row is only what the edits make.
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.MakeYourSmartHub, "");
            try
            {
                var cache = new AppLayerCache(null);
                // The device has a tuner, so a first row starts with the live TV tile: the edits start from an empty row.
                cache.RemoveComponent("s/livetv@RF");
                cache.AddComponent("d/webapp@a");
                cache.AddComponent("d/webapp@c");
                cache.InsertComponent("d/webapp@a", "d/webapp@b");
                cache.InsertComponent("d/webapp@unknown", "s/livetv@RF");
                Assert.Equal(new[] { "s/livetv@RF", "d/webapp@a", "d/webapp@b", "d/webapp@c" }, cache.AppList());
                cache.MoveComponent(0, 3);
                cache.RenameComponent("d/webapp@b", "d/webapp@B");
                cache.RenameComponent("d/webapp@missing", "d/webapp@x");
                cache.RemoveComponent("d/webapp@c");
                var row = new[] { "d/webapp@a", "d/webapp@B", "s/livetv@RF" };
                Assert.Equal(row, cache.AppList());

                foreach (var (callback, state) in context.Posts.ToArray())
                    callback(state);
                Assert.Equal(row, new AppLayerCache(null).AppList());
            }
            finally
            {
                Directory.Delete("/home/owner/apps_rw/com.quavilor.tv.coba", true);
            }
        }
    

        class Service : IHandleService, IServiceReady
        {
            public readonly List<string> Ready = new List<string>();
            public (string, Dictionary<string, string>, ServiceManager.ReplyCallback) Command;
            public void OnServiceReady(string command) => Ready.Add(command);
            public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback) =>
                Command = (command, values, callback);
        }

        // A service the caller waits for is told to it, on the main loop, once a handler registers (no waiting once it
        // is ready); a command reaches its handler with its values and reply; nobody's or a removed handler's command
        // is not invoked, and a handle removed twice is refused.
        [Fact]
        public void ServicesAreToldReadyAndCommandsReachTheirHandler()
        {
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            FSEventManager.Initialize();
            SynchronizationContext.SetSynchronizationContext(previous);
            // An earlier test's queue, whose drain was posted to a loop that no longer runs, would hold this test's events.
            var queue = (Queue<System.Action>)typeof(FSEventManager).GetField("delayedQueue",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            lock (queue)
                queue.Clear();
            var services = new ServiceManager();
            var caller = new Service();
            var widget = new Service();

            Assert.NotNull(services.RegisterServiceReady("launch_usb_detail_info", caller));
            Assert.False(services.InvokeService("launch_usb_detail_info", null));
            object handle = services.RegisterCommand("launch_usb_detail_info", "key: uiJson", widget);
            Assert.True(services.IsServiceReady("launch_usb_detail_info"));
            Assert.Null(services.RegisterServiceReady("launch_usb_detail_info", new Service()));
            Assert.Empty(caller.Ready);
            foreach (var (callback, state) in context.Posts.ToArray())
                callback(state);
            Assert.Equal(new[] { "launch_usb_detail_info" }, caller.Ready);

            var values = new Dictionary<string, string> { { "uiJson", "{}" } };
            ServiceManager.ReplyCallback reply = result => { };
            Assert.True(services.InvokeService("launch_usb_detail_info", values, reply));
            Assert.Equal(("launch_usb_detail_info", values, reply), widget.Command);
            Assert.False(services.InvokeService("launch_edit_source_popup", values));

            Assert.True(services.UnregisterCommand(handle));
            Assert.False(services.InvokeService("launch_usb_detail_info", values));
            Assert.ThrowsAny<global::System.Exception>(() => services.UnregisterCommand(handle));
            global::System.GC.KeepAlive(widget);
        }

        // A timer's start waits on the main loop: a sync stop of the back end's timer made before it runs keeps the
        // timer stopped.
        [Fact]
        public void ASyncStopBeforeTheQueuedStartRunsKeepsTheTimerStopped()
        {
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            FSEventManager.Initialize();
            SynchronizationContext.SetSynchronizationContext(previous);
            // CoBA's back end shares the name ImplNUI with FirstScreen's, which the tests load: it gets its own context.
            var type = new AssemblyLoadContext("coba").LoadFromAssemblyPath(Path.Combine(StandInRun.RepoRoot,
                "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba.edenview/shared/res/ImplNUI.dll"))
                .GetType("Tizen.Tv.App.CoBA.Edenview.Library.CSTimerImpl");
            var timer = (Tizen.TV.Service.CoBA.BPI.Library.CSTimer)global::System.Activator.CreateInstance(type, 1000u, "", "", 0);
            var nuiTimer = (Tizen.NUI.Timer)type.GetField("timer",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(timer);

            timer.Start();
            timer.Stop(true);
            foreach (var (callback, state) in context.Posts.ToArray())
                callback(state);
            Assert.False(nuiTimer.IsRunning());
        }
    }
}
