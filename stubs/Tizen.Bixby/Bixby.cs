// Stands in for the TV platform: the voice assistant's app interface (Tizen.Bixby). No assistant runs here, so no
// request comes: the app's handlers are kept and never called.
using System;
using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.Bixby
{
    public class ActionRequestEventArgs : EventArgs
    {
        public Bundle Parameters { get; internal set; }
        public string Response { get; set; }
        /// <summary>The key of the request, handed back with its result.</summary>
        public string ActionHandlerKey { get; internal set; }
    }

    public class StateRequestEventArgs : EventArgs
    {
        public string ApplicationState { get; set; }
    }

    public sealed class Bixby : IDisposable
    {
        static Bixby instance;

        public static Bixby Instance => instance ??= new Bixby();

        /// <summary>The handlers of the actions the app offers, by action name.</summary>
        public IDictionary<string, EventHandler<ActionRequestEventArgs>> ActionExecutionRequestedEventHandler { get; } = new Dictionary<string, EventHandler<ActionRequestEventArgs>>();

        public EventHandler<StateRequestEventArgs> ApplicationStateRequestedEventHandler { get; set; }

        /// <summary>Hands the assistant the app's state it asked for (none asks here: the state is dropped).</summary>
        public void CompleteApplicationStateRequestHandler(int appStateHandlerKey, string appState)
        {
        }

        /// <summary>Hands the assistant the result of a request (none waits here: the result is dropped).</summary>
        public void CompleteExecutionRequestHandler(string actionHandlerKey, string result)
        {
        }

        public void Dispose()
        {
            instance = null;
        }
    }
}
