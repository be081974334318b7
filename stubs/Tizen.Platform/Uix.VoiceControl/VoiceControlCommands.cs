// Stands in for the TV platform: the voice control client's command lists and events. No voice engine runs here: Prepare makes the client ready (and says so), the lists set are kept in memory, and no phrase is ever recognized.
using System;
using System.Collections.Generic;

namespace Tizen.Uix.VoiceControl
{
    public enum CommandType
    {
        TV_SEARCH,
        NormalCommand,
        Foreground,
    }

    public enum ServiceState
    {
        None,
        Ready,
    }

    public enum Error
    {
        None,
    }

    public class VoiceCommand
    {
        public string Command { get; set; }

        public CommandType Type { get; set; }
    }

    public class VoiceCommandList
    {
        internal readonly List<VoiceCommand> commands = new List<VoiceCommand>();

        public int Count => commands.Count;

        public void Add(VoiceCommand command)
        {
            commands.Add(command);
        }

        public void Remove(VoiceCommand command)
        {
            commands.Remove(command);
        }
    }

    public class RecognitionResult
    {
        public string ResultMessage { get; internal set; }
    }

    public class RecognitionResultEventArgs : EventArgs
    {
        public RecognitionResult Result { get; internal set; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(State previous, State current)
        {
            Previous = previous;
            Current = current;
        }

        public State Previous { get; }

        public State Current { get; }
    }

    public class ServiceStateChangedEventArgs : EventArgs
    {
        public ServiceState Previous { get; internal set; }
        public ServiceState Current { get; internal set; }
    }

    public class CurrentLanguageChangedEventArgs : EventArgs
    {
        public string PreviousLanguage { get; internal set; }
        public string CurrentLanguage { get; internal set; }
    }

    public class ErrorOccuredEventArgs : EventArgs
    {
        public Error ErrorValue { get; internal set; }
    }

    public static partial class VoiceControlClient
    {
        private static readonly Dictionary<CommandType, VoiceCommandList> commandLists = new Dictionary<CommandType, VoiceCommandList>();

        public static event EventHandler<StateChangedEventArgs> StateChanged;
        public static event EventHandler<ServiceStateChangedEventArgs> ServiceStateChanged;
        public static event EventHandler<RecognitionResultEventArgs> RecognitionResult;
        public static event EventHandler<CurrentLanguageChangedEventArgs> CurrentLanguageChanged;
        public static event EventHandler<ErrorOccuredEventArgs> ErrorOccured;

        /// <summary>
        /// Connects to the (absent) voice service: the client becomes Ready and StateChanged says so.
        /// </summary>
        public static void Prepare()
        {
            State previous = State;
            State = State.Ready;
            StateChanged?.Invoke(null, new StateChangedEventArgs(previous, State));
        }

        /// <summary>
        /// Leaves the (absent) voice service: the client goes back to Initialized and StateChanged says so.
        /// </summary>
        public static void Unprepare()
        {
            State previous = State;
            State = State.Initialized;
            StateChanged?.Invoke(null, new StateChangedEventArgs(previous, State));
        }

        /// <summary>
        /// Releases the client: its command lists are dropped and its state is None.
        /// </summary>
        public static void Deinitialize()
        {
            lock (commandLists)
            {
                commandLists.Clear();
            }
            State = State.None;
        }

        public static void SetInvocationName(string name)
        {
        }

        public static void SetCommandList(VoiceCommandList list, CommandType type)
        {
            Log.Info("VoiceControl", "set " + type + " list (" + list.Count + "): " + string.Join("|", list.commands.ConvertAll(c => c.Command)));
            lock (commandLists)
            {
                commandLists[type] = list;
            }
        }

        public static void UnsetCommandList(CommandType type)
        {
            lock (commandLists)
            {
                commandLists.Remove(type);
            }
        }
    }
}
