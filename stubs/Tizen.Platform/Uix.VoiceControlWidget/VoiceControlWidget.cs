// Stands in for the TV platform: the voice control widget client, through which a UI offers the voice engine the words on screen and hears which one was spoken. No voice engine runs here: the client goes through its states and never raises a result.
using System;
using System.Collections.Generic;

namespace Tizen.Uix.VoiceControlWidget
{
    public enum State
    {
        None,
        Initialized,
        Ready
    }

    public enum CommandType
    {
        Foreground,
        Background,
        Widget,
        System
    }

    public enum CommandFormat
    {
        Fixed,
    }

    public class VoiceCommand
    {
        public string Command { get; set; }

        public CommandType Type { get; set; }

        public CommandFormat Format { get; set; }
    }

    public class VoiceCommandList
    {
        private readonly List<VoiceCommand> commands = new List<VoiceCommand>();
        private int current;

        public int Count => commands.Count;

        /// <summary>
        /// The command at the list's cursor; null for an empty list.
        /// </summary>
        public VoiceCommand Current => current < commands.Count ? commands[current] : null;

        public void Add(VoiceCommand command)
        {
            commands.Add(command);
        }
    }

    public class RecognitionResult : EventArgs
    {
        public VoiceCommandList CommandList { get; internal set; }
    }

    public class CurrentCommandListEventArgs : EventArgs
    {
        public VoiceCommandList CommandList { get; set; }
    }

    public class VoiceControlWidget
    {
        public State State { get; private set; } = State.None;

        public event EventHandler<RecognitionResult> RecognitionResult;

        public event EventHandler<CurrentCommandListEventArgs> CurrentCommandList;

        public void Initialize()
        {
            if (State != State.None)
            {
                throw new InvalidOperationException("Invalid state: " + State);
            }
            State = State.Initialized;
        }

        public void Deinitialize()
        {
            State = State.None;
        }

        public void Prepare()
        {
            if (State != State.Initialized)
            {
                throw new InvalidOperationException("Invalid state: " + State);
            }
            State = State.Ready;
        }

        public void Unprepare()
        {
            if (State != State.Ready && State != State.Initialized)
            {
                throw new InvalidOperationException("Invalid state: " + State);
            }
            State = State.Initialized;
        }
    }
}
