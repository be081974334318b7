// Stands in for the TV platform: the screen reader's speech service of the TV. No speech engine runs here; what it would say goes to the log.
namespace Tizen.NUI
{
    public class TtsService
    {
        static TtsService instance;

        TtsService()
        {
        }

        public static TtsService GetInstance() => instance ??= new TtsService();

        /// <summary>
        /// Reads the text aloud; here it is written to the log.
        /// </summary>
        public void Play(string text)
        {
            Tizen.Log.Info("TTS", text);
        }
    }
}
