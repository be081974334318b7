using System;
using Tizen.TV.Multimedia;
using static Interop.SoundManagerTV;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// A class that provides methods of the TV sound module.
    /// </summary>
    public class Audio
    {
        private static string privilegeName;
        private static string smackLabel;
        private static string uid;
        private static string clientSession;
        private static int retValue;
        private static string LogTag = "Tizen.TV.Multimedia.Audio";

        /// <summary>
        /// Initializes the Tizen.TV.Multimedia.Audio class
        /// </summary>
        private static Audio privInit = new Audio();
        /// <summary>
        /// Every new instance repeats the setup and overwrites the shared static label, uid and
        /// session.
        /// </summary>
        public Audio()
        {
            Log.Info(LogTag, "Cynara Init");
            if (Security.Privilege.Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
            // The process's own security label is what the privilege check is made against.
            smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
            privilegeName = "http://tizen.org/privilege/internal/default/platform";
            clientSession = "";
            uid = Security.Privilege.Cynara.GetUid();
        }

        /// <summary>
        /// Cynara is released only when the shared static instance is finalized; other instances
        /// leave it initialized.
        /// </summary>
        ~Audio()
        {
            if (!ReferenceEquals(this, privInit))
            {
                return;
            }
            Log.Info(LogTag, "Cynara Finish");
            Security.Privilege.Cynara.CynaraFinish();
        }
        /// <summary>
        /// Throws unless the check returns exactly 2; any other value, including 0, is treated as
        /// denial.
        /// </summary>
        private static void SoundManagerCheckPrivilege()
        {
            retValue = Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
            Log.Info(LogTag, "CynaraCheck return value:" + retValue);
            if (retValue != 2)
            {
                Log.Error(LogTag, "CynaraCheck denied (return value:" + retValue + " /smakeLabel:" + smackLabel + " /privilege name:" + privilegeName + ")");
                throw new MethodAccessException("Only allowed for platform level privileged app");
            }
        }
        
        /// <summary>
        /// This event occurs when the master volume is changed.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static event EventHandler<MasterVolumeChangeEvent> masterVolumeChanged
        {
            // The native callback is registered only for the first subscriber, so the native side
            // holds at most one registration per event.
            add
            {
                // Registering before adding the handler is harmless: a callback arriving in
                // between finds no handler and is dropped by the null check.
                if (masterVolumeChangedHandlers == null)
                {
                    RegisterVolumeChangedEvent();
                }
                masterVolumeChangedHandlers += value;
            }
            remove
            {
                // The native callback is removed once the last handler is gone; removing a handler
                // that was never added leaves the list unchanged.
                masterVolumeChangedHandlers -= value;
                if (masterVolumeChangedHandlers == null)
                {
                    UnregisterVolumeChangedEvent();
                }
            }
        }
        private static event EventHandler<MasterVolumeChangeEvent> masterVolumeChangedHandlers;

        private static void RegisterVolumeChangedEvent()
        {
            // The delegate is kept in a static field so it is not collected while native code
            // still holds its function pointer, and so the same instance can be passed to unset.
            masterVolumeChangedCallback = (uint volume, IntPtr userData) =>
            {
                var eventArgs = new MasterVolumeChangeEvent();
                eventArgs.Level = volume;
                // Handlers are invoked with a null sender because the event is static.
                masterVolumeChangedHandlers?.Invoke(null, eventArgs);
            };
            sound_manager_set_master_volume_changed_cb(masterVolumeChangedCallback, IntPtr.Zero);
        }


        private static void UnregisterVolumeChangedEvent()
        {
            sound_manager_unset_master_volume_changed_cb(masterVolumeChangedCallback);
        }



        /// <summary>
        /// This event occurs when the master mute is changed.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static event EventHandler<MasterMuteChangeEvent> masterMuteChanged
        {
            add
            {
                if (masterMuteChangedHandlers == null)
                {
                    RegisterMuteChangedEvent();
                }
                masterMuteChangedHandlers += value;
            }
            remove
            {
                masterMuteChangedHandlers -= value;
                if (masterMuteChangedHandlers == null)
                {
                    UnregisterMuteChangedEvent();
                }
            }
        }
        private static event EventHandler<MasterMuteChangeEvent> masterMuteChangedHandlers;

        private static void RegisterMuteChangedEvent()
        {
            masterMuteChangedCallback = (uint mute, IntPtr userData) =>
            {
                var eventArgs = new MasterMuteChangeEvent();
                eventArgs.Mute = mute;
                masterMuteChangedHandlers?.Invoke(null, eventArgs);
            };
            sound_manager_set_master_mute_changed_cb(masterMuteChangedCallback, IntPtr.Zero);
        }


        private static void UnregisterMuteChangedEvent()
        {
            sound_manager_unset_master_mute_changed_cb(masterMuteChangedCallback);
        }

        
        /// <summary>
        /// This event occurs when the speaker selection is changed.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/internal/default/platform
        /// </privilege>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static event EventHandler<SpeakerSelectionChangeEvent> speakerChanged
        {
            add
            {
                if (speakerChangedHandlers == null)
                {
                    RegisterSpeakerChangedEvent();
                }
                speakerChangedHandlers += value;
            }
            remove
            {
                speakerChangedHandlers -= value;
                if (speakerChangedHandlers == null)
                {
                    UnregisterSpeakerChangedEvent();
                }
            }
        }
        private static event EventHandler<SpeakerSelectionChangeEvent> speakerChangedHandlers;

        private static void RegisterSpeakerChangedEvent()
        {
            // Unlike the volume and mute events, subscribing to speaker changes requires the
            // platform privilege; a denied check throws before anything is registered.
            SoundManagerCheckPrivilege();
            speakerChangedCallback = (SoundTvOutputRoute route, IntPtr userData) =>
            {
                var eventArgs = new SpeakerSelectionChangeEvent();
                eventArgs.Route = route;
                speakerChangedHandlers?.Invoke(null, eventArgs);
            };
            sound_manager_set_speaker_changed_cb(speakerChangedCallback, IntPtr.Zero);
        }


        private static void UnregisterSpeakerChangedEvent()
        {
            // Because the check also runs here, removing the last handler can throw and leave the
            // native callback registered.
            SoundManagerCheckPrivilege();
            sound_manager_unset_speaker_changed_cb(speakerChangedCallback);
        }

        /// <summary>
        /// These fields keep the marshalled callbacks alive; overwriting one while registered would
        /// let the old delegate be collected.
        /// </summary>
        private static SoundManagerMasterMuteChangedCallback masterMuteChangedCallback;
        private static SoundManagerMasterVolumeChangedCallback masterVolumeChangedCallback;
        private static SoundManagerSpeakerChangedCallback speakerChangedCallback;

        /// <summary>
        /// Sets the master volume and requires platform level privilege.
        /// The privilege(http://tizen.org/privilege/internal/default/platform) is required to use the interface.
        /// </summary>
        /// <param name="volume">Volume value</param>
        /// <returns>0 on success, otherwise a negative value on error</returns>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static int SoundManagerSetMasterVolume(int volume)
        {
            // The privilege check comes first so a denied caller never reaches the native call;
            // the native result code is returned unchanged.
            SoundManagerCheckPrivilege();
            return sound_manager_set_master_volume(volume);
        }

        /// <summary>
        /// Gets the master volume and requires platform level privilege.
        /// The privilege(http://tizen.org/privilege/internal/default/platform) is required to use the interface.
        /// </summary>
        /// <param name="volume">Volume value</param>
        /// <returns>0 on success, otherwise a negative value on error</returns>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static unsafe int SoundManagerGetMasterVolume(ref int volume)
        {
            SoundManagerCheckPrivilege();
            // Pinning the caller's variable lets native code write the volume straight into it;
            // the value is only meaningful when the return code is 0.
            fixed (int* volumeNative = &volume){
                return sound_manager_get_master_volume(volumeNative);
            }
        }

        /// <summary>
        /// Sets the speaker selection,(Bluetooth, speaker,...) and requires platform level privilege.
        /// The privilege(http://tizen.org/privilege/internal/default/platform) is required to use the interface.
        /// </summary>
        /// <param name="route">Output route</param>
        /// <returns>0 on success, otherwise a negative value on error</returns>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static int SoundManagerSetSpeakerSelection(SoundTvOutputRoute route)
        {
            SoundManagerCheckPrivilege();
            // The route is passed through as its enum value; values outside the defined members
            // are not rejected here.
            SoundTvOutputRoute routeNative = route;
            return sound_manager_set_speaker_selection(routeNative);
        }

        /// <summary>
        /// Gets the speaker selection,(Bluetooth, speaker,...) and requires platform level privilege.
        /// The privilege(http://tizen.org/privilege/internal/default/platform) is required to use the interface.
        /// </summary>
        /// <param name="route">Output route</param>
        /// <returns>0 on success, otherwise a negative value on error</returns>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static unsafe int SoundManagerGetSpeakerSelection(ref SoundTvOutputRoute route)
        {
            SoundManagerCheckPrivilege();
            // The native side writes the current route directly into the caller's variable through
            // this pinned pointer.
            fixed (SoundTvOutputRoute* routeNative = &route){
                return sound_manager_get_speaker_selection(routeNative);
            }
        }

        /// <summary>
        /// Sets the master mute and requires platform level privilege.
        /// The privilege(http://tizen.org/privilege/internal/default/platform) is required to use the interface.
        /// </summary>
        /// <param name="onoff">ON/OFF</param>
        /// <returns>0 on success, otherwise a negative value on error</returns>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static int SoundManagerSetMasterMute(bool onoff)
        {
            SoundManagerCheckPrivilege();
            bool onoffNative = onoff;
            return sound_manager_set_master_mute(onoffNative);
        }


        /// <summary>
        /// Gets the master mute and requires platform level privilege.
        /// The privilege(http://tizen.org/privilege/internal/default/platform) is required to use the interface.
        /// </summary>
        /// <param name="onoff">ON/OFF</param>
        /// <returns>0 on success, otherwise a negative value on error</returns>
        /// <exception cref="MethodAccessException">Thrown when the method is called by an application/process with insufficient privilege.</exception>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public static unsafe int SoundManagerGetMasterMute(ref bool onoff)
        {
            SoundManagerCheckPrivilege();
            // The pinned bool receives the native mute state; its value is only meaningful when
            // the return code is 0.
            fixed (bool* onoffNative = &onoff){
                return sound_manager_get_master_mute(onoffNative);
            }
        }
    }
}
