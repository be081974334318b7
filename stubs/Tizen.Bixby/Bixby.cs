// Stands in for the TV platform: the voice assistant's app interface (Tizen.Bixby). No assistant runs here: the app's
// handlers are kept, and the host command "bixbyaction ACTION [key=value ...]" is the assistant's request of an action.
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.StandIn;

namespace Tizen.Bixby
{
    public class ActionRequestEventArgs : EventArgs
    {
        public Bundle Parameters { get; internal set; }
        public string Response { get; set; }
        /// <summary>The key of the request, handed back with its result.</summary>
        public int ActionHandlerKey { get; internal set; }
    }

    public class StateRequestEventArgs : EventArgs
    {
        public string ApplicationState { get; set; }
    }

    public sealed class Bixby : IDisposable
    {
        static Bixby instance;

        public static Bixby Instance => instance ??= new Bixby();

        int requests;

        Bixby()
        {
            Host.UICommands["bixbyaction"] = RequestAction;
        }

        /// <summary>"bixbyaction ACTION [key=value ...]": the assistant asks the handler the app set for ACTION (on the main
        /// loop), with the parameters actionId=ACTION and the pairs given.</summary>
        void RequestAction(string[] words)
        {
            var parameters = new Bundle();
            parameters.AddItem("actionId", words[1]);
            for (int i = 2; i < words.Length; i++)
                if (words[i].IndexOf('=') > 0)
                    parameters.AddItem(words[i].Substring(0, words[i].IndexOf('=')), words[i].Substring(words[i].IndexOf('=') + 1));
            Log.Info("Bixby", "action request " + (requests + 1) + ": " + string.Join(" ", words, 1, words.Length - 1));
            if (ActionExecutionRequestedEventHandler.TryGetValue(words[1], out var handler) && handler != null)
                handler(this, new ActionRequestEventArgs { Parameters = parameters, ActionHandlerKey = ++requests });
        }

        /// <summary>The handlers of the actions the app offers, by action name.</summary>
        public IDictionary<string, EventHandler<ActionRequestEventArgs>> ActionExecutionRequestedEventHandler { get; } = new Dictionary<string, EventHandler<ActionRequestEventArgs>>();

        public EventHandler<StateRequestEventArgs> ApplicationStateRequestedEventHandler { get; set; }

        /// <summary>Hands the assistant the app's state it asked for (none asks here: the state is dropped).</summary>
        public void CompleteApplicationStateRequestHandler(int appStateHandlerKey, string appState)
        {
        }

        /// <summary>Hands the assistant the result of a request (logged).</summary>
        public void CompleteExecutionRequestHandler(int actionHandlerKey, string result)
        {
            Log.Info("Bixby", "action request " + actionHandlerKey + " completed: " + result);
        }

        public void Dispose()
        {
            instance = null;
        }
    }
}
