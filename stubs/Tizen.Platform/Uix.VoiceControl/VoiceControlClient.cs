// Stands in for the TV platform: the voice control client; the supported languages are device.json "voice" "languages".
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Tizen.StandIn;

namespace Tizen.Uix.VoiceControl
{
    public enum State
    {
        None = 0,
        Initialized = 1,
        Ready = 2,
        /// <summary>The client records the user's speech (never, with no voice engine).</summary>
        Recording = 3,
    }

    public static partial class VoiceControlClient
    {
        public static State State { get; private set; } = State.None;

        public static void Initialize()
        {
            State = State.Initialized;
        }

        public static IEnumerable<string> GetSupportedLanguages() =>
            (Device.Section("voice")["languages"] as JsonArray)?.Select(l => l.ToString()).ToList() ?? new List<string>();
    }
}
