using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Tizen.StandIn;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Xunit;

namespace Tests
{
    // The launcher's process-wide state (the package folders, the event queue) is set up for these
    // tests alone.
    public sealed class LauncherSetup : IDisposable
    {
        // The main loop: what the launcher posts is left there (the back end it would need is absent).
        class Loop : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { }
        }

        readonly string root = Path.Combine(Path.GetTempPath(), "fs-components-" + Guid.NewGuid().ToString("N"));

        public LauncherSetup()
        {
            UnsetFolders();
            Device.List("packages").Add(new JsonObject { ["id"] = "test.fs.components", ["root"] = root });
            DB.Initialize("test.fs.components");
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new Loop());
            EventManager.Initialize();
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        // The event queue is emptied and the package folders unset, as before these tests.
        public void Dispose()
        {
            var queue = (Queue<Action>)typeof(EventManager).GetField("delayedQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (queue)
                queue.Clear();
            UnsetFolders();
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        static void UnsetFolders()
        {
            foreach (var (name, value) in new (string, object)[] { ("flag", false), ("_PATH_DATA", null), ("PATH_ROOT", null) })
                typeof(DB).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }
    }

    [CollectionDefinition("FirstScreen components", DisableParallelization = true)]
    public class FirstScreenComponentsCollection : ICollectionFixture<LauncherSetup> { }

    [Collection("FirstScreen components")]
    public class ComponentsTests
    {
        // A back end that takes every call and keeps the names of the calls.
        public class BackEnd : DispatchProxy
        {
            public readonly List<string> Calls = new List<string>();
            protected override object Invoke(MethodInfo method, object[] args)
            {
                Calls.Add(method.Name);
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        [Fact]
        public void VersionManagerReplacesOnlyWithAHigherVersion()
        {
            DelegateFork first = (p, id) => null, second = (p, id) => null;
            var cvm = new ComponentVersionManager();
            Assert.True(cvm.Add("d/x", new ComponentAgent(first, 2)));
            Assert.False(cvm.Add("d/x", new ComponentAgent(second, 2)));
            Assert.False(cvm.Add("d/x", new ComponentAgent(second, 1)));
            Assert.Same(first, cvm.Data("d/x"));
            Assert.True(cvm.Add("d/x", new ComponentAgent(second, 3)));
            Assert.Same(second, cvm.Data("d/x"));
            Assert.Null(cvm.Data("d/y"));
        }

        [Theory]
        [InlineData("d/webapp@111", "d/webapp", "111")]
        [InlineData("s/livetv@HDMI@1", "s/livetv", "HDMI@1")]
        [InlineData("org.tizen.browser", "org.tizen.browser", "")]
        public void ComponentIdsSplitAtTheFirstAt(string id, string classId, string instanceId)
        {
            Component.SeperateComponentID(id, out string c, out string i);
            Assert.Equal((classId, instanceId), (c, i));
            if (instanceId != "")
                Assert.Equal(id, Component.ComponentID(c, i));
        }

        // The hand-off file: entries not for the launcher or for TV Plus are left out, the service's
        // own entries go first, a repeated app keeps its first place, and the browser keeps its bare id.
        [Fact]
        public void HandOffPutsServiceEntriesFirstAndDropsSkippedAndRepeatedOnes()
        {
            string handOff = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
            bool ownerExisted = Directory.Exists("/home/owner");
            Directory.CreateDirectory(Path.GetDirectoryName(handOff));
            File.WriteAllText(handOff, @"[
                {""appId"":""111"",""launcherApp"":""true"",""contentId"":""C1""},
                {""appId"":""222"",""launcherApp"":""false""},
                {""appId"":""TV_PLUS_9"",""launcherApp"":""true""},
                {""appId"":""333"",""launcherApp"":""true"",""contentId"":""QUAVILOR_SERVICE1"",""title"":""Three""},
                {""appId"":""111"",""launcherApp"":""true""},
                {""appId"":""org.tizen.browser"",""launcherApp"":""true""}]");
            try
            {
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, 1);
                var row = new AppLayerCache();
                row.ReloadSmartHub(true);
                Assert.Equal(new[] { "d/webapp@333", "d/webapp@111", "org.tizen.browser" }, row.AppList());
                string title = null;
                Assert.True(new PreviewManager().Get("333", "title", ref title));
                Assert.Equal("Three", title);
            }
            finally
            {
                File.Delete(handOff);
                if (!ownerExisted)
                    Directory.Delete("/home/owner", true);
            }
        }

        // The row's edits: an unknown anchor inserts at the front, a move counts its target after
        // the removal, and a remove or rename of an unknown id changes nothing.
        [Fact]
        public void RowEditsKeepTheirPositions()
        {
            var row = new AppLayerCache();
            row.SetAppList(new[] { "a", "b", "c" });
            row.InsertComponent("none", "x");
            row.InsertComponent("b", "y");
            Assert.Equal(new[] { "x", "a", "b", "y", "c" }, row.AppList());
            row.MoveComponent(0, 4);
            row.RemoveComponent("none");
            row.RenameComponent("none", "z");
            Assert.Equal(new[] { "a", "b", "y", "c", "x" }, row.AppList());
        }

        // A full row (MAX_TILE tiles) takes no more tiles and says so in a message box.
        [Fact]
        public void FullRowRefusesNewTilesWithThePopup()
        {
            FieldInfo backEndField = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            var backEnd = DispatchProxy.Create<BPIBase, BackEnd>();
            backEndField.SetValue(null, backEnd);
            try
            {
                var layer = new ComponentAppLayer(null, "");
                var control = (ComponentControl)typeof(Component).GetField("m_control", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layer);
                for (int i = 0; i < AppListManager.MAX_TILE; i++)
                    control.listComponent.Add(layer);

                Assert.False(layer.AddComponent("d/webapp@1", false, null));
                Assert.Null(layer.InsertComponent(null, "d/webapp@1", false, null));
                Assert.Equal(2, ((BackEnd)(object)backEnd).Calls.FindAll(c => c == "ShowMessageBox").Count);
                Assert.DoesNotContain("d/webapp@1", layer.Components());
            }
            finally
            {
                backEndField.SetValue(null, null);
            }
        }

        // A notification tile hears the count while it stands; once the bar lets it go (its parent's
        // RemoveChild calls RemoveChildAll), a count change no longer redraws it.
        [Fact]
        public void NotificationTileLetGoHearsNoMoreCounts()
        {
            FieldInfo backEndField = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            var backEnd = DispatchProxy.Create<BPIBase, BackEnd>();
            var calls = ((BackEnd)(object)backEnd).Calls;
            backEndField.SetValue(null, backEnd);
            Tizen.TV.System.Vconf.GetInt("db/notification/noti_count", out int count);
            try
            {
                var tile = new Tizen.Tv.App.FirstScreen.Components.Notification.CompNotification(null, "");
                Tizen.TV.System.Vconf.SetInt("db/notification/noti_count", count + 1);
                Assert.Contains("UpdateItem", calls);
                calls.Clear();
                tile.RemoveChildAll();
                Tizen.TV.System.Vconf.SetInt("db/notification/noti_count", count + 2);
                Assert.DoesNotContain("UpdateItem", calls);
                GC.KeepAlive(tile);
            }
            finally
            {
                backEndField.SetValue(null, null);
                Tizen.TV.System.Vconf.SetInt("db/notification/noti_count", count);
            }
        }
    }
}
