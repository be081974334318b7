/*
 * Keeps a cache of enable flags for a fixed set of setting menu ids and tells registered listeners
 * when a cached flag changes. Live lookups go to the Settings service, but only once it reports
 * ready. WaitSettingServiceReady polls for readiness in the background and raises
 * SettingsServiceReadyDoneEvent when the service is ready. FlagMenuEnable reads a live value and
 * passes it to NotifyKeyChanged. NotifyKeyChanged updates menuItemKey and, only when the value
 * differs, queues OnNotifyKeyChanged through FSEventManager, which calls each still-alive listener
 * for that id. InitilizeKey runs in the constructor and fixes the id set that the cache,
 * notification and registration paths accept.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Settings;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingEnableChecker : Singleton<CompSettingEnableChecker>
    {
        public delegate void SettingsServiceReadyDone();
        public event SettingsServiceReadyDone SettingsServiceReadyDoneEvent;
        /// <summary>
        /// This is only a logging threshold of 30000 ms, which is 30 one-second polls; the wait
        /// loop does not stop when it passes.
        /// </summary>
        private static readonly int SERVICE_READY_TIME_OUT = 30000;//ms

        /// <summary>
        /// These ids are keys in both menuItemKey and keyNotifier, and the cache, notify and
        /// register methods accept an id only if it is added in InitilizeKey.
        /// </summary>
        public static readonly string PICTURE_EXPERT_SETTING = "expert-settings";
        public static readonly string PICTURE_MODE_MENU_ID = "picturemode";
        public static readonly string SOUND_MODE_MENU_ID = "sound-mode";
        public static readonly string EXTERNAL_SOUND_MODE_MENU_ID = "external-sound-mode";
        public static readonly string CAPTION_MENU_ID = "caption";
        public static readonly string SUBTITLE_MENU_ID = "subtitle";
        public static readonly string PIP_MENU_ID = "pip";
        public static readonly string NETWORK_MENU_ID = "network";
        public static readonly string AUDIO_LANGUAGE_DVB_MENU_ID = "audio-language-dvb-entry";
        public static readonly string AUDIO_LANGUAGE_ISDB_MENU_ID = "audio-language-isdb";

        public static readonly string GAME_MODE = "game-mode";
        public static readonly string GAME_MODE_AUTO = "game-mode-auto";
        public static readonly string GAME_MODE_SETTING = "game-mode-setting";


        public static readonly string AUDIO_FORMAT = "audio-format";
        public static readonly string OFF_TIMER = "offtimer1";

        public static readonly string PICTURE_SIZE_MENU_ID = "picturesize";

        public static readonly string EXTENAL_EQUALIZER = "wooferequalizer";
        public static readonly string TV_EQUALIZER = "equalizer";
        public static readonly string AUTO_MOTION = "auto-motion-plus";
        public static readonly string COLOR_SPACE = "color-space";
        public static readonly string COLOR_TONE = "color-tone";
        public static readonly string CONTRAST_ENHANCER = "dynamic-contrast";

        /// <summary>
        /// Holds the last known enable state for each id, starting at true; the constructor fills
        /// it before any method can read it.
        /// </summary>
        private Dictionary<string, bool> menuItemKey = null;
        /// <summary>
        /// Each id maps to null until its first registration; the weak references let a listener be
        /// collected even while it is still registered.
        /// </summary>
        private Dictionary<string, List<WeakReference<IEnableListener>>> keyNotifier =
            new Dictionary<string, List<WeakReference<IEnableListener>>>();

        public CompSettingEnableChecker()
        {
            // Must run before any other member is used, since the dictionary methods read
            // menuItemKey without a null check.
            InitilizeKey();
        }

        public bool IsReady()
        {
            return Settings.FlagServiceReady();
        }

        /// <summary>
        /// Returns at once without waiting; readiness is reported only through
        /// SettingsServiceReadyDoneEvent.
        /// </summary>
        public void WaitSettingServiceReady()
        {
            WaitSettingServiceReadyAsync();
        }

        /// <summary>
        /// This is async void, so no exception can reach the caller, and the catch only logs it.
        /// The first check happens after a one-second delay, so even an already-ready service
        /// raises the event about one second later.
        /// </summary>
        private async void WaitSettingServiceReadyAsync()
        {
            try
            {
                var waitTime = 0;
                bool isServiceReady = false;
                while (!isServiceReady)
                {
                    await Task.Delay(1000);
                    waitTime += 1000;

                    isServiceReady = Settings.FlagServiceReady();
                    FSLogger.Debug(string.Format("Waiting Setting Service Ready: {0}", waitTime));

                    // At waitTime 31000 this logs an error, and it logs again on every later
                    // second until the service becomes ready.
                    if (waitTime > SERVICE_READY_TIME_OUT)
                    {
                        FSLogger.Error("Settings Service Ready WaitTime too long!");
                    }
                }
                // Only handlers subscribed at this moment are called; a subscriber added after
                // this point gets no later call.
                SettingsServiceReadyDoneEvent?.Invoke();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        //This is Synchronous Function
        //return false : this setting doesn't need to be checked.
        public bool FlagMenuVisible(string menuId, out bool menuVisible)
        {
            // When this returns true, menuVisible holds the service value. When it returns false,
            // the service was not ready, reported failure or threw, and menuVisible stays true.
            // This method neither touches the cache nor notifies listeners.
            FSLogger.Debug("menuId : " + menuId);

            menuVisible = true;
            if (!IsReady())
            {
                FSLogger.Debug("Settings Service is not ready");
                return false;
            }
            using (new CheckDeadlock("FlagMenuVisible ID: " + menuId))
            {
                FSLogger.Debug("menuId : " + menuId);
                try
                {
                    if (false == Settings.GetItemVisible(menuId, out menuVisible))
                    {
                        FSLogger.Error("Settings.GetItemPathVisible return false");
                        return false;
                    }
                }
                catch
                {
                    FSLogger.Error("Settings.GetItemVisible got exception return false");
                    return false;
                }
            }

            FSLogger.Debug(string.Format("menuId : {0} /visible : {1}", menuId, menuVisible));
            return true;
        }

        //This is Synchronous Function
        //return false : this setting doesn't need to be checked.
        public bool FlagMenuEnable(string menuId, out bool menuEnable)
        {
            // Uses the same true and false convention as FlagMenuVisible, with menuEnable
            // defaulting to true. On success it also pushes the value into the cache, so even a
            // plain query can trigger listener calls.
            FSLogger.Debug("menuId : " + menuId);


            menuEnable = true;
            if (!IsReady())
            {
                FSLogger.Debug("Settings Service is not ready");
                return false;
            }

            using (new CheckDeadlock("FlagMenuEnable ID: " + menuId))
            {
                try
                {
                    if (false == Settings.GetItemPathEnable(menuId, out menuEnable))
                    {
                        FSLogger.Error("Settings.GetItemPathEnable return false");
                        return false;
                    }
                }
                catch
                {
                    FSLogger.Error("Settings.GetItemPathEnable got exception return false");
                    return false;
                }
            }

            FSLogger.Debug(string.Format("menuId : {0} /enable : {1}", menuId, menuEnable));

            // Example: the cache holds true for "pip" and the service returns false. The cache
            // becomes false and a notification is queued. A later call that also returns false is
            // skipped as unchanged.
            NotifyKeyChanged(menuId, menuEnable);

            return true;
        }

        /// <summary>
        /// Reads only the cache and never calls the service. An id outside InitilizeKey is logged
        /// as an exception and yields true, which matches the initial default.
        /// </summary>
        public void FlagMenuEnableCache(string menuId, out bool menuEnable)
        {
            try
            {
                if (!menuItemKey.ContainsKey(menuId))
                {
                    throw new Exception("Wrong ID: " + menuId);
                }

                menuEnable = menuItemKey[menuId];
                FSLogger.Debug(string.Format("menuId : {0}, menuEnable : {1}", menuId, menuEnable));
            }
            catch (Exception e)
            {
                menuEnable = true;
                FSLogger.Exception(e);
                return;
            }
        }

        /// <summary>
        /// The lookup runs on an FSParallelThread task that is not awaited. FlagMenuEnable has
        /// already updated the cache, so the NotifyKeyChanged call below finds the value equal and
        /// returns early.
        /// </summary>
        public void UpdateMenuEnable(string menuId)
        {
            FSParallelThread.Task((o) =>
            {
                bool isEnable;
                if (FlagMenuEnable(menuId, out isEnable))
                {
                    NotifyKeyChanged(menuId, isEnable);
                }
                return null;
            });
        }

        private void NotifyKeyChanged(string menuId, bool menuEnable)
        {
            try
            {
                // An unknown id throws here and is only logged, so no cache entry is created for
                // it.
                if (!menuItemKey.ContainsKey(menuId))
                {
                    throw new Exception("Wrong ID: " + menuId);
                }

                // Comparing with the cached value stops repeated events for a state that has not
                // changed.
                if (menuItemKey[menuId] == menuEnable)
                {
                    FSLogger.Debug("Same Status Skip!!");
                    return;
                }

                menuItemKey[menuId] = menuEnable;

                // The event carries only the id. The handler reads menuItemKey when it is
                // dispatched, so after two quick changes listeners see the latest value.
                FSEventManager.Send(OnNotifyKeyChanged, new FSEventManager.Object(this, new object[] { menuId }), FSEventManager.Priority.High);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return;
            }
        }

        /// <summary>
        /// Accepts only ids known to InitilizeKey and returns false for any other. The list is
        /// created on the first registration. Registering the same handler twice adds two entries,
        /// so it is then called twice.
        /// </summary>
        public bool RegisterEnableChanged(string key, IEnableListener handler)
        {
            FSLogger.Debug("RegisterConfigBoolChanged key: " + key);


            if (!keyNotifier.ContainsKey(key))
            {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            if (keyNotifier[key] == null)
            {
                keyNotifier[key] = new List<WeakReference<IEnableListener>>();
            }

            keyNotifier[key].Add(new WeakReference<IEnableListener>(handler));

            return true;
        }

        /// <summary>
        /// Returns false for an unknown id or one that has no list yet. Otherwise it returns true,
        /// even when the handler was never registered. The second RemoveAll also prunes entries
        /// whose listener has been collected.
        /// </summary>
        public bool UnregisterEnableChanged(string key, IEnableListener handler)
        {
            FSLogger.Debug("UnregisterConfigBoolChanged key: " + key);


            if (!keyNotifier.ContainsKey(key))
            {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            if (keyNotifier[key] == null)
            {
                FSLogger.Debug("boolKeyNotifier already null!!");
                return false;
            }

            keyNotifier[key].RemoveAll(item => item.Get<IEnableListener>() == handler);
            keyNotifier[key].RemoveAll(item => item.Get<IEnableListener>() == null);


            return true;
        }

        private void OnNotifyKeyChanged(FSEventManager.Object context)
        {
            try
            {
                // param[0] is the menu id that NotifyKeyChanged put into the event object.
                string key = (string)context.param[0];

                FSLogger.Debug(string.Format("OnNotifyKeyChanged key: {0} / value: {1}", key, menuItemKey[key]));

                if (keyNotifier[key] == null)
                {
                    FSLogger.Debug("Notifier List is null");
                    return;
                }

                // Live targets are copied out first, and the listeners are called from this
                // snapshot. Dead references are skipped here but stay in the list until
                // UnregisterEnableChanged prunes them.
                List<IEnableListener> callbacks = new List<IEnableListener>();
                foreach (WeakReference<IEnableListener> ptr in keyNotifier[key])
                {
                    IEnableListener notifier = null;
                    ptr.TryGetTarget(out notifier);
                    if (notifier != null)
                    {
                        callbacks.Add(notifier);
                    }
                }

                foreach (IEnableListener notifier in callbacks)
                {
                    // The timing label names the listener's type and module, so a slow OnChange
                    // can be traced to its class.
                    using (new CheckTime(string.Format("NotifyKeyChanged : {0}/ {1}", notifier.GetType().Name, notifier.GetType().Module)))
                    {
                        // An exception from one listener ends this loop in the outer catch, so the
                        // listeners after it are not called for this change.
                        notifier.OnChange(key, menuItemKey[key]);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so two constants with the same string would
        /// make the constructor fail.
        /// </summary>
        private void InitilizeKey()
        {
            menuItemKey = new Dictionary<string, bool>();
            menuItemKey.Add(PICTURE_EXPERT_SETTING, true);
            menuItemKey.Add(PICTURE_MODE_MENU_ID, true);
            menuItemKey.Add(SOUND_MODE_MENU_ID, true);
            menuItemKey.Add(EXTERNAL_SOUND_MODE_MENU_ID, true);
            menuItemKey.Add(CAPTION_MENU_ID, true);
            menuItemKey.Add(SUBTITLE_MENU_ID, true);
            menuItemKey.Add(PIP_MENU_ID, true);
            menuItemKey.Add(NETWORK_MENU_ID, true);
            menuItemKey.Add(AUDIO_LANGUAGE_DVB_MENU_ID, true);
            menuItemKey.Add(AUDIO_LANGUAGE_ISDB_MENU_ID, true);

            menuItemKey.Add(GAME_MODE, true);
            menuItemKey.Add(GAME_MODE_AUTO, true);
            menuItemKey.Add(GAME_MODE_SETTING, true);

            menuItemKey.Add(AUDIO_FORMAT, true);
            menuItemKey.Add(OFF_TIMER, true);
            menuItemKey.Add(PICTURE_SIZE_MENU_ID, true);

            menuItemKey.Add(EXTENAL_EQUALIZER, true);
            menuItemKey.Add(TV_EQUALIZER, true);
            menuItemKey.Add(AUTO_MOTION, true);
            menuItemKey.Add(COLOR_SPACE, true);
            menuItemKey.Add(COLOR_TONE, true);
            menuItemKey.Add(CONTRAST_ENHANCER, true);

            // keyNotifier gets the same keys with null lists, so the ids that can be registered
            // always match the cached ids.
            foreach (KeyValuePair<string, bool> item in menuItemKey)
            {
                keyNotifier.Add(item.Key, null);
            }
        }

    }
}
