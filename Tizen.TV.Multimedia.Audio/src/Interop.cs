/*
 * Declares P/Invoke bindings into the TV sound manager native library for master volume, master
 * mute and speaker output route, plus set/unset pairs for their change callbacks. Each call
 * returns an int status, and getters write their result through a pointer, so callers pin a
 * location first, as Audio does with fixed. Audio registers a callback once, keeps the delegate in
 * a static field so it stays reachable while native code may invoke it, and later passes that same
 * instance to the matching unset call.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Multimedia;
using static Interop.SoundManagerTV;

internal static class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// DllImport loads the library from this absolute path, so every binding below depends on
        /// it existing on the device.
        /// </summary>
        public const string Audio = "/usr/lib/libcapi-media-sound-manager-tv.so.0";
    }

    internal static class SoundManagerTV
    {
        // Function
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_set_master_volume")]
        public static extern int sound_manager_set_master_volume(int volume);
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_get_master_volume")]
        public static extern unsafe int sound_manager_get_master_volume(int* volume);

        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_set_master_volume_changed_cb")]
        public static extern int sound_manager_set_master_volume_changed_cb(SoundManagerMasterVolumeChangedCallback callback, IntPtr user_data);
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_unset_master_volume_changed_cb")]
        public static extern int sound_manager_unset_master_volume_changed_cb(SoundManagerMasterVolumeChangedCallback callback);

        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_set_master_mute_changed_cb")]
        public static extern int sound_manager_set_master_mute_changed_cb(SoundManagerMasterMuteChangedCallback callback, IntPtr user_data);
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_unset_master_mute_changed_cb")]
        public static extern int sound_manager_unset_master_mute_changed_cb(SoundManagerMasterMuteChangedCallback callback);

        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_set_speaker_changed_cb")]
        public static extern int sound_manager_set_speaker_changed_cb(SoundManagerSpeakerChangedCallback callback, IntPtr user_data);
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_unset_speaker_changed_cb")]
        public static extern int sound_manager_unset_speaker_changed_cb(SoundManagerSpeakerChangedCallback callback);

        /// <summary>
        /// The route crosses as the enum's int value; SoundTvOutputRoute defines 0 through 7.
        /// </summary>
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_set_speaker_selection")]
        public static extern int sound_manager_set_speaker_selection(SoundTvOutputRoute route);
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_get_speaker_selection")]
        public static extern unsafe int sound_manager_get_speaker_selection(SoundTvOutputRoute* route);

        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_set_master_mute")]
        public static extern int sound_manager_set_master_mute(bool onoff);
        [DllImport(Libraries.Audio, EntryPoint = "sound_manager_get_master_mute")]
        public static extern unsafe int sound_manager_get_master_mute(bool* onoff);

        /// <summary>
        /// The native volume arrives as uint and Audio copies it unchanged into
        /// MasterVolumeChangeEvent.Level.
        /// </summary>
        public delegate void SoundManagerMasterVolumeChangedCallback(uint volume, IntPtr user_data);
        /// <summary>
        /// Mute is a uint here, not bool, and reaches MasterMuteChangeEvent.Mute as is.
        /// </summary>
        public delegate void SoundManagerMasterMuteChangedCallback(uint mute, IntPtr user_data);
        public delegate void SoundManagerSpeakerChangedCallback(SoundTvOutputRoute route, IntPtr user_data);

    }
}
