/*
 * Public codes for two TTS events: entered is 0 and resume is 1.
 */
using Log = Tizen.Log;

namespace Tizen.TV.Service.Ambient
{
    public enum ETTSType
    {
        E_EVENT_ENTERED_TTS = 0,
        E_EVENT_RESUME_TTS = 1
    }
}
