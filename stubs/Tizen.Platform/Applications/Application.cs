// Stands in for the TV platform: the application base classes, run by the stand-in host (see Tizen.StandIn.Host).
using System;
using System.IO;
using Tizen.StandIn;

namespace Tizen.Applications
{
    public abstract class Application : IDisposable
    {
        ApplicationInfo info;
        DirectoryInfo directoryInfo;

        public static Application Current { get; private set; }

        protected Application()
        {
            Current = this;
        }

        /// <summary>The running app: the stand-in's device state names it in "self" (its app id), else the first app.</summary>
        public ApplicationInfo ApplicationInfo => info ??= ApplicationManager.GetInstalledApplication(SelfId) ?? new ApplicationInfo(SelfId, SelfId, null);

        public string Name => ApplicationInfo.Label;

        public DirectoryInfo DirectoryInfo => directoryInfo ??= new DirectoryInfo(ApplicationInfo);

        internal static string SelfId
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("TV_APP_ID");
                if (string.IsNullOrEmpty(id))
                    id = Device.GetString(Device.State, "self");
                return string.IsNullOrEmpty(id) ? Path.GetFileNameWithoutExtension(Environment.ProcessPath ?? "app") : id;
            }
        }

        public abstract void Run(string[] args);

        public abstract void Exit();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public partial class CoreApplication : Application
    {
        bool terminated;

        public event EventHandler Created;
        public event EventHandler Terminated;

        internal virtual bool IsUIApp => true;

        public override void Run(string[] args)
        {
            if (backend != null)
                RunBackend(args);
            else
                Host.Run(this, args);
        }

        public override void Exit()
        {
            MainLoop.Post(() =>
            {
                HostTerminate();
                MainLoop.Quit();
            });
        }

        protected virtual void OnPreCreate()
        {
        }

        protected virtual void OnCreate()
        {
            Created?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTerminate()
        {
            Terminated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
        }

        protected virtual void OnLowMemory(LowMemoryEventArgs e)
        {
        }

        protected virtual void OnLocaleChanged(LocaleChangedEventArgs e)
        {
        }

        /// <summary>Called by the host on pause; a UI application base overrides it to reach its own OnPause.</summary>
        protected virtual void OnHostPause()
        {
        }

        /// <summary>Called by the host on resume; a UI application base overrides it to reach its own OnResume.</summary>
        protected virtual void OnHostResume()
        {
        }

        internal void HostCreate()
        {
            OnPreCreate();
            OnCreate();
        }

        internal void HostAppControl(ReceivedAppControl appControl) => OnAppControlReceived(new AppControlReceivedEventArgs(appControl));

        internal void HostPause() => OnHostPause();

        internal void HostResume() => OnHostResume();

        internal void HostTerminate()
        {
            if (terminated)
                return;
            terminated = true;
            OnTerminate();
        }
    }

    public class ServiceApplication : CoreApplication
    {
        internal override bool IsUIApp => false;
    }

    /// <summary>A UI application without a toolkit of its own.</summary>
    public class CoreUIApplication : CoreApplication
    {
        public event EventHandler Resumed;
        public event EventHandler Paused;

        protected virtual void OnResume()
        {
            Resumed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPause()
        {
            Paused?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnHostPause() => OnPause();

        protected override void OnHostResume() => OnResume();
    }

    public class AppControlReceivedEventArgs : EventArgs
    {
        public AppControlReceivedEventArgs(ReceivedAppControl appControl)
        {
            ReceivedAppControl = appControl;
        }

        public ReceivedAppControl ReceivedAppControl { get; }
    }

    public partial class LowMemoryEventArgs : EventArgs
    {
    }

    public class LocaleChangedEventArgs : EventArgs
    {
        public LocaleChangedEventArgs(string locale)
        {
            Locale = locale;
        }

        public string Locale { get; }
    }

    /// <summary>The app's folders: data and cache under the package root, resources in its res/ folder.</summary>
    public class DirectoryInfo
    {
        readonly string root;

        internal DirectoryInfo(ApplicationInfo info)
        {
            string pkgRoot = PackageManager.Find(info.PackageId)?.RootPath;
            root = Device.ResolvePath(pkgRoot);
        }

        string Sub(string name) => Path.Combine(root, name) + "/";

        public string Data => Sub("data");
        public string Cache => Sub("cache");
        public string Resource => Sub("res");
    }
}
