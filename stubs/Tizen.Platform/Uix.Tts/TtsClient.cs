// Stands in for the TV platform: the text-to-speech client. No speech engine runs here; the text played goes to the log.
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
        Unavailable
    }

    public enum Mode
    {
        Default = 0,
        Notification = 1,
        ScreenReader = 2
    }

    public class TtsClient : IDisposable
    {
        readonly List<string> texts = new List<string>();
        int nextUtteranceId = 1;

        public State CurrentState { get; private set; } = State.Created;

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
            texts.Add(text);
            return nextUtteranceId++;
        }

        public void Play()
        {
            if (CurrentState != State.Ready && CurrentState != State.Paused)
                throw new InvalidOperationException("InvalidState");
            foreach (var text in texts)
                Log.Info("TTS", text);
            texts.Clear();
            CurrentState = State.Playing;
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
