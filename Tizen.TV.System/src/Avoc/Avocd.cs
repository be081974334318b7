/*
 * Wraps native Interop.Avocd calls that check, get and set TV picture, sound, game, color, HDR,
 * audio-format and illumination settings, and turns native change notifications into .NET events.
 * Every public method and every event accessor first asks the nested PrivilegeUtil, which holds
 * one Cynara session for the process, whether the platform privilege is granted, and throws
 * MethodAccessException if it is not. Each notification event has a public backing event, a
 * delegate field and a native id. The first subscriber registers a native callback under a signal
 * name, and removing the last subscriber unregisters it by id. Registered delegates sit in a
 * static id-keyed dictionary whose updates share one lock, and getters and setters return the
 * native status code either as a raw int or cast to AvocErrore.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Security.Privilege;
using Tizen.TV.System.Avoc.LibavocEnum;
using Tizen.TV.System.Avoc.LibavocOriginEnum;

namespace Tizen.TV.System.Avoc
{
    /// <summary>
    /// Every member is static, so the callback map, the subscription ids and the event lists are
    /// shared by every caller in the process, and nothing has to be constructed before use.
    /// </summary>
    public class Avocd
    {
        /// <summary>
        /// Maps each id returned by native registration to the delegate registered with it. An
        /// entry is added only after a nonzero id comes back and is removed when that id is
        /// unregistered. AvocUnregisterCallbackId calls native code only for ids found here.
        /// Holding the delegate also keeps it reachable for the garbage collector while native code
        /// may still call it.
        /// </summary>
        static Dictionary<long, AvocCallback> avoccallBack = new Dictionary<long, AvocCallback>();
        /// <summary>
        /// Serializes the native register and unregister calls together with the changes to
        /// avoccallBack, because a Dictionary allows only one writer at a time unless access is
        /// locked from outside.
        /// </summary>
        private static readonly object _locker = new object();
        /// <summary>
        /// Privilege name checked by every public entry point. It is also the message of each
        /// MethodAccessException thrown when the check fails.
        /// </summary>
        static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Signature of the native callback: a pointer, an int value and the user-data pointer
        /// given at registration. Instances are handed to Interop.Avocd.avoc_register_callback_id,
        /// so they must stay referenced for as long as the registration lasts.
        /// </summary>
        public delegate void AvocCallback(IntPtr element, int value, IntPtr streamData);

        /// <summary>
        /// Keeps one Cynara client state (the SMACK label, the user id and an empty client session)
        /// and answers privilege queries against it. All outside use goes through IsAllowedStatic
        /// and its single static instance.
        /// </summary>
        internal class PrivilegeUtil
        {
            internal PrivilegeUtil()
            {
                // A nonzero result from initialization counts as failure. The only instance is
                // built by the static initializer of privUtil, so this IOException reaches callers
                // of IsAllowedStatic wrapped in a TypeInitializationException, and the type stays
                // unusable after that.
                if (Cynara.CynaraInitialize(false) != 0)
                {
                    throw new IOException("Cynara initialization failed");
                }
                // The process's own SMACK label, read from procfs, is used as the subject in every
                // later CynaraCheck.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                // The user id from Cynara is read once here and reused for every privilege query
                // made through this instance.
                uid = Cynara.GetUid();
                // An empty client session string is passed on each check.
                clientSession = "";
            }
 
            /**
             * Free the permissions object
             */
            ~PrivilegeUtil()
            {
                // Ends the Cynara session. The single instance is held by the static field
                // privUtil, so this finalizer does not run while the class can still reach it.
                Cynara.CynaraFinish();
            }

            private string smackLabel;
            private string uid;
            private string clientSession;

            /**
             * Check permission
             */
            public bool IsAllowed(string privilegeName)
            {
                // Only a CynaraCheck result of exactly 2 counts as granted. Any other value, error
                // codes included, yields false, so a failed query denies the call.
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) != 2)
                {
                    return false;
                }
            return true;
            }

            /**
             * Check permissions Static
             */
            public static bool IsAllowedStatic(string privilegeName)
            {
                // Forwards to the shared instance. The first call triggers the static initializer
                // that builds it and opens the Cynara session.
                return privUtil.IsAllowed(privilegeName);
            }

            /// <summary>
            /// Created once, when PrivilegeUtil is first used. Every check in the class shares this
            /// Cynara state.
            /// </summary>
            private static PrivilegeUtil privUtil = new PrivilegeUtil();
        }

        /// <summary>
        /// Holds the delegate given to native code for picture-mode-changed so that it is not
        /// collected while registered. Each new first subscription replaces it.
        /// </summary>
        private static AvocCallback pictureModeChangedEventListener;
        /// <summary>
        /// Id returned by the latest picture-mode registration and used to unregister. It keeps its
        /// old value after unregistering and is 0 if registration failed.
        /// </summary>
        private static long avocPictureModeCallbackId;
        /// <summary>
        /// Backing list of picture-mode subscribers. PictureModeChanged adds to it and removes from
        /// it, and the native callback invokes whatever the list holds at that moment.
        /// </summary>
        public static event EventHandler<AvocPictureModeChangedEventArgs> PictureModeHandler;
        /// <summary>
        /// Custom accessors tie the native registration to the subscriber count. Registration
        /// happens on the change from no subscribers to one, and unregistration on the change back
        /// to none. Both accessors require the platform privilege.
        /// </summary>
        public static event EventHandler<AvocPictureModeChangedEventArgs> PictureModeChanged
        {
            add
            {
                // The check comes before any state changes, so a denied caller leaves both the
                // subscriber list and the native registration untouched.
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                // An empty list means no native callback is registered yet, so the callback is
                // registered before the handler is added. For example, the first add registers and
                // appends, and a second add only appends.
                if (PictureModeHandler == null) {
                    PictureModeSubscribeEventListener();
                }
                PictureModeHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                // Removing a handler that was never added leaves the list as it was. If the list
                // is empty afterwards, the unsubscribe below still runs. With an id of 0 that was
                // never set, AvocUnregisterCallbackId throws ArgumentNullException. With an id
                // that is already unregistered, it only logs.
                PictureModeHandler -= value;
                // The native callback is unregistered only once the last handler is gone, so the
                // remaining subscribers keep receiving events.
                if (PictureModeHandler == null) {
                    PictureModeUnSubscribeEventListener();
                }
            }
        }

        /// <summary>
        /// Wraps PictureModeHandler in an AvocCallback, stores it in
        /// pictureModeChangedEventListener and registers it under the signal name
        /// picture-mode-changed. The lambda reads the backing event at call time, so handlers added
        /// later are reached without registering again.
        /// </summary>
        private static void PictureModeSubscribeEventListener()
        {
            pictureModeChangedEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        // The native arguments are copied into the event args as they arrive. The
                        // pointers are not dereferenced here.
                        AvocPictureModeChangedEventArgs p = new AvocPictureModeChangedEventArgs() { Element = element, Option = option, UserData = data };
                        // The sender is always null because the events are static. The
                        // null-conditional call reads the backing event once and does nothing when
                        // no handler is left.
                        PictureModeHandler?.Invoke(null, p);
                    }));
            // new IntPtr() is a zero pointer, so the registration passes no user data. A failed
            // registration returns 0, and that 0 is stored as the id.
            avocPictureModeCallbackId = AvocRegisterCallbackId("picture-mode-changed", pictureModeChangedEventListener, new IntPtr());
        }

        private static void PictureModeUnSubscribeEventListener()
        {
            // Unregisters by the stored id without clearing it or the listener field. The next
            // first subscriber overwrites both.
            AvocUnregisterCallbackId(avocPictureModeCallbackId);
        }

        /// <summary>
        /// Plays the same role as pictureModeChangedEventListener, for the sound-mode-changed
        /// signal.
        /// </summary>
        private static AvocCallback soundModeChangedEventListener;
        /// <summary>
        /// Native id of the sound-mode registration. It stays stale after unregistering and is 0
        /// after a failed registration.
        /// </summary>
        private static long avocSoundModeCallbackId;
        public static event EventHandler<AvocSoundModeChangedEventArgs> SoundModeHandler;
        /// <summary>
        /// Uses the same add and remove scheme as PictureModeChanged: register on the first
        /// subscriber, unregister after the last one, with the privilege required for both.
        /// </summary>
        public static event EventHandler<AvocSoundModeChangedEventArgs> SoundModeChanged
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if (SoundModeHandler == null) {
                    // Registration comes before the handler is appended, so the handler is added
                    // even when registration returned 0.
                    SoundModeSubscribeEventListener();
                }
                SoundModeHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                SoundModeHandler -= value;
                if(SoundModeHandler == null) {
                    // Runs only when the removal emptied SoundModeHandler.
                    SoundModeUnSubscribeEventListener();
                }
	        }
        }
        private static void SoundModeSubscribeEventListener()
        {
            // Builds the sound-mode callback, keeps it in soundModeChangedEventListener so it
            // stays referenced, and registers it under sound-mode-changed.
            soundModeChangedEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        AvocSoundModeChangedEventArgs p = new AvocSoundModeChangedEventArgs() { Element = element, Option = option, UserData = data };
                        SoundModeHandler?.Invoke(null, p);
                    }));
            // Registration failure is not reported to the subscriber; the id simply becomes 0.
            avocSoundModeCallbackId = AvocRegisterCallbackId("sound-mode-changed", soundModeChangedEventListener, new IntPtr());
        }

        private static void SoundModeUnSubscribeEventListener()
        {
            AvocUnregisterCallbackId(avocSoundModeCallbackId);
        }

        /// <summary>
        /// Delegate field for the hdr-mode-changed signal, used the same way as the picture-mode
        /// delegate.
        /// </summary>
        private static AvocCallback hdrModeChangedEventListener;
        /// <summary>
        /// Native id of the HDR-mode registration, read by HdrModeUnSubscribeEventListener.
        /// </summary>
        private static long avocHdrModeCallbackId;
        public static event EventHandler<AvocHdrModeChangedEventArgs> HdrModeHandler;
        /// <summary>
        /// Registers natively on the first subscriber and unregisters when the list is empty again.
        /// Both accessors demand the platform privilege.
        /// </summary>
        public static event EventHandler<AvocHdrModeChangedEventArgs> HdrModeChanged
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if(HdrModeHandler == null) {
                // Runs only on the first subscription after a period with no HDR subscribers.
                HdrModeSubscribeEventListener();
                }
                HdrModeHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                HdrModeHandler -= value;
                if(HdrModeHandler == null) {
                    // Unregisters once the last HDR handler has been removed.
                    HdrModeUnSubscribeEventListener();
                }
            }
        }

        private static void HdrModeSubscribeEventListener()
        {
            // The lambda forwards element, option and user data unchanged into
            // AvocHdrModeChangedEventArgs.
            hdrModeChangedEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        AvocHdrModeChangedEventArgs p = new AvocHdrModeChangedEventArgs() { Element = element, Option = option, UserData = data };
                        HdrModeHandler?.Invoke(null, p);
                    }));
            // Uses AvocRegisterCallback rather than AvocRegisterCallbackId. Both run the same
            // checks and call the same native function, so the id and the failure value of 0
            // behave the same way.
            avocHdrModeCallbackId = AvocRegisterCallback("hdr-mode-changed", hdrModeChangedEventListener, new IntPtr());
        }

        private static void HdrModeUnSubscribeEventListener()
        {
            AvocUnregisterCallbackId(avocHdrModeCallbackId);
        }

        /// <summary>
        /// Delegate field for the picture-setting-period signal, kept so that native code can call
        /// it while it is registered.
        /// </summary>
        private static AvocCallback PictureSettingperiodEventListener;
        /// <summary>
        /// Native id of the picture-setting-period registration, 0 if registration failed.
        /// </summary>
        private static long avocPictureSettingperiodCallbackId;
        public static event EventHandler<AvocPictureSettingPeriodEventArgs> PictureSettingperiodHandler;
        /// <summary>
        /// Follows the same pattern as the other change events. The first add registers natively
        /// and removing the last handler unregisters.
        /// </summary>
        public static event EventHandler<AvocPictureSettingPeriodEventArgs> PictureSettingPeriod
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if (PictureSettingperiodHandler == null) {
                    // Registers only when no period subscriber exists yet.
                    PictureSettingperiodSubscribeEventListener();
                }
                PictureSettingperiodHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                PictureSettingperiodHandler -= value;
                if (PictureSettingperiodHandler == null) {
                    // Unregisters after the last period handler has gone.
                    PictureSettingperiodUnSubscribeEventListener();
                }
            }
        }

        private static void PictureSettingperiodSubscribeEventListener()
        {
            PictureSettingperiodEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        // Only the int argument reaches subscribers, as period. The element and
                        // user-data pointers from native code are dropped.
                        AvocPictureSettingPeriodEventArgs p = new AvocPictureSettingPeriodEventArgs() { period = option };
                        PictureSettingperiodHandler?.Invoke(null, p);
                    }));
            // Registered under picture-setting-period through AvocRegisterCallback, which behaves
            // like AvocRegisterCallbackId.
            avocPictureSettingperiodCallbackId = AvocRegisterCallback("picture-setting-period", PictureSettingperiodEventListener, new IntPtr());
        }

        private static void PictureSettingperiodUnSubscribeEventListener()
        {
            AvocUnregisterCallbackId(avocPictureSettingperiodCallbackId);
        }

        /// <summary>
        /// Delegate field for game-item-changed, referenced here so that it outlives the native
        /// registration.
        /// </summary>
        private static AvocCallback gameItemChangedEventListener;
        /// <summary>
        /// Native id of the game-item registration.
        /// </summary>
        private static long avocGameItemCallbackId;
        public static event EventHandler<AvocGameItemChangedEventArgs> GameItemHandler;
        /// <summary>
        /// Registers natively on the first subscriber and unregisters after the last one. Both
        /// accessors need the platform privilege.
        /// </summary>
        public static event EventHandler<AvocGameItemChangedEventArgs> GameItemChanged
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if (GameItemHandler == null) {
                // Runs only when GameItemHandler was empty.
                GameItemSubscribeEventListener();
                }
                GameItemHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                GameItemHandler -= value;
                if (GameItemHandler == null) {
                    // Runs only when this removal left GameItemHandler empty.
                    GameItemUnSubscribeEventListener();
                }
            }
        }

        private static void GameItemSubscribeEventListener()
        {
            gameItemChangedEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        AvocGameItemChangedEventArgs p = new AvocGameItemChangedEventArgs() { Element = element, Option = option, UserData = data };
                        GameItemHandler?.Invoke(null, p);
                    }));
            // Registers under game-item-changed with a zero user-data pointer. On failure the
            // stored id is 0.
            avocGameItemCallbackId = AvocRegisterCallback("game-item-changed", gameItemChangedEventListener, new IntPtr());
        }

        private static void GameItemUnSubscribeEventListener()
        {
            // Repeats the privilege check. When called from GameItemChanged's remove accessor, the
            // same check has already passed, and the handler has already been taken off the list
            // before this line runs.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Unregisters by the stored id. The id and the listener field are left as they are.
            AvocUnregisterCallbackId(avocGameItemCallbackId);
        }

        /// <summary>
        /// Delegate field for ai-audio-scene-based, referenced here while it is registered
        /// natively.
        /// </summary>
        private static AvocCallback AiAudioSceneBasedEventListener;
        /// <summary>
        /// Native id of the ai-audio-scene-based registration.
        /// </summary>
        private static long avocAiAudioSceneBasedCallbackId;
        public static event EventHandler<AvocAiAudioSceneBasedEventArgs> AiAudioSceneBasedHandler;
        /// <summary>
        /// Uses the same subscribe-on-first and unsubscribe-on-last scheme as the other events,
        /// with a privilege check in both accessors.
        /// </summary>
        public static event EventHandler<AvocAiAudioSceneBasedEventArgs> AiAudioSceneBased
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if (AiAudioSceneBasedHandler == null) {
                    // Runs only when the first AI audio handler is added.
                    AiAudioSceneBasedSubscribeEventListener();
                }
                AiAudioSceneBasedHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                AiAudioSceneBasedHandler -= value;
                if (AiAudioSceneBasedHandler == null) {
                    // Runs only when the last AI audio handler is removed.
                    AiAudioSceneBasedUnSubscribeEventListener();
                }
            }
        }

        private static void AiAudioSceneBasedSubscribeEventListener()
        {
            AiAudioSceneBasedEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        AvocAiAudioSceneBasedEventArgs p = new AvocAiAudioSceneBasedEventArgs() { Element = element, Option = option, UserData = data };
                        AiAudioSceneBasedHandler?.Invoke(null, p);
                    }));
            // Registers under ai-audio-scene-based through AvocRegisterCallback. A failed
            // registration leaves the id at 0.
            avocAiAudioSceneBasedCallbackId = AvocRegisterCallback("ai-audio-scene-based", AiAudioSceneBasedEventListener, new IntPtr());
        }

        private static void AiAudioSceneBasedUnSubscribeEventListener()
        {
            // Repeats the privilege check that the remove accessor has already passed before
            // calling this method.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            AvocUnregisterCallbackId(avocAiAudioSceneBasedCallbackId);
        }

        /// <summary>
        /// Delegate field for ai-tech-illumination-status, kept referenced while it is registered
        /// natively.
        /// </summary>
        private static AvocCallback AiTechIlluminationStatusEventListener;
        /// <summary>
        /// Native id of the illumination-status registration.
        /// </summary>
        private static long avocAiTechIlluminationStatusCallbackId;
        public static event EventHandler<AvocAiTechIlluminationStatusEventArgs> AiTechIlluminationStatusHandler;
        /// <summary>
        /// Registers natively on the first subscriber and unregisters after the last one. Each
        /// accessor checks the platform privilege.
        /// </summary>
        public static event EventHandler<AvocAiTechIlluminationStatusEventArgs> AiTechIlluminationStatus
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if (AiTechIlluminationStatusHandler == null) {
                    // Runs only when no illumination-status handler existed before this add.
                    AiTechIlluminationStatusSubscribeEventListener();
                }
                AiTechIlluminationStatusHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                AiTechIlluminationStatusHandler -= value;
                if (AiTechIlluminationStatusHandler == null) {
                    // Runs only when this removal emptied the list.
                    AiTechIlluminationStatusUnSubscribeEventListener();
                }
            }
        }

        private static void AiTechIlluminationStatusSubscribeEventListener()
        {
            AiTechIlluminationStatusEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        AvocAiTechIlluminationStatusEventArgs p = new AvocAiTechIlluminationStatusEventArgs() { Element = element, Option = option, UserData = data };
                        AiTechIlluminationStatusHandler?.Invoke(null, p);
                    }));
            // Registers under ai-tech-illumination-status, and the returned id, or 0 on failure,
            // is kept for unregistering.
            avocAiTechIlluminationStatusCallbackId = AvocRegisterCallback("ai-tech-illumination-status", AiTechIlluminationStatusEventListener, new IntPtr());
        }

        private static void AiTechIlluminationStatusUnSubscribeEventListener()
        {
            // Repeats the privilege check that the remove accessor has already made.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            AvocUnregisterCallbackId(avocAiTechIlluminationStatusCallbackId);
        }

        /// <summary>
        /// Delegate field for digital-audio-format-changed, kept referenced while it is registered
        /// natively.
        /// </summary>
        private static AvocCallback digitalAudioFormatChangedEventListener;
        /// <summary>
        /// Native id of the digital-audio-format registration.
        /// </summary>
        private static long avocDigitalAudioFormatChangedCallbackId;
        public static event EventHandler<AvocDigitalAudioFormatChangedEventArgs> digitalAudioFormatChangedHandler;
        /// <summary>
        /// Follows the same pattern as the other change events, under a lower-case name. The first
        /// subscriber registers and the last removal unregisters.
        /// </summary>
        public static event EventHandler<AvocDigitalAudioFormatChangedEventArgs> digitalAudioFormatChanged
        {
            add
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                if (digitalAudioFormatChangedHandler == null) {
                    // Runs only when digitalAudioFormatChangedHandler was empty.
                    DigitalAudioFormatChangedSubscribeEventListener();
                }
                digitalAudioFormatChangedHandler += value;
            }
            remove
            {
                if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
                digitalAudioFormatChangedHandler -= value;
                if (digitalAudioFormatChangedHandler == null) {
                    // Runs only once no digital-audio-format handler remains.
                    DigitalAudioFormatChangedUnSubscribeEventListener();
                }
            }
        }

        private static void DigitalAudioFormatChangedSubscribeEventListener()
        {
            digitalAudioFormatChangedEventListener = new AvocCallback(
                    ((IntPtr element, int option, IntPtr data) =>
                    {
                        AvocDigitalAudioFormatChangedEventArgs p = new AvocDigitalAudioFormatChangedEventArgs() { Element = element, Option = option, UserData = data };
                        digitalAudioFormatChangedHandler?.Invoke(null, p);
                    }));
            // Registers under digital-audio-format-changed. The stored id is 0 if native
            // registration failed.
            avocDigitalAudioFormatChangedCallbackId = AvocRegisterCallback("digital-audio-format-changed", digitalAudioFormatChangedEventListener, new IntPtr());
        }

        private static void DigitalAudioFormatChangedUnSubscribeEventListener()
        {
            // Repeats the privilege check that the remove accessor has already passed.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            AvocUnregisterCallbackId(avocDigitalAudioFormatChangedCallbackId);
        }

        ///<summary>
        /// Registers the callback for the Avoc Events.
        ///</summary>
        ///<param name="signalName">Name of the signal to register.</param>
        ///<param name="callback">The callback associated with this signalName.</param>
        ///<param name="userData">The data pointer to be passed to the registered callback function.</param>
        ///<returns>
        /// Avoc Events Signal Id
        ///</returns>
        public static long AvocRegisterCallbackId(string signalName, AvocCallback callback, IntPtr userData)
        {
            // Starts at 0, which is also the value returned on failure.
            long eventid  = 0;

            // The privilege check comes before argument validation, so a denied caller gets
            // MethodAccessException even when it passes null arguments.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // A null signal name or callback throws before anything is logged, locked or
            // registered.
            if (signalName == null || callback == null)
            {
                throw new ArgumentNullException("Input value is Null");
            }

            // Logs every attempt, with its signal name, to standard output.
            Console.WriteLine("[AVOC_TC] AvocRegisterCallbackId '{0}' : ", signalName);

            // Native registration and the dictionary insert happen under one lock, so an
            // unregister of the same id on another thread cannot run between them.
            lock(_locker) {
                try
                {
                    // The managed delegate is marshalled to a function pointer for native code,
                    // and userData is passed along as given.
                    eventid = Interop.Avocd.avoc_register_callback_id(signalName, callback, userData);
                    // An id of 0 is treated as native failure. It is turned into an
                    // ArgumentException so that the catch below handles it.
                    if(eventid == 0)
                    {
                        throw new ArgumentException("Callback registration failed");
                    }
                    // Uses indexer assignment, so a repeated id replaces the earlier delegate
                    // instead of throwing as Add would.
                    avoccallBack[eventid] = callback;
                }
                catch (ArgumentException)
                {
                    Console.WriteLine("Avoc callback FAILED to registered with given callback");
                    // Failure reaches the caller as a return value of 0, not as an exception. The
                    // subscribe helpers store that 0 as their id.
                    return 0;
                }
            }
            // A nonzero id that is now a key in avoccallBack.
            return eventid;
        }

        ///<summary>
        /// Registers the callback for the Avoc Events.
        ///</summary>
        ///<param name="signalName">Name of the signal to register.</param>
        ///<param name="callback">The callback associated with this signalName.</param>
        ///<param name="userData">The data pointer to be passed to the registered callback function.</param>
        ///<returns>
        /// Avoc Events Signal Id
        ///</returns>
        public static long AvocRegisterCallback(string signalName, AvocCallback callback, IntPtr userData)
        {
            // The body mirrors AvocRegisterCallbackId step for step, including its log text.
            long eventid  = 0;

            // Privilege is checked before the null arguments, as in AvocRegisterCallbackId.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            if (signalName == null || callback == null)
            {
                throw new ArgumentNullException("Input value is Null");
            }

            Console.WriteLine("[AVOC_TC] AvocRegisterCallbackId '{0}' : ", signalName);

            // The same lock that AvocRegisterCallbackId and AvocUnregisterCallbackId take covers
            // this registration and its dictionary insert.
            lock(_locker) {
                try
                {
                    // Calls avoc_register_callback_id, the same native function that
                    // AvocRegisterCallbackId uses.
                    eventid = Interop.Avocd.avoc_register_callback_id(signalName, callback, userData);
                    if(eventid == 0)
                    {
                        throw new ArgumentException("Callback registration failed");
                    }
                    // The dictionary entry keeps the delegate referenced until it is unregistered.
                    avoccallBack[eventid] = callback;
                }
                catch (ArgumentException)
                {
                    Console.WriteLine("Avoc callback FAILED to registered with given callback");
                    // Returns 0 on failure, as the other register method does.
                    return 0;
                }
            }
            return eventid;
        }

        /// <summary>
        /// Destroys the callback for the Avoc Events.
        ///</summary>
        ///<param name="id">The signal number corresponding to callback</param>
        public static void AvocUnregisterCallbackId(long id)
        {
            // The privilege check runs before the id is validated.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // 0 is rejected up front, outside the lock and the try, so the ArgumentNullException
            // reaches the caller. A failed registration also produces 0.
            if (id == 0)
            {
                throw new ArgumentNullException("Input value is Null");
            }

            // Shares the lock with both register methods, so lookup, native removal and dictionary
            // removal happen as one step.
            lock(_locker) {
            try
            {
                // Only ids recorded by a successful registration reach native code. An unknown or
                // already removed id throws inside the try and is only logged. For example,
                // unregistering id 7 twice calls native code once and then logs on the second
                // call.
                if (avoccallBack.ContainsKey(id))
                {
                    // Native unregistration happens before the entry is removed, so the delegate
                    // stays referenced until native code has been told to drop it.
                    Interop.Avocd.avoc_unregister_callback_id(id);
                    avoccallBack.Remove(id);
                }
                else
                {
                    throw new ArgumentException("id not present");
                }
            }
            catch (ArgumentException)
            {
                // The method returns normally after logging, so a caller cannot tell an unknown id
                // from a successful removal.
                Console.WriteLine("No callback corresponding to given id to unregister");
            }
            }
        }

        /// <summary>
        ///  Check Senior mode On/Off. @private
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckSeniorMode()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Takes no arguments; the senior-mode check depends only on the native state.
            int err = Interop.Avocd.avoc_check_senior_mode();
            // The int status is cast to AvocErrore without validation, so an undefined code comes
            // through as that number.
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Check current Picture mode. @private
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckPictureMode()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Passes 0 as the first native argument, as most of the picture, color and motion
            // calls below do.
            int err = Interop.Avocd.avoc_check_picture_mode(0);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Check Picture mode.
        /// </summary>
        /// <param name="mode">Picture mode.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckPictureModeByMode(AvocPictureModee mode)
        {
            AvocPictureModee mode1 = mode;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // AvocPictureModee goes to native code as is, without conversion to an interop enum.
            int err = Interop.Avocd.avoc_check_picture_mode_by_mode(0, mode1);
            return (AvocErrore)err;
        }

        ///<summary>
        /// Check Game mode.
        ///</summary>
        /// <returns>Error code.</returns>
        public static int AvocCheckGameMode()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Returns the native status as a raw int rather than AvocErrore, like the game-boost
            // check and the picture, game and sound getters and setters below.
            int err = Interop.Avocd.avoc_check_game_mode(0);
            return err;
        }

        /// <summary>
        ///  Check GameBoost support device.
        /// </summary>
        /// <returns>Error code.</returns>
        public static int AvocCheckGameBoost()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Returns the raw int from the native game-boost check.
            int err = Interop.Avocd.avoc_check_game_boost();
            return err;
        }

        /// <summary>
        /// Check Sound mode.
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckSoundMode()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            int err = Interop.Avocd.avoc_check_sound_mode();
            // Cast to AvocErrore without range validation.
            return (AvocErrore)err;
        }

        ///<summary>
        /// Check Sound mode.
        /// </summary>
        /// <param name="mode">Sound mode.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckSoundModeByMode(AvocAudioSoundModee mode)
        {
            AvocAudioSoundModee mode1 = mode;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The cast maps AvocAudioSoundModee to avoc_audio_sound_mode_e by numeric value, so
            // both enums must keep the same member values.
            int err = Interop.Avocd.avoc_check_sound_mode_by_mode((avoc_audio_sound_mode_e)mode1);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Set Welcome mode on/off. @private
        /// </summary>
        /// <param name="onOff">Welcome mode (ON or OFF).</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetWelcomeMode(AvocSettingOnOffe onOff)
        {
            AvocSettingOnOffe onOff1 = onOff;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // AvocSettingOnOffe is mapped to avoc_setting_on_off_e by numeric value, so the two
            // enums have to stay aligned.
            int err = Interop.Avocd.avoc_set_welcome_mode((avoc_setting_on_off_e)onOff1);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get Picture mode.
        /// </summary>
        /// <param name="mode">Picture mode value.</param>
        /// <param name="saveType">The save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static int AvocGetPictureMode(out AvocPictureModee mode, AvocSaveTypee saveType)
        {
            AvocSaveTypee saveType1 = saveType;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native call fills mode through the out parameter. saveType is converted to
            // avoc_save_type_e by numeric value.
            int err = Interop.Avocd.avoc_get_picture_mode(0, out mode, (avoc_save_type_e)saveType1);
            // Returns the raw native status, not AvocErrore.
            return err;
        }

        /// <summary>
        /// Set Picture mode.
        /// </summary>
        /// <param name="mode">Picture mode.</param>
        /// <param name="saveType">The save type (current, plane or both).</param>
        /// <returns>Error Code.</returns>
        public static int AvocSetPictureMode(AvocPictureModee mode, AvocSaveTypee saveType)
        {
            AvocPictureModee mode1 = mode;
            AvocSaveTypee saveType1 = saveType;

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Passes the mode unconverted and the save type converted by value, after the leading
            // 0.
            int err = Interop.Avocd.avoc_set_picture_mode(0, mode1, (avoc_save_type_e)saveType1);
            return err;
        }

        ///<summary>
        /// Get Game mode.
        ///</summary>
        /// <param name="mode">Game mode value.</param>
        /// <param name="saveType">The save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static int AvocGetGameMode(AvocSaveTypee saveType, out AvocGameModee mode)
        {
            AvocSaveTypee saveType1 = saveType;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The argument order here is save type first, then the out mode, unlike
            // AvocGetPictureMode.
            int err = Interop.Avocd.avoc_get_game_mode(0, (avoc_save_type_e)saveType1, out mode);
            return err;
        }

        ///<summary>
        /// Set Game mode.
        ///</summary>
        /// <param name="saveType">The save type (current, plane or both).</param>
        /// <param name="mode">Game mode.</param>
        /// <returns>Error code.</returns>
        public static int AvocSetGameMode(AvocSaveTypee saveType, AvocGameModee mode)
        {
            AvocSaveTypee saveType1 = saveType;
            AvocGameModee mode1 = mode;

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Both enums are converted to their interop counterparts by numeric value.
            int err = Interop.Avocd.avoc_set_game_mode(0, (avoc_save_type_e)saveType1, (avoc_game_mode_e)mode1);
            return err;
        }

        /// <summary>
        ///  Set Sound mode.
        /// </summary>
        /// <param name="mode">Sound mode.</param>
        /// <param name="saveType">The save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static int AvocSetSoundMode(AvocAudioSoundModee mode, AvocSaveTypee saveType)
        {
            AvocAudioSoundModee mode1 = mode;
            AvocSaveTypee saveType1 = saveType;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Unlike the picture and game setters, the sound calls take no leading 0 argument.
            int err = Interop.Avocd.avoc_set_sound_mode((avoc_audio_sound_mode_e)mode1, (avoc_save_type_e)saveType1);
            return err;
        }

        /// <summary>
        ///  Get Sound mode.
        /// </summary>
        /// <param name="mode">Sound mode value.</param>
        /// <param name="saveType">The save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static int AvocGetSoundMode(out AvocAudioSoundModee mode, AvocSaveTypee saveType)
        {
            AvocSaveTypee saveType1 = saveType;
            
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native call writes mode directly through the out parameter, and the raw status
            // is returned.
            int err = Interop.Avocd.avoc_get_sound_mode(out mode, (avoc_save_type_e)saveType1);
            return err;
        }

        /// <summary>
        /// Set Senior mode on/off.  @private
        /// </summary>
        /// <param name="onOff">Senior mode (ON or OFF).</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetSeniorMode(AvocSettingOnOffe onOff)
        {
            AvocSettingOnOffe onOff1 = onOff;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The on/off value is converted by numeric value, and the result is cast to
            // AvocErrore.
            int err = Interop.Avocd.avoc_set_senior_mode((avoc_setting_on_off_e)onOff1);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Get senior mode on/off status.  @private
        /// </summary>
        /// <param name="onOff">Senior Mode On/Off status.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetSeniorMode(out AvocSettingOnOffe onOff)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // onOff is filled by the native call, and the status comes back as AvocErrore.
            int err = Interop.Avocd.avoc_get_senior_mode(out onOff);
            return (AvocErrore)err;
        }

        ///<summary>
        /// Set input source game boost.
        ///</summary>
        ///<param name="onOff">Game Boost On/Off status.</param>
        ///<param name="saveType">The save type (plane or current).</param>
        ///<returns>Error code.</returns>
        public static AvocErrore AvocSetGameBoost(AvocSettingOnOffe onOff, AvocSaveTypee saveType)
        {
            AvocSettingOnOffe onOff1 = onOff;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // saveType is cast directly, with no local copy, using the same numeric mapping as the
            // other setters.
            int err = Interop.Avocd.avoc_set_game_boost((avoc_setting_on_off_e)onOff1, (avoc_save_type_e)saveType);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Get game boost on/off status.
        /// </summary>
        /// <param name="onOff">Game Boost On/Off status.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetGameBoost(out AvocSettingOnOffe onOff)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native call fills the game-boost state; there is no save-type argument.
            int err = Interop.Avocd.avoc_get_game_boost(out onOff);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get HDR status.
        /// </summary>
        /// <param name="onOff">Hdr on/off status.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetHdrStatus(out AvocSettingOnOffe onOff)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The HDR on/off state comes back through the out parameter.
            int err = Interop.Avocd.avoc_get_hdr_status(out onOff);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Get Color sensor infoormation. @private
        /// </summary>
        /// <param name="colorSensor">Color sensor info.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetColorSensorInfoLibaveBypass(out AvocColorSensorInfos colorSensor)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native call fills the colorSensor struct through the out parameter.
            int err = Interop.Avocd.avoc_get_color_sensor_info(out colorSensor);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set Art mode Condition.
        /// </summary>
        /// <param name="condition">Condition type to be changed.</param>
        /// <param name="val">Condition Value to be set</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetArtModeConditionLibaveBypass(int condition, int val)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // condition and val are passed as plain ints, with no range check in this method.
            int err = Interop.Avocd.avoc_set_art_mode_condition(condition, val);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Get Color sensor Data. @private
        /// </summary>
        /// <param name="info"> Specify the color sensor info type.</param>
        /// <param name="val">Color sensor info value.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetColorSensorDataLibaveBypass(int info, out int val)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // info is passed unchecked, and val is filled by the native call.
            int err = Interop.Avocd.avoc_get_color_sensor_data(info, out val);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Check Color Tone support device.
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckColorTone()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // A support check with no arguments beyond the leading 0; the status is cast to
            // AvocErrore.
            int err = Interop.Avocd.avoc_check_color_tone(0);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Check ColorTone mode support device. @private
        /// </summary>
        /// <param name="mode">ColorTone mode.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckColorToneMode(AvocColorToneModee mode)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // AvocColorToneModee is passed to native code without conversion.
            int err = Interop.Avocd.avoc_check_color_tone_mode(0, mode);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set ColorTone Mode.
        ///</summary>
        /// <param name="mode">ColorTone mode.</param>
        /// <param name="save_type">The save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetColorToneMode(AvocColorToneModee mode, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The mode goes through unconverted, and the save type is converted by value to
            // avoc_save_type_e.
            int err = Interop.Avocd.avoc_set_color_tone_mode(0, mode, (avoc_save_type_e)save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get Color Tone Mode.
        /// </summary>
        /// <param name="mode">ColorTone mode.</param>
        /// <param name="save_type">The save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetColorToneMode(out AvocColorToneModee mode, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // mode is written by the native call, and save_type is converted by value.
            int err = Interop.Avocd.avoc_get_color_tone_mode(0, out mode, (avoc_save_type_e)save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Check Auto Motion Plus status.
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckAutoMotionPlus()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Support check for auto motion plus, with the leading 0 as its only argument.
            int err = Interop.Avocd.avoc_check_auto_motion_plus(0);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set Auto motion plus. 
        ///</summary>
        /// <param name="motion">Auto Motion Plus.</param>
        /// <param name="save_type">Save type (current, plane or both).</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetAutoMotionPlus(AvocAutoMotionPluse motion, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // AvocAutoMotionPluse is passed without conversion, and save_type is mapped by value.
            int err = Interop.Avocd.avoc_set_auto_motion_plus(0, motion, (avoc_save_type_e)save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get Auto Motion Plus.
        /// </summary>
        /// <param name="motion">Auto Motion Plus.</param>
        /// <param name="save_type">Save type.(plane or current)</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetAutoMotionPlus(out AvocAutoMotionPluse motion, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // motion is filled through the out parameter for the chosen save type.
            int err = Interop.Avocd.avoc_get_auto_motion_plus(0, out motion, (avoc_save_type_e)save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Check Audio format
        ///</summary>
        /// <param name="audio_format">Specify the sound format.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckAudioFormat(AvocAudioFormate audio_format)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The AvocAudioFormate value is passed directly to the native check.
            int err = Interop.Avocd.avoc_check_audio_format(audio_format);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get Audio format.
        /// </summary>
        /// <param name="audio_format">Sound format.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetAudioFormat(out AvocAudioFormate audio_format)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // audio_format is written by the native call.
            int err = Interop.Avocd.avoc_get_audio_format(out audio_format);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set Audio format.
        /// </summary>
        /// <param name="audio_format">Sound format.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetAudioFormat(AvocAudioFormate audio_format)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // There is no save-type argument, so the single format value is all that is sent.
            int err = Interop.Avocd.avoc_set_audio_format(audio_format);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set AI illumination.
        /// </summary>
        /// <param name="onOff">AI Illumination On/Off status.</param>
        /// <param name="save_type">Save type(Plane or current).</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetAiIllumination(int onOff, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // onOff is a plain int rather than AvocSettingOnOffe and is passed unchecked.
            int err = Interop.Avocd.avoc_set_ai_illumination(onOff, (avoc_save_type_e)save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get AI illumination status.
        /// </summary>
        /// <param name="onOff">AI Illumination On/Off status.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetAiIllumination(out int onOff)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The on/off state comes back as a plain int.
            int err = Interop.Avocd.avoc_get_ai_illumination(out onOff);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Check AI illumination enable. @private
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckAiIllumination()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Takes no arguments and returns the native status cast to AvocErrore.
            int err = Interop.Avocd.avoc_check_ai_illumination();
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set AI audio scene based.
        /// </summary>
        /// <param name="onOff">AI Audio Scene Based On/Off status.</param>
        /// <param name="save_type">save type(Plane or current).</param>
        /// Error code.
        public static AvocErrore AvocSetAiAudioSceneBased(int onOff, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // onOff is an unchecked int, and save_type is converted by value.
            int err = Interop.Avocd.avoc_set_ai_audio_scene_based(onOff, (avoc_save_type_e)save_type);
            return (AvocErrore)err;
        }

        ///<summary>
        ///  Get AI audio scene based status.
        ///</summary>
        /// <param name="onOff">AI Audio Scene Based On/Off status.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetAiAudioSceneBased(out int onOff)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The AI audio scene state is returned as a plain int through the out parameter.
            int err = Interop.Avocd.avoc_get_ai_audio_scene_based(out onOff);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Check AI Audio Scene Based enable. @private
        ///</summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckAiAudioSceneBased()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Support check with no arguments, with the native code cast to AvocErrore.
            int err = Interop.Avocd.avoc_check_ai_audio_scene_based();
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get Current HDR Type.
        /// </summary>
        /// <param name="hdr_type">Hdr Type.</param>
        /// Error code
        public static AvocErrore AvocGetHdrType(out AvocHDRTypee hdr_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // hdr_type is filled by the native call.
            int err = Interop.Avocd.avoc_get_hdr_type(out hdr_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Check Dynamic Contrast support device.
        /// </summary>
        /// <returns>Error code.</returns>
	public static AvocErrore AvocCheckDynamicContrast()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Support check for dynamic contrast, passing only the leading 0.
            int err = Interop.Avocd.avoc_check_dynamic_contrast(0);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set Dynamic Contrast mode
        /// </summary>
        /// <param name="value">Dynamic Contrast type.</param>
        /// <param name="save_type"> Save type.</param>
        /// <returns>Error code</returns>
	public static AvocErrore AvocSetDynamicContrast(AvocDynamicContrastTypee value, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // save_type is passed without a cast, unlike in the picture and game setters, so the
            // native signature must take AvocSaveTypee itself.
            int err = Interop.Avocd.avoc_set_dynamic_contrast(0, value, save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Get Dynamic Contrast mode.
        /// </summary>
        /// <param name="value">Dynamic Contrast type.</param>
        /// <param name="save_type"> Save type.</param>
        /// <returns>Error code</returns>
        public static AvocErrore AvocGetDynamicContrast(out AvocDynamicContrastTypee value, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // value is filled natively, and save_type is passed uncast.
            int err = Interop.Avocd.avoc_get_dynamic_contrast(0, out value, save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Check Color Space mode. @private
        /// </summary>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocCheckColorSpace()
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Support check for color space, with only the leading 0.
            int err = Interop.Avocd.avoc_check_color_space(0);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Set Color Space mode.
        /// </summary>
        /// <param name="value">Color Space type.</param>
        /// <param name="save_type">Save type.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetColorSpace(AvocColorSpaceTypee value, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The color space type and save type both go to native code uncast.
            int err = Interop.Avocd.avoc_set_color_space(0, value, save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        /// Get Color Space mode.
        /// </summary>
        /// <param name="value">Color Space type.</param>
        /// <param name="save_type">Save type.</param>
        public static AvocErrore AvocGetColorSpace(out AvocColorSpaceTypee value, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // value is written by the native call for the given save type.
            int err = Interop.Avocd.avoc_get_color_space(0, out value, save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Set Auto Voulme mode
        ///</summary>
        /// <param name="mode">Auto Volume type.</param>
        /// <param name="save_type">Save type.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocSetAutoVolume(AvocAutoVolumeTypee mode, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // There is no leading 0 here, and both enums are passed without conversion.
            int err = Interop.Avocd.avoc_set_auto_volume(mode, save_type);
            return (AvocErrore)err;
        }

        /// <summary>
        ///  Get Auto Voulme.
        /// </summary>
        /// <param name="mode">Auto Volume type.</param>
        /// <param name="save_type">Save type.</param>
        /// <returns>Error code.</returns>
        public static AvocErrore AvocGetAutoVolume(out AvocAutoVolumeTypee mode, AvocSaveTypee save_type)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native call fills mode, and its status is cast to AvocErrore without validation.
            int err = Interop.Avocd.avoc_get_auto_volume(out mode, save_type);
            return (AvocErrore)err;
        }
    }
}
