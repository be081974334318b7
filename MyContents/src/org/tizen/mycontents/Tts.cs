/*
 * Logs the text, then hands it to the TtsWrapper singleton. The one-argument Play passes false for
 * continuousReading.
 */
using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    public static class Tts
    {
        public static void Play(string content)
        {
            Logger.E("mycontents [Tts.cs] Play content = " + content);
            TtsWrapper.GetInstance().Play(content, false);
        }
        public static void Play(string content, bool continuousReading)
        {
            Logger.E("mycontents [Tts.cs] Play content = " + content + " & continuousReading: " + continuousReading);
            TtsWrapper.GetInstance().Play(content, continuousReading);
        }
    }
}
