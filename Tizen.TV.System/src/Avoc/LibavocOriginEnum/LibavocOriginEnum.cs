namespace Tizen.TV.System.Avoc.LibavocOriginEnum
{
    /// <summary>
    /// The native forms of the sound mode, on/off, save type and game mode. Avocd casts the public
    /// LibavocEnum values to these by number.
    /// </summary>
    internal enum avoc_audio_sound_mode_e
    {
    }

    internal enum avoc_setting_on_off_e
    {
    }

    internal enum avoc_save_type_e
    {
    }

    internal enum avoc_game_mode_e
    {
    }
}
