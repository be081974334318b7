/*
 * Integer message codes for launch and terminate preparation, music stop and play, and
 * first-rendering completion.
 */
using Tizen;
using Tizen.NUI;
using Tizen.Multimedia;
using Tizen.Applications;
using Log = Tizen.Log;
using Tizen.Applications.Messages;

namespace Tizen.TV.Service.Ambient
{
    internal enum EMessageToAmbientApp
    {
        /// <summary>
        /// Negative sentinel, outside the 0 to 4 range of the other codes.
        /// </summary>
        E_MESSAGE_INVAILD = -1,
        E_MESSAGE_PREPARED_LAUNCH = 0,
        E_MESSAGE_PREPARED_TERMINATE = 1,
        E_MESSAGE_MUSIC_STATUS_STOP = 2,
        E_MESSAGE_MUSIC_STATUS_PLAY = 3,
        E_MESSAGE_FIRST_RENDERING_FINISH = 4,
    }
}
