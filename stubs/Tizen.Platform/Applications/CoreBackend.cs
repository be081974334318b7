// Stands in for the TV platform: the application back end that an application may bring along (it then runs
// the lifecycle instead of the stand-in host), the low-battery and region-format events, the native bundle
// handle, and the main-loop synchronization context.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Tizen.Applications.CoreBackend;
using Tizen.StandIn;

namespace Tizen.Applications.CoreBackend
{
    public interface ICoreBackend : IDisposable
    {
        void AddEventHandler(EventType evType, Action handler);

        void AddEventHandler<TEventArgs>(EventType evType, Action<TEventArgs> handler) where TEventArgs : EventArgs;

        void Run(string[] args);

        void Exit();
    }

    public class EventType
    {
        public static readonly EventType PreCreated = "PreCreated";
        public static readonly EventType Created = "Created";
        public static readonly EventType Terminated = "Terminated";
        public static readonly EventType AppControlReceived = "AppControlReceived";
        public static readonly EventType Resumed = "Resumed";
        public static readonly EventType Paused = "Paused";
        public static readonly EventType LowMemory = "LowMemory";
        public static readonly EventType LowBattery = "LowBattery";
        public static readonly EventType LocaleChanged = "LocaleChanged";
        public static readonly EventType RegionFormatChanged = "RegionFormatChanged";

        readonly string name;

        public EventType(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;

        public override int GetHashCode() => name.GetHashCode();

        public override bool Equals(object obj) => obj is EventType other && other.name == name;

        public static implicit operator EventType(string value) => new EventType(value);
    }
}

namespace Tizen.Applications
{
    public partial class CoreApplication
    {
        readonly ICoreBackend backend;

        /// <summary>Run by the stand-in host.</summary>
        public CoreApplication()
        {
        }

        public CoreApplication(ICoreBackend backend)
        {
            this.backend = backend;
        }

        protected ICoreBackend Backend => backend;

        protected virtual void OnLowBattery(LowBatteryEventArgs e)
        {
        }

        protected virtual void OnRegionFormatChanged(RegionFormatChangedEventArgs e)
        {
        }

        /// <summary>As the platform does with an application's own back end: the lifecycle handlers are handed to it and it runs.</summary>
        void RunBackend(string[] args)
        {
            backend.AddEventHandler(EventType.Created, OnCreate);
            backend.AddEventHandler(EventType.Terminated, OnTerminate);
            backend.AddEventHandler<AppControlReceivedEventArgs>(EventType.AppControlReceived, OnAppControlReceived);
            backend.AddEventHandler<LowMemoryEventArgs>(EventType.LowMemory, OnLowMemory);
            backend.AddEventHandler<LowBatteryEventArgs>(EventType.LowBattery, OnLowBattery);
            backend.AddEventHandler<LocaleChangedEventArgs>(EventType.LocaleChanged, OnLocaleChanged);
            backend.AddEventHandler<RegionFormatChangedEventArgs>(EventType.RegionFormatChanged, OnRegionFormatChanged);
            backend.Run(args);
        }
    }

    public enum LowMemoryStatus
    {
        None = 0x00,
        Normal = 0x01,
        SoftWarning = 0x02,
        HardWarning = 0x04,
    }

    public enum LowBatteryStatus
    {
        None = 0,
        PowerOff = 1,
        CriticalLow,
    }

    public partial class LowMemoryEventArgs
    {
        public LowMemoryEventArgs(LowMemoryStatus status)
        {
        }
    }

    public class LowBatteryEventArgs : EventArgs
    {
        public LowBatteryEventArgs(LowBatteryStatus status)
        {
        }
    }

    public class RegionFormatChangedEventArgs : EventArgs
    {
        public RegionFormatChangedEventArgs(string region)
        {
            Region = region;
        }

        public string Region { get; }
    }

    /// <summary>A bundle the native layer made; its contents stay there.</summary>
    public sealed class SafeBundleHandle : SafeHandle
    {
        public SafeBundleHandle() : base(IntPtr.Zero, true)
        {
        }

        public SafeBundleHandle(IntPtr existingHandle, bool ownsHandle) : base(IntPtr.Zero, ownsHandle)
        {
            SetHandle(existingHandle);
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle()
        {
            SetHandle(IntPtr.Zero);
            return true;
        }
    }

    public partial class Bundle
    {
        /// <summary>A bundle over a native handle: the stand-in cannot read it, so it starts empty.</summary>
        public Bundle(SafeBundleHandle handle)
        {
        }
    }
}
