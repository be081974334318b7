/*
 * Reacts to changes in the stored disclaimer agreement and starts setup applications for the
 * Disclaimer singleton. A change to the DisclaimerAgree string re-parses its JSON into the cache
 * at once. It also starts a one-shot timer if none is pending, and that timer later posts a
 * high-priority event to notify listeners. Changes that arrive while a timer is pending therefore
 * produce a single notification, while the cache always reflects the latest value. The launch
 * helpers build string payloads for AppLauncher and report whether a setup screen was started.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Disclaimer
    {
        private void NotifyDisclaimerAgreeChanged(FSEventManager.Object obj)
        {
            // Live listeners are copied under the lock and called outside it, so a callback that
            // registers or unregisters does not alter the list being enumerated. Collected targets
            // are skipped here but not removed.
            List<IDisclaimerChangedListener> copydata = new List<IDisclaimerChangedListener>();
            lock (listDisclaimerChangedNotify)
            {
                foreach (var item in listDisclaimerChangedNotify)
                {
                    IDisclaimerChangedListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                    {
                        copydata.Add(listener);
                    }
                }
            }

            using (new CheckTime("Notifying DisclaimerAgree Changed Event"))
            {
                foreach (var item in copydata)
                {
                    item.OnDisclaimerChanged(null);
                }
            }
        }

        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug(String.Format("VConf Changed: [{0}] => [{1}]", key, changedValue));
            // Only the agreement key is handled. The cache is refreshed even when a notification
            // is already pending.
            if (key == FSConfigAdapter.StrKey.DisclaimerAgree)
            {
                DisclaimerDataCache = GetDisclaimerAgree();

                // A timer that is already running is left alone, so a burst of changes within the
                // delay yields one notification.
                if (ChangedEventTimer == null)
                {
                    ChangedEventTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(CHANGED_EVENT_DELAY);
                    ChangedEventTimer.SetHandler(this);
                    ChangedEventTimer.Start();
                }
            }
        }

        bool ITimer.OnTimer()
        {
            // The notification runs through the event manager rather than directly in the timer
            // callback.
            FSEventManager.Send(NotifyDisclaimerAgreeChanged, new FSEventManager.Object(), FSEventManager.Priority.High);
            ChangedEventTimer.Stop(true);
            ChangedEventTimer.Delete();
            // Clearing the field lets the next agreement change start a new timer.
            ChangedEventTimer = null;
            return false;
        }

        void IConfigIntListener.OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            // Only logs. The review flag that triggers this is read on demand by
            // CheckDisclaimerRevised.
            FSLogger.Debug(String.Format("VConf Changed: [{0}] => [{1}]", key, changedValue));
        }

        /// <summary>
        /// Called by the OK button of the revised-terms message box.
        /// </summary>
        private void OnRevisedBtnOk()
        {
            FSLogger.Info("Launching Home Setting MessageBox.");

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("task", "revised");
            AppLauncher.LaunchApp("org.tizen.homesetting", payload, false);
        }

        private DisclaimerAgreeData GetDisclaimerAgree()
        {
            try
            {
                string disclaimerAgree;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DisclaimerAgree, out disclaimerAgree);
                return JsonConvert.DeserializeObject<DisclaimerAgreeData>(disclaimerAgree);
            }
            catch (Exception e)
            {
                // Any failure while reading or parsing is logged and yields null, which the
                // agreement checks treat as not agreed.
                FSLogger.Exception(e);
                return null;
            }
        }

        private bool LaunchSmartHubSetup()
        {
            // When the region is blocked, the toast counts as handled and the wizard is not
            // launched.
            if (this.ShowCISBlock())
            {
                return true;
            }

            if (this.IsDisclaimerAgreeDefault())
            {
                return false; //Already Agreed
            }

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "SMARTHUB_SETUP");
            
            // With no network connection the wizard opens at network setup instead of the terms
            // page.
            if (FSNetworkUtil.FlagNetworkConnected())
            {
                payload.Add("start_page", "wizard-terms");
            }
            else
            {
                payload.Add("start_page", "SystemSetupNetworkUG-efl");
            }
            
            AppLauncher.LaunchApp("org.tizen.wizard", payload, false);
            
            return true;
        }

        private bool LaunchTvSetup()
        {
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "TV_SETUP");
            // Passes this service's package name under the relocate key.
            payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.wizard", payload, false);
            
            return true;
        }

        private bool LaunchOtherSetup(string actionType = null, string application = null, Dictionary<string, string> payload = null)
        {
            // actionType is only logged. The application and payload are passed to the launcher
            // unchanged.
            FSLogger.Debug("actionType:" + actionType + " / application:" + application);
            AppLauncher.LaunchApp(application, payload, false);
            return true;
        }
    }
}
