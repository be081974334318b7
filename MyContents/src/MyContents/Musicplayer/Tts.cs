using Tizen.TV.Service.SAF;
using static MyContents.Common.MyContentsUtility;

namespace MyContents.Musicplayer
{
    /// <summary>
    /// Static entry point that forwards text to the shared text-to-speech wrapper.
    /// </summary>
    class Tts
    {
        public static void Play(string content)
        {
            Logger.E("musicplayer Tts Play content:" + content);
            TtsWrapper.GetInstance().Play(content);
        }
    }
}
