using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Xunit;

namespace Tests
{
    public class TVNUITests
    {
        static object Private(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        [Theory]
        [InlineData("1", Graphics.BackendType.Vulkan)]
        [InlineData("-3", Graphics.BackendType.Vulkan)]
        [InlineData("on", Graphics.BackendType.OpenGLES)]
        [InlineData(null, Graphics.BackendType.OpenGLES)]
        public void VulkanBackendIsChosenByAnyNonZeroInteger(string value, Graphics.BackendType expected)
        {
            Environment.SetEnvironmentVariable("DALI_VULKAN_BACKEND", value);
            try
            {
                new TVUIApplication();
                Assert.Equal(expected, Graphics.Backend);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALI_VULKAN_BACKEND", null);
                new TVUIApplication();
            }
        }

        [Fact]
        public void TimerExReportsElapsedTimeFromTheFirstFrameAndFinishesOnceOnStop()
        {
            var timer = new TimerEx();
            var frames = (FrameCallback)Private(timer, "fCallback");
            var elapsed = new List<TimerExEventArgs>();
            int finished = 0;
            timer.Elapsed += (s, e) => elapsed.Add(e);
            timer.Finished += (s, e) => finished++;

            timer.Play();
            frames.OnUpdate(0.016f);
            Assert.Empty(elapsed);
            Thread.Sleep(30);
            frames.OnUpdate(0.016f);
            Assert.Single(elapsed);
            Assert.True(elapsed[0].ElapsedTime >= 30 && elapsed[0].Delta >= 0.03f);

            timer.Stop();
            timer.Stop();
            Assert.Equal(1, finished);
            Assert.Equal(TimerEx.States.Stopped, timer.State);
        }

        [Fact]
        public void TimerExLeavesPausedTimeOutOfElapsed()
        {
            var timer = new TimerEx();
            var frames = (FrameCallback)Private(timer, "fCallback");
            int last = -1;
            timer.Elapsed += (s, e) => last = e.ElapsedTime;
            timer.Play();
            frames.OnUpdate(0);
            Thread.Sleep(20);
            frames.OnUpdate(0);
            int before = last;
            timer.Pause();
            Thread.Sleep(200);
            timer.Play();
            frames.OnUpdate(0);
            frames.OnUpdate(0);
            Assert.InRange(last, before, before + 150);
        }

        [Theory]
        [InlineData("--file", true)]
        [InlineData("--file extra", true)]
        [InlineData("--File", false)]
        [InlineData("", false)]
        public void ObjectDumpGoesToAFileOnlyForAnExactFirstFileArgument(string request, bool toFile)
        {
            bool? asked = null;
            Action<bool> handler = f => asked = f;
            ObjectDumper.Instance.ObjectDumpTriggered += handler;
            try
            {
                var callback = typeof(ObjectDumper).GetMethod("NativeObjectDumperCallback", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.True((bool)callback.Invoke(ObjectDumper.Instance, new object[] { request }));
                Assert.Equal(toFile, asked);
            }
            finally
            {
                ObjectDumper.Instance.ObjectDumpTriggered -= handler;
            }
        }

        [Fact]
        public void InheritedDirectionComesFromTheNearestExplicitAncestor()
        {
            var top = new ControlBase { UIDirection = UIDirection.RTL };
            var middle = new View();
            var control = new ControlBase { UIDirection = UIDirection.LTR };
            top.Add(middle);
            middle.Add(control);
            control.Add(new View());
            ControlBase.DirectionChangedEventArgs seen = null;
            control.UIDirectionChangedEvent += (s, e) => seen = e;

            control.UIDirection = UIDirection.Inherit;

            Assert.Equal(UIDirection.RTL, seen.ParentUIDirection);
            Assert.Equal(UIDirection.Inherit, seen.OwnUIDirection);
        }

        // A control given its own direction tells itself and each inheriting control below it, once each.
        [Fact]
        public void AnExplicitDirectionReachesTheControlAndItsInheritingDescendantsOnce()
        {
            var top = new ControlBase();
            var child = new ControlBase();
            var leaf = new ControlBase();
            top.Add(child);
            child.Add(new View());
            child.Add(leaf);
            var seen = new List<(string, UIDirection)>();
            top.UIDirectionChangedEvent += (s, e) => seen.Add(("top", e.ParentUIDirection));
            child.UIDirectionChangedEvent += (s, e) => seen.Add(("child", e.ParentUIDirection));
            leaf.UIDirectionChangedEvent += (s, e) => seen.Add(("leaf", e.ParentUIDirection));

            top.UIDirection = UIDirection.RTL;

            Assert.Equal(new[] { ("top", UIDirection.RTL), ("child", UIDirection.RTL), ("leaf", UIDirection.RTL) }, seen);
        }

        [Fact]
        public void ASyncEventRunsEachHandlerOnceOnTheContextAfterTheCaller()
        {
            var posted = new List<SendOrPostCallback>();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new RecordingContext(posted));
            try
            {
                EventService.Instance.CleanUp();
                int calls = 0;
                EventService.Instance.ASyncEvent += (s, e) => calls++;
                EventService.Instance.ASyncEvent += (s, e) => calls++;
                Assert.Equal(0, calls);
                Assert.Single(posted);
                posted[0](null);
                Assert.Equal(2, calls);
                EventService.Instance.ASyncEvent += (s, e) => calls++;
                Assert.Equal(2, posted.Count);
                posted[1](null);
                Assert.Equal(3, calls);
            }
            finally
            {
                EventService.Instance.CleanUp();
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void AKeyTheRouterRejectsFailsTheGrab()
        {
            TVWindow.GrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.Shared);
            Assert.Throws<InvalidOperationException>(() => TVWindow.GrabKeyList(Window.Instance,
                new List<KeyValuePair<string, TVKeyGrabModes>> { new KeyValuePair<string, TVKeyGrabModes>("Up", TVKeyGrabModes.Shared), new KeyValuePair<string, TVKeyGrabModes>("", TVKeyGrabModes.Shared) }));
        }

        class RecordingContext : SynchronizationContext
        {
            readonly List<SendOrPostCallback> posted;

            public RecordingContext(List<SendOrPostCallback> posted)
            {
                this.posted = posted;
            }

            public override void Post(SendOrPostCallback d, object state) => posted.Add(d);
        }
    }
}
