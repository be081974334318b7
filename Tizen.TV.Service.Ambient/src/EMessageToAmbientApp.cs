/*
 * Message codes to the ambient app for launch, terminate, music state, first render, setting
 * result and download outcome.
 */
namespace Tizen.TV.Service.Ambient
{
    enum EMessageToAmbientApp
    {
        /// <summary>
        /// Minus one sits below every real code, which starts at zero.
        /// </summary>
        E_MESSAGE_INVAILD = -1,
        E_MESSAGE_PREPARED_LAUNCH = 0,
        E_MESSAGE_PREPARED_TERMINATE = 1,
        E_MESSAGE_MUSIC_STATUS_STOP = 2,
        E_MESSAGE_MUSIC_STATUS_PLAY = 3,
        E_MESSAGE_FIRST_RENDERING_FINISH = 4,
        E_MESSAGE_SETTING_FINISH_COMPLETED = 5,
        E_MESSAGE_SETTING_FINISH_UNCOMPLETED = 6,
        E_MESSAGE_NEED_DOWNLOAD = 7,
        E_MESSAGE_DOWNLOAD_FAIL = 8,
        E_MESSAGE_DOWNLOAD_SUCCESS = 9,
    }
}
