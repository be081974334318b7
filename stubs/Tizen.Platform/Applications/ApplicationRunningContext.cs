// Stands in for the TV platform: the running context of an app the stand-in app manager launched.
using System;

namespace Tizen.Applications
{
    public class ApplicationRunningContext : IDisposable
    {
        public enum AppState
        {
            Undefined = 0,
            Foreground,
            Background,
            Service,
            Terminated,
        }

        /// <summary>Throws when the app is not running.</summary>
        public ApplicationRunningContext(string applicationId)
        {
            if (applicationId == null)
                throw new ArgumentNullException(nameof(applicationId));
            if (!ApplicationManager.IsRunning(applicationId))
                throw new InvalidOperationException("App(" + applicationId + ") is not running");
            ApplicationId = applicationId;
        }

        /// <summary>The context of an app that has ended.</summary>
        internal ApplicationRunningContext(string applicationId, AppState state)
        {
            ApplicationId = applicationId;
            ended = state;
        }

        readonly AppState? ended;

        public string ApplicationId { get; }

        /// <summary>The apps the stand-in launches run inside the host's process, so they have none of their own: 0.</summary>
        public int ProcessId => 0;

        /// <summary>An app the stand-in launched is shown, so it is in the foreground.</summary>
        public AppState State => ended ?? (ApplicationManager.IsRunning(ApplicationId) ? AppState.Foreground : AppState.Terminated);

        public void Dispose()
        {
        }
    }
}
