/*
 * Keeps a parsed copy of the DisclaimerAgree JSON config string, answers agreement queries from
 * that copy, and launches setup apps based on those answers. The singleton constructor loads the
 * copy and subscribes to config changes. Each DisclaimerAgree change refreshes the copy at once
 * and, if no timer is pending, starts a one-shot timer. When the timer fires it posts
 * NotifyDisclaimerAgreeChanged through EventManager, which calls every registered listener that is
 * still alive. CheckDisclaimerRevised shows a popup when the revise flag is set, and its OK button
 * opens home settings with a "revised" task.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class Disclaimer : Singleton<Disclaimer>, ITimer, IConfigIntListener, IConfigStrListener
    {
        /// <summary>
        /// Interval passed to the change-event timer; the comment in OnChange treats it as one
        /// second.
        /// </summary>
        private static readonly uint CHANGED_EVENT_DELAY = 1000;

        /// <summary>
        /// Json.NET fills these fields by matching JSON property names, so any key absent from the
        /// config leaves its field null. The query methods compare these string values against
        /// "TRUE".
        /// </summary>
        private class DisclaimerAgreeData
        {
            public string pp = null;
            public string pp_sub1 = null;
            public string rm = null;
            public string rm_pn = null;
            public string service_request = null;
            public string syncplus = null;
            public string tnc = null;
            public string viewing = null;
            public string voice_new = null;
            public string voice_service = null;
        }

        public enum ELaunchType
        {
            SmartHubSetup,
            TvSetup,
            OtherSetup
        }

        /// <summary>
        /// Null when the config could not be read or parsed; every query method then returns false,
        /// except IsDisclaimerAgreeDefault on the SDK emulator.
        /// </summary>
        private DisclaimerAgreeData DisclaimerDataCache = null;
        /// <summary>
        /// Non-null only while a delayed notification is pending; this is what folds a burst of
        /// changes into one event.
        /// </summary>
        private CSTimer ChangedEventTimer = null;
        /// <summary>
        /// Holds weak references so registering does not keep a listener alive. Access is guarded
        /// by locking this list itself.
        /// </summary>
        private List<WeakReference<IDisclaimerChangedListener>> listDisclaimerChangedNotify = new List<WeakReference<IDisclaimerChangedListener>>();

        private Disclaimer()
        {
            // The cache is loaded once at construction and refreshed only when DisclaimerAgree
            // changes, so the query methods never read the config themselves.
            DisclaimerDataCache = GetDisclaimerAgree();

            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.DisclaimerAgree, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.DisclaimerRevise, this);
        }

        ~Disclaimer()
        {
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.DisclaimerAgree, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.DisclaimerRevise, this);
        }

        /// <summary>
        /// No duplicate check is made: registering the same handler twice adds two entries, and
        /// that handler is then notified twice per change.
        /// </summary>
        public void RegisterEventHandler(IDisclaimerChangedListener handler)
        {
            lock (listDisclaimerChangedNotify)
            {
                listDisclaimerChangedNotify.Add(new WeakReference<IDisclaimerChangedListener>(handler));
                Logger.Debug(string.Format("RegisterEventHandler {0} Total : {1}", handler, listDisclaimerChangedNotify.Count));
            }
        }

        public void UnregisterEventHandler(IDisclaimerChangedListener handler)
        {
            lock (listDisclaimerChangedNotify)
            {
                // Drops every entry pointing at this handler, so one unregister also undoes
                // repeated registrations.
                listDisclaimerChangedNotify.RemoveAll(item => item.Get() == handler);
                    // In some situations, the object is deleted but WeakReference.IsAlive returned true
                    // handler != null returns false only if object is really deleted
                listDisclaimerChangedNotify.RemoveAll(item => item.Get() == null);
                Logger.Debug(string.Format("UnregisterEventHandler {0} Total : {1}", handler, listDisclaimerChangedNotify.Count));
            }
        }

        /// <summary>
        /// Live targets are copied under the lock and called after it is released. A listener that
        /// registers or unregisters from its callback therefore never alters the list being
        /// iterated. The obj argument is ignored, and each listener receives null.
        /// </summary>
        private void NotifyDisclaimerAgreeChanged(EventManager.Object obj)
        {
            List<IDisclaimerChangedListener> handlerList = new List<IDisclaimerChangedListener>();

            lock (listDisclaimerChangedNotify)
            {
                foreach (WeakReference<IDisclaimerChangedListener> item in listDisclaimerChangedNotify)
                {
                    IDisclaimerChangedListener handler;
                    // Dead targets are skipped here but stay in the list until the next
                    // UnregisterEventHandler prunes them.
                    item.TryGetTarget(out handler);
                    if (handler != null)
                    {
                        handlerList.Add(handler);
                    }
                }
            }

            using (new CheckTime("Notifying DisclaimerAgree Changed Event"))
            {
                foreach (IDisclaimerChangedListener handler in handlerList)
                {
                    handler.OnDisclaimerChanged(null);
                }
            }
        }

        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug(string.Format("VConf Changed: [{0}] => [{1}]", key, changedValue));

            if (key == ConfigAdapter.EStrKey.DisclaimerAgree)
            {
                // Refreshed before the delay, so queries already see the new value when listeners
                // are told later.
                DisclaimerDataCache = GetDisclaimerAgree();

                // While a timer is pending, later changes only refresh the cache. For example,
                // changes at 0 ms and 400 ms produce a single notification about 1000 ms after the
                // first change.
                if (ChangedEventTimer == null)
                {
                    // Could not get PP changed event quickly.
                    // So wait event for 1 seconds with timer before sending the event.
                    ChangedEventTimer = BPI.GetInstance().GetLibrary().GetTimer(CHANGED_EVENT_DELAY);
                    ChangedEventTimer.SetHandler(this);
                    ChangedEventTimer.Start();
                }
            }
        }

        /// <summary>
        /// Posts the notification through EventManager rather than calling listeners from the timer
        /// callback. It then stops and deletes the timer and clears the field, so the next change
        /// opens a new window. Returns false.
        /// </summary>
        public bool OnTimer()
        {
            EventManager.Object param = new EventManager.Object(null);
            EventManager.Send(NotifyDisclaimerAgreeChanged, param);

            ChangedEventTimer.Stop(true);
            ChangedEventTimer.Delete();
            ChangedEventTimer = null;

            return false;
        }

        /// <summary>
        /// Integer changes are only logged; DisclaimerRevise is read on demand by
        /// CheckDisclaimerRevised.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug(string.Format("VConf Changed: [{0}] => [{1}]", key, changedValue));
        }

        /// <summary>
        /// Any non-zero revise flag shows the popup. The flag is set back to 0 right after Show, so
        /// the popup appears once each time the flag is set.
        /// </summary>
        public void CheckDisclaimerRevised()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.DisclaimerRevise, out int revisedSet);

            if (revisedSet != 0)
            {
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RevisedListNum, out int revisedCount);
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.RevisedList, out string stbChannel);

                string popupTitle = ResourceCommon.Text(ResourceCommon.ETextType.UID_UPDATE);
                string popupStr = ResourceCommon.Text(ResourceCommon.ETextType.COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE);

                // A count of 1 uses the single-term text. Any other value, including 0, uses the
                // mixed text with {0} replaced; for example, 3 gives that text with "3". If the
                // mixed text is null, the ?. yields null and nothing follows the blank line.
                if (revisedCount == 1)
                {
                    popupStr += "\n\n" + ResourceCommon.Text(ResourceCommon.ETextType.TV_SID_EDEN_1_TERM_BEEN_UPDATED);
                }
                else
                {
                    popupStr += "\n\n" + ResourceCommon.Text(ResourceCommon.ETextType.TV_SID_EDEN_MIX_TERMS_UPDATED)?.Replace("{0}", revisedCount.ToString());
                }

                // The RevisedList string is appended on its own line under the counted message.
                popupStr += "\n" + stbChannel;

                Logger.Debug("Show DisclaimerRevised MessageBox.");
                Logger.Debug($"[Title] {popupTitle}");
                Logger.Debug($"[Text] {popupStr}");

                new MessageBox(popupTitle, popupStr,
                new List<MessageBox.Button>
                {
                    new MessageBox.Button(ResourceCommon.Text(ResourceCommon.ETextType.Ok), OnRevisedBtnOk)
                },
                0, MessageBox.DimType.Gray)
                .Show();

                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.DisclaimerRevise, 0);
            }
        }

        /// <summary>
        /// Runs from the popup's OK button and launches the home settings app with task "revised".
        /// </summary>
        public void OnRevisedBtnOk()
        {
            Logger.Info("Launching Home Setting MessageBox.");

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("task", "revised");

            AppLauncher.LaunchApp("org.tizen.homesetting", payload);
        }

        /// <summary>
        /// Any exception from reading or deserializing is logged and turned into a null result,
        /// which the query methods treat as not agreed.
        /// </summary>
        private DisclaimerAgreeData GetDisclaimerAgree()
        {
            try
            {
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.DisclaimerAgree, out string configData);

                return JsonConvert.DeserializeObject<DisclaimerAgreeData>(configData);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return null;
        }

        /// <summary>
        /// Case-insensitive: "true" or "True" gives true; any other value, or a missing field,
        /// gives false.
        /// </summary>
        public bool IsDisclaimerAgreeViewing()
        {
            if (DisclaimerDataCache == null || DisclaimerDataCache.viewing == null)
            {
                return false;
            }

            Logger.Debug(string.Format("DisclaimerAgree.viewing: {0}", DisclaimerDataCache.viewing));
            return DisclaimerDataCache.viewing.ToUpperInvariant().Equals("TRUE");
        }

        /// <summary>
        /// The SDK emulator short-circuits before the cache is consulted. Otherwise both tnc and pp
        /// must equal "TRUE", ignoring case.
        /// </summary>
        public bool IsDisclaimerAgreeDefault()
        {
            if (SystemProperty.IsSdkEmulator)
            {
                Logger.Debug("IsSdkEmulator, IsDisclaimerAgreeDefault return true");
                return true;
            }

            if (DisclaimerDataCache == null || DisclaimerDataCache.tnc == null || DisclaimerDataCache.pp == null)
            {
                return false;
            }

            Logger.Debug(string.Format("DisclaimerAgree.tnc: {0}, pp: {1}", DisclaimerDataCache.tnc, DisclaimerDataCache.pp));
            return DisclaimerDataCache.tnc.ToUpperInvariant().Equals("TRUE") && DisclaimerDataCache.pp.ToUpperInvariant().Equals("TRUE");
        }

        /// <summary>
        /// OtherSetup needs a non-null payload, otherwise false is returned without launching.
        /// actionType is only logged further down.
        /// </summary>
        public bool Launch(ELaunchType type, string actionType = null, string application = null, Dictionary<string, string> payload = null)
        {
            Logger.Debug("type: " + type);
            switch (type)
            {
                case ELaunchType.SmartHubSetup:
                    return LaunchSmartHubSetup();
                case ELaunchType.TvSetup:
                    return LaunchTvSetup();
                case ELaunchType.OtherSetup:
                    if (payload != null)
                    { return LaunchOtherSetup(actionType, application, payload); }
                    else
                    { return false; }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the value 2 blocks. In that case a toast is shown and true is returned, so
        /// LaunchSmartHubSetup stops there.
        /// </summary>
        public bool ShowCISBlock()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.CisBlock, out int cisBlock);
            Logger.Debug("cisBlock: " + cisBlock);

            if (cisBlock != 2)
            {
                return false;
            }

            ToastPopup popup = new ToastPopup("This TV is not fully functional in this region");
            popup.Show();
            return true;
        }

        /// <summary>
        /// Returns true when something was shown or launched, and false when nothing was needed
        /// because the defaults are already agreed. The start page depends on whether the network
        /// is connected.
        /// </summary>
        private bool LaunchSmartHubSetup()
        {
            if (ShowCISBlock())
            { return true; }

            if (IsDisclaimerAgreeDefault())
            { return false; }

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "SMARTHUB_SETUP");
            if (NetworkUtil.FlagNetworkConnected())
            { payload.Add("start_page", "wizard-terms"); }
            else
            { payload.Add("start_page", "SystemSetupNetworkUG-efl"); }
            AppLauncher.LaunchApp("org.tizen.wizard", payload);
            return true;
        }

        /// <summary>
        /// Always launches the wizard in TV setup mode, passing this package's name under the
        /// relocate key.
        /// </summary>
        private bool LaunchTvSetup()
        {
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "TV_SETUP");
            payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.wizard", payload);
            return true;
        }

        /// <summary>
        /// Launches the given application with the given payload, with no checks of its own.
        /// </summary>
        private bool LaunchOtherSetup(string actionType = null, string application = null, Dictionary<string, string> payload = null)
        {
            Logger.Debug(string.Format("actionType:{0} / application:{1}", actionType, application));
            AppLauncher.LaunchApp(application, payload);
            return true;
        }
    }
}
