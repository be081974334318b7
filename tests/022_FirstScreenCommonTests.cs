using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using Tizen.StandIn;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Xunit;

namespace Tests
{
    public class FirstScreenCommonTests
    {
        // Common keys reach the key store; keys on or outside a range's markers, and writes or
        // watches of read-only ranges, reach none.
        [Fact]
        public void ConfigKeysRouteByRange()
        {
            var config = ConfigAdapter.GetInstance();
            Assert.True(config.SetConfigInt(ConfigAdapter.EIntKey.FirstScreenState, 7));
            Assert.True(config.GetConfigInt(ConfigAdapter.EIntKey.FirstScreenState, out int stored));
            Assert.Equal(7, stored);
            Assert.False(config.GetConfigInt(ConfigAdapter.EIntKey.CommonKeyEnd, out int i));
            Assert.Equal(0, i);
            Assert.False(config.GetConfigBool(ConfigAdapter.EBoolKey.SystemInfoKeyStart, out bool b));
            Assert.False(b);
            Assert.False(config.GetConfigStr((ConfigAdapter.EStrKey)999, out string s));
            Assert.Equal("", s);
            Assert.False(config.SetConfigBool(ConfigAdapter.EBoolKey.TtvSupport, true));
            Assert.False(config.SetConfigInt(ConfigAdapter.EIntKey.CountrySetting, 1));
            Assert.False(config.SetConfigStr(ConfigAdapter.EStrKey.LocalSet, "x"));
            Assert.False(config.RegisterConfigIntChanged(ConfigAdapter.EIntKey.RegionKind, null));
        }

        class QueueContext : SynchronizationContext
        {
            public readonly List<(SendOrPostCallback, object)> Posts = new List<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => Posts.Add((d, state));
        }

        // A high send is posted on its own; low sends share one queued batch and run in order.
        [Fact]
        public void EventsPostHighAloneAndLowInOneOrderedBatch()
        {
            // Low sends of earlier tests in this process may wait in the batch (their drain went to a context
            // that never ran): that batch is cleared, so this one starts empty.
            var queue = (Queue<Action>)typeof(EventManager).GetField("delayedQueue",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            lock (queue)
                queue.Clear();
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            EventManager.Initialize();
            SynchronizationContext.SetSynchronizationContext(previous);

            var ran = new List<string>();
            EventManager.Send<string>(ran.Add, "high", EventManager.Priority.High);
            EventManager.Send<string>(ran.Add, "low1");
            EventManager.Send<string>(ran.Add, "low2");
            Assert.Equal(2, context.Posts.Count);
            Assert.Empty(ran);

            for (int n = 0; n < context.Posts.Count; n++)
                context.Posts[n].Item1(context.Posts[n].Item2);
            Assert.Equal(new[] { "high", "low1", "low2" }, ran);
        }

        class Listener : IChangeValue
        {
            public readonly List<string> Seen = new List<string>();
            public void OnChangeValue(Vdb.StringKey key, string value) => Seen.Add($"{key}={value}");
            public void OnChangeValue(Vdb.IntegerKey key, int value) => Seen.Add($"{key}={value}");
        }

        // Integers notify on the first set and on a change only; strings on every set; a hide
        // clears strings alone; an unregistered listener hears nothing.
        [Fact]
        public void VdbNotifiesChangesAndResetsStringsOnHide()
        {
            var vdb = Vdb.GetInstance();
            var listener = new Listener();
            vdb.RegisterListener(Vdb.IntegerKey.AutoVideoPlayPercent, listener);
            vdb.RegisterListener(Vdb.StringKey.BixbySetFocusCompID, listener);

            vdb.Set(Vdb.IntegerKey.AutoVideoPlayPercent, 5);
            vdb.Set(Vdb.IntegerKey.AutoVideoPlayPercent, 5);
            vdb.Set(Vdb.StringKey.BixbySetFocusCompID, "a");
            vdb.Set(Vdb.StringKey.BixbySetFocusCompID, "a");
            Assert.Equal(new[] { "AutoVideoPlayPercent=5", "BixbySetFocusCompID=a", "BixbySetFocusCompID=a" }, listener.Seen);

            vdb.ResetOnHide();
            Assert.Equal("", vdb.Data(Vdb.StringKey.BixbySetFocusCompID));
            Assert.Equal(5, vdb.Data(Vdb.IntegerKey.AutoVideoPlayPercent));

            vdb.UnregisterListener(Vdb.IntegerKey.AutoVideoPlayPercent, listener);
            vdb.Set(Vdb.IntegerKey.AutoVideoPlayPercent, 6);
            Assert.Equal(3, listener.Seen.Count);
        }

        class Leaver : IChangeValue
        {
            public void OnChangeValue(Vdb.StringKey key, string value) => Vdb.GetInstance().UnregisterListener(key, this);
            public void OnChangeValue(Vdb.IntegerKey key, int value) => Vdb.GetInstance().UnregisterListener(key, this);
        }

        // A listener that unregisters itself while told of a change leaves the others told, on both kinds of key.
        [Fact]
        public void VdbListenerMayUnregisterWhileNotified()
        {
            var vdb = Vdb.GetInstance();
            var leaver = new Leaver();
            var listener = new Listener();
            vdb.RegisterListener(Vdb.IntegerKey.LauncherAdsWatchPercentage, leaver);
            vdb.RegisterListener(Vdb.IntegerKey.LauncherAdsWatchPercentage, listener);
            vdb.RegisterListener(Vdb.StringKey.AppControlReplyData, leaver);
            vdb.RegisterListener(Vdb.StringKey.AppControlReplyData, listener);

            vdb.Set(Vdb.IntegerKey.LauncherAdsWatchPercentage, 40);
            vdb.Set(Vdb.StringKey.AppControlReplyData, "{}");
            Assert.Equal(new[] { "LauncherAdsWatchPercentage=40", "AppControlReplyData={}" }, listener.Seen);
        }

        // The paths come from the package manager once: root and data end with "/", the data
        // folder is made, and a later Initialize changes nothing.
        [Fact]
        public void DbTakesPathsFromThePackageOnce()
        {
            Assert.ThrowsAny<Exception>(() => DB.PATH_DATA);
            string root = Path.Combine(Path.GetTempPath(), "fs-db-" + Guid.NewGuid().ToString("N"));
            Device.List("packages").Add(new JsonObject { ["id"] = "test.fs.db", ["root"] = root });

            DB.Initialize("test.fs.db");
            DB.Initialize("other.package");
            Assert.Equal(("test.fs.db", root + "/", root + "/data/"), (DB.PACKAGE_NAME, DB.PATH_ROOT, DB.PATH_DATA));
            Assert.True(Directory.Exists(DB.PATH_DATA));
            Directory.Delete(root, true);
        }

        [Fact]
        public void CommonTextsFillTheServiceNameAndMarkUnknownKinds()
        {
            Assert.Contains("Smart Hub", ResourceCommon.Text(ResourceCommon.ETextType.DrmWarning));
            Assert.Equal("Wrong Type:99", ResourceCommon.Text((ResourceCommon.ETextType)99));
        }
    }
}
