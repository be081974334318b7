/*
 * Event kinds a content app raises for background music, font colour and keys.
 */
namespace Tizen.TV.Service.Ambient
{
    public enum EContentAppEvent
    {
        E_EVENT_BG_MUSIC_START = 0,
        E_EVENT_BG_MUSIC_END = 1,

        E_EVENT_FONT_COLOR_CHANGED = 2,
        E_EVENT_KEY_RECEIVED = 3,
    }
}
