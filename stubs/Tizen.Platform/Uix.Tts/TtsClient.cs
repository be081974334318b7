// Stands in for the TV platform: the text-to-speech client. No speech engine runs here; the text played goes to the log,
// and each text added is told as started and completed when it is played.
using System;
using System.Collections.Generic;

namespace Tizen.Uix.Tts
{
    public enum State
    {
        Created = 0,
        Ready = 1,
        Playing = 2,
        Paused = 3,
        Unavailable,
        /// <summary>The TV engine's state while it makes the speech of a text: no engine runs here, so never entered.</summary>
        Generating
    }

    public enum Mode
    {
        Default = 0,
        Notification = 1,
        ScreenReader = 2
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

    public class ErrorOccurredEventArgs : EventArgs
    {
        public string ErrorMessage { get; internal set; }
    }

    public class UtteranceEventArgs : EventArgs
    {
        internal UtteranceEventArgs(int utteranceId)
        {
            UtteranceId = utteranceId;
        }

        public int UtteranceId { get; }
    }

    public class TtsClient : IDisposable
    {
        readonly List<(int Id, string Text)> texts = new List<(int, string)>();

        public event EventHandler<UtteranceEventArgs> UtteranceStarted;

        public event EventHandler<UtteranceEventArgs> UtteranceCompleted;
        int nextUtteranceId = 1;

        /// <summary>Each change of CurrentState, raised on the thread that made it.</summary>
        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>No engine runs here, so no engine error is raised.</summary>
        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred { add { } remove { } }

        /// <summary>The longest text (in bytes) the engine takes at once.</summary>
        public uint MaxTextSize => 2000;

        public State CurrentState
        {
            get => state;
            private set
            {
                State previous = state;
                state = value;
                if (previous != value)
                    StateChanged?.Invoke(this, new StateChangedEventArgs(previous, value));
            }
        }
        State state = State.Created;

        public Mode CurrentMode
        {
            get => mode;
            set
            {
                if (CurrentState != State.Created)
                    throw new InvalidOperationException("InvalidState");
                mode = value;
            }
        }
        Mode mode = Mode.Default;

        public void Prepare()
        {
            if (CurrentState != State.Created)
                throw new InvalidOperationException("InvalidState");
            CurrentState = State.Ready;
        }

        public void Unprepare()
        {
            if (CurrentState != State.Ready)
                throw new InvalidOperationException("InvalidState");
            CurrentState = State.Created;
        }

        public int AddText(string text, string language, int voiceType, int speed)
        {
            if (CurrentState == State.Created || CurrentState == State.Unavailable)
                throw new InvalidOperationException("InvalidState");
            texts.Add((nextUtteranceId, text));
            return nextUtteranceId++;
        }

        public void Play()
        {
            if (CurrentState != State.Ready && CurrentState != State.Paused)
                throw new InvalidOperationException("InvalidState");
            var played = new List<(int Id, string Text)>(texts);
            texts.Clear();
            CurrentState = State.Playing;
            foreach (var utterance in played)
            {
                Log.Info("TTS", utterance.Text);
                UtteranceStarted?.Invoke(this, new UtteranceEventArgs(utterance.Id));
                UtteranceCompleted?.Invoke(this, new UtteranceEventArgs(utterance.Id));
            }
        }

        public void Pause()
        {
            if (CurrentState != State.Playing)
                throw new InvalidOperationException("InvalidState");
            CurrentState = State.Paused;
        }

        public void Stop()
        {
            if (CurrentState != State.Playing && CurrentState != State.Paused)
                throw new InvalidOperationException("InvalidState");
            texts.Clear();
            CurrentState = State.Ready;
        }

        public void Dispose()
        {
            CurrentState = State.Unavailable;
        }
    }
}
