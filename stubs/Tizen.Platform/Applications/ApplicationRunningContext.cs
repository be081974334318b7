// Stands in for the TV platform: the running context of an app the stand-in app manager launched.
using System;

namespace Tizen.Applications
{
    public class ApplicationRunningContext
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

        public string ApplicationId { get; }

        /// <summary>An app the stand-in launched is shown, so it is in the foreground.</summary>
        public AppState State => ApplicationManager.IsRunning(ApplicationId) ? AppState.Foreground : AppState.Terminated;
    }
}
