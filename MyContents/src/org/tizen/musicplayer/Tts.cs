/*
 * Logs the text and passes it to TtsWrapper's Play with false as the second argument.
 */
using Tizen.TV.Service.SAF;

namespace org.tizen.musicplayer
{
    class Tts
    {
        public static void Play(string content)
        {
            Logger.E("musicplayer Tts Play content:" + content);

            TtsWrapper.GetInstance().Play(content, false);
        }
    }
}
