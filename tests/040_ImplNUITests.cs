using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;
using Xunit;

namespace Tests
{
    public class ImplNUITests
    {
        class TestElement : Element
        {
            public TestElement(Entity parent, string json) : base(parent, json) { }
            public override void Update() { }
        }

        class TestEntity : Entity
        {
            public TestEntity(string id, string json = "{\"title\":\"t\"}", bool visible = true, bool hasElement = true)
            {
                ClassID = id;
                Visible = visible;
                if (hasElement)
                {
                    CurrentElement = new TestElement(this, json);
                    Elements = new[] { CurrentElement };
                }
            }
        }

        // The back end keeps its model in a process-wide singleton, so the tests share one.
        static readonly BPIBase bpi = BPI.AllocInstance(BPI.Type.IMPL_NUI);
        static readonly object root = bpi.AddItem(null, new TestEntity("s/firstscreen", hasElement: false));

        static string[] Children(object parent) =>
            Singleton.Resolve<FSModelBase>().GetChildren((Tile)parent)?.Select(t => t.ID).ToArray() ?? new string[0];

        static object Group(string id, params string[] children)
        {
            var group = bpi.AddItem(root, new TestEntity(id));
            foreach (var child in children)
            {
                bpi.AddItem(group, new TestEntity(child));
            }
            return group;
        }

        [Fact]
        public void OnlyTheFirstScreenEntityBecomesTheRoot()
        {
            Assert.Null(bpi.AddItem(null, new TestEntity("s/other")));
            Assert.Same(root, bpi.AddItem(null, new TestEntity("s/firstscreen", hasElement: false)));
        }

        [Fact]
        public void InsertAndMovePlaceAfterThePreviousItemOrAtTheHead()
        {
            var group = Group("g/order", "a", "b");
            var a = Singleton.Resolve<FSModelBase>().GetChildren((Tile)group)[0];
            var c = bpi.InsertItem(group, a, new TestEntity("c"));
            bpi.InsertItem(group, null, new TestEntity("d"));
            Assert.Equal(new[] { "d", "a", "c", "b" }, Children(group));

            Assert.True(bpi.MoveItem(group, null, c));
            Assert.Equal(new[] { "c", "d", "a", "b" }, Children(group));
            Assert.True(bpi.MoveItem(group, a, c));
            Assert.Equal(new[] { "d", "a", "c", "b" }, Children(group));
        }

        [Fact]
        public void MoveToAGroupWithoutChildrenKeepsTheTile()
        {
            var from = Group("g/movefrom", "m");
            var to = Group("g/moveto");
            var m = Singleton.Resolve<FSModelBase>().GetChildren((Tile)from)[0];
            Assert.True(bpi.MoveItem(to, null, m));
            Assert.Equal(new[] { "m" }, Children(to));
            Assert.Empty(Children(from));
        }

        [Fact]
        public void RemoveDropsTheSubtreeOnce()
        {
            var group = Group("g/remove", "x");
            Assert.True(bpi.RemoveItem(group));
            Assert.Empty(Children(group));
            Assert.False(bpi.RemoveItem(group));
            Assert.DoesNotContain("g/remove", Children(root));
        }

        [Fact]
        public void VisibilityFollowsTheEntityAndItsUiJson()
        {
            var group = Group("g/visible");
            var tile = bpi.AddItem(group, new TestEntity("v"));
            Assert.True(bpi.IsVisible(tile));
            Assert.True(bpi.UpdateItem(tile, new TestEntity("v", visible: false)));
            Assert.False(bpi.IsVisible(tile));
            // An element without UI JSON marks the tile as failed to load, which hides it.
            Assert.True(bpi.UpdateItem(tile, new TestEntity("v", null)));
            Assert.False(bpi.IsVisible(tile));
            Assert.False(bpi.UpdateItem(tile, null));
        }

        [Fact]
        public void FocusStatesCarryTheirOwnEquality()
        {
            Assert.Throws<Exception>(() => new FocusState(FocusType.Launcher));
            Assert.Throws<Exception>(() => new FocusState(FocusType.Popup));
            Assert.Equal(new FocusState(FocusType.None), new FocusState(FocusType.None));
            Assert.Equal(new PopupState(FocusType.Launcher, MessageBox.DimType.Dim), new PopupState(FocusType.Accelerator, MessageBox.DimType.Dim));
            Assert.NotEqual(new LauncherState(true), new LauncherState(false));
            Assert.Equal(FocusType.Accelerator, new MenuState(FocusType.AcceleratorMenu, null).ReturnToState);
            Assert.Throws<Exception>(() => new MenuState(FocusType.Launcher, null));
        }

        [Theory]
        [InlineData("SmartRemote", ERemoteType.Bluetooth)]
        [InlineData("IR Remote", ERemoteType.IR)]
        public void TheLastRemoteIsSmartByItsName(string device, ERemoteType expected)
        {
            RemoteUtil.SetLastInputRemoteType(device);
            Assert.Equal(expected, bpi.RemoteType());
        }

        class Listener : OnBPIListener
        {
            public readonly List<BPIEvent> Events = new List<BPIEvent>();
            public void OnBPIEvent(BPIEvent e) => Events.Add(e);
        }

        [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "CbWindowKeyPress")]
        static extern void WindowKey(ImplNUI impl, object source, Window.KeyEventArgs e);

        [Theory]
        [InlineData("XF86Back", BPIEvent.KeyBack)]
        [InlineData("XF86Exit", BPIEvent.KeyExit)]
        public void BackAndExitKeysRaiseTheirOwnEvents(string key, BPIEvent expected)
        {
            var listener = new Listener();
            bpi.RegisterEvent(listener);
            WindowKey((ImplNUI)bpi, null, new Window.KeyEventArgs { Key = new Key(key, Key.StateType.Down) });
            bpi.UnregisterEvent(listener);
            Assert.Equal(new[] { expected }, listener.Events);
        }

        // A button that opens another box: the listeners hear of the hide before the new box shows.
        [Fact]
        public void AButtonOpeningAnotherBoxLeavesTheListenersWithItShown()
        {
            new ComponentEntry().Initialize();
            var box = MessageBoxView.Instance;
            var told = new List<bool>();
            ViewController.WidgetVisibleChangeHandler record = (visible, ani, dim) => told.Add(visible);
            box.VisibleChangeHandler += record;
            var next = new MessageBox("Next", "b", new List<MessageBox.Button> { new MessageBox.Button("OK") });
            box.Show(new MessageBox("First", "a", new List<MessageBox.Button> { new MessageBox.Button("Open", () => box.Show(next)) }));
            Window.Instance.FeedKey(new Key("Return", Key.StateType.Down));
            box.VisibleChangeHandler -= record;
            box.Hide();
            Assert.Equal(new[] { true, false, true }, told);
        }

        enum Kind { Plain, Wide }

        class TestBridge : BindBridge<string, Kind, View>
        {
            public TestBridge(IReadOnlyList<IReadOnlyList<string>> items, IReadOnlyList<string> groups = null) : base(items, groups) { }
            protected override View CreateViewForType(Kind type) => new View();
            protected override void BindData(View view, string data) => view.Name = data;
            protected override Kind GetItemType(string data) => data.StartsWith("w") ? Kind.Wide : Kind.Plain;
            protected override Tizen.NUI.Size2D GetNormalViewSize(string data) => new Tizen.NUI.Size2D(data.Length, 1);
            protected override View CreateGroupTitleView() => new TextLabel();
            protected override void BindGroupTitleView(View view, string data) => ((TextLabel)view).Text = data;
        }

        [Fact]
        public void TheBridgeTellsTheListBeforeDataGoesAndResetsInTwoSteps()
        {
            var bridge = new TestBridge(new[] { new[] { "a", "wb" } });
            var seen = new List<string>();
            bridge.DataChangeEvent += (s, e) => seen.Add($"{e.ChangeType}:{string.Join(",", e.param)}:{bridge.GetItemCount(0)}");

            Assert.Equal((int)Kind.Wide, bridge.GetItemType(0, 1));
            bridge.Remove(0, 0, true);
            Assert.Equal("Remove:0,0,1,1:2", seen.Last());
            Assert.Equal("wb", bridge.GetDataItem(0, 0));

            bridge.Reset(new[] { new[] { "x" } }, null);
            Assert.Equal(new[] { "Clear:-1,-1,0,0:1", "Reset:0,0,0,0:1" }, seen.Skip(1));
            bridge.Reset(new string[0][], null);
            Assert.Equal("Clear:-1,-1,0,0:1", seen.Last());
        }

        [Fact]
        public void GroupTitlesAreBoundAgainWhenTheGroupChanges()
        {
            var bridge = new TestBridge(new[] { new[] { "a" }, new[] { "bb", "c" } }, new[] { "one", "two" });
            var title = (TextLabel)bridge.GetGroupTitleView(1);
            Assert.Equal("two", title.Text);
            bridge.UpdateGroup(1, "deux");
            Assert.Equal("deux", title.Text);
        }

        class QueueContext : SynchronizationContext
        {
            public readonly List<(SendOrPostCallback, object)> Posts = new List<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => Posts.Add((d, state));
        }

        // A timer's start waits on the main loop: a sync stop made before it runs keeps the timer stopped.
        [Fact]
        public void ASyncStopBeforeTheQueuedStartRunsKeepsTheTimerStopped()
        {
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            EventManager.Initialize();
            SynchronizationContext.SetSynchronizationContext(previous);
            var timer = new CSTimerImpl(1000);
            var nuiTimer = (Tizen.NUI.Timer)typeof(CSTimerImpl).GetField("timer",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(timer);

            timer.Start();
            timer.Stop(true);
            foreach (var (callback, state) in context.Posts.ToArray())
                callback(state);
            Assert.False(nuiTimer.IsRunning());
        }
    }
}
