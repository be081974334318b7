/*
 * Shared enums for the content app: background-music and key events it raises, font colour styles,
 * and launch modes.
 */
namespace Tizen.TV.Service.Ambient
{
    public enum EContentAppEvent
    {
        E_EVENT_BG_MUSIC_START,
        E_EVENT_BG_MUSIC_END,
        E_EVENT_FONT_COLOR_CHANGED,
        E_EVENT_KEY_RECEIVED,

    }

    public enum EFontStyle
    {
        E_INVALID_FONT = 0,
        E_BLACK_FONT,
        E_WHITE_FONT,
    }

    public enum ELaunchStyle
    {
        E_LAUNCH_NORMAL,
        E_LAUNCH_FIRST_RENDER_PAUSE,
    }
}
