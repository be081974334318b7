/*
 * A static front for the TtsWrapper singleton: each call logs its text and forwards it unchanged,
 * and the two-argument Play also passes the continuous-reading flag.
 */
using Tizen.TV.Service.SAF;
using TextResources;

namespace MyContents.Common
{
	public static class Tts
	{
		public static void InitTts()
		{
			TtsWrapper.GetInstance().Init();
		}

		public static void Play(string content)
		{
			Logger.E("mycontents [Tts.cs] Play content = " + content);
			TtsWrapper.GetInstance().Play(content);
		}

		public static void Play(string content, bool continuousReading)
		{
			Logger.E("mycontents [Tts.cs] Play content = " + content + " & continuousReading: " + continuousReading);
			TtsWrapper.GetInstance().Play(content, continuousReading);
		}
	}
}
