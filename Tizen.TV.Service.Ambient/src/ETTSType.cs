/*
 * TTS event kinds: entering TTS and resuming it.
 */
namespace Tizen.TV.Service.Ambient
{
	public enum ETTSType
	{
		E_EVENT_ENTERED_TTS = 0,
		E_EVENT_RESUME_TTS = 1,
	}
}
