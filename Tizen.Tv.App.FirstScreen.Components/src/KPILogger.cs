/*
 * Records Smart Hub first-screen show and hide activity and turns it into KPI event logs. The
 * constructor registers the singleton with BPI, so OnBPIEvent receives show, hide, timeout and key
 * events. On Show it resets the hide state, timestamps the show and snapshots the quick-setting
 * values. A hide report goes out only once isHiding is true (set by Hide) and hideReason is set
 * (by a key or timeout event, or by SetHideReason). SendHideKPIEvent then builds pipe-joined
 * content and accelerator lists from AppListManager components and hands them to KPIManager. Send
 * tags a KPIData with the current in-reference and posts it through Tizen.TV.Logger on a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class KPILogger : Singleton<KPILogger>, OnBPIListener
    {
        /// <summary>
        /// Service name passed with every event to AddEventLogSync.
        /// </summary>
        public static readonly string SERVICE_NAME = "18_smarthub";

        public static void ReleaseInstance()
        {
            var instance = GetInstance();
            if (null != instance)
            {
                instance = null;
            }
        }

        #region attribute
        /* SET by SetInReference() */
        string inReference = null;

        /* FOR launcher duration calculation */
        DateTime lastShowTime = DateTime.Now;
        /* FOR accelerator duration calculation */
        DateTime lastFocusedTime = DateTime.Now;
        Component lastFocusedLauncherComp = null;

        /* FLAG to determine whether showing FS or hiding FS */
        bool isHiding = false;
        /* SET by SetHideReason() */
        string hideReason = null;
        /* SET by SetHideReason() */
        Component selectedComp = null;
        /* COPY of setting values when SHOW event */
        string settingValuesOnShow = null;
        #endregion

        /// <summary>
        /// The constructor is private, so the instance comes from Singleton; registering here keeps
        /// OnBPIEvent receiving BPI events for as long as the instance is registered.
        /// </summary>
        private KPILogger()
        {
            using (new CheckTime("KPILogger"))
            {
                BPI.GetInstance().RegisterEvent(this);
            }
        }

        #region SET

        /// <summary>
        /// Empty input and unknown strings leave inReference unchanged. "resume" becomes "rtkey"
        /// only when the current value is "n" or "rtkey"; for example "booting" sets "astart", and
        /// a later "resume" keeps "astart". Because inReference starts as null, a "resume" before
        /// any other mapped value is ignored.
        /// </summary>
        public void SetInReference(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            else if (str == "resume")
            {
                if (inReference != "n" && inReference != "rtkey")
                {
                    return;
                }
                inReference = "rtkey";
            }
            else
            {
                switch (str)
                {
                    case "booting":
                        inReference = "astart";
                        break;
                    case "smarthub_key":
                        inReference = "shkey";
                        break;
                    case "source_key":
                        inReference = "srckey";
                        break;
                    default:
                        break;
                }
            }
            Logger.Debug("KPI inReference:" + inReference);
        }

        /// <summary>
        /// Tracks only components whose parent is the app or system layer, and restarts the focus
        /// clock so the accelerator duration counts from the latest focus. comp itself must not be
        /// null, because comp.Parent is read first.
        /// </summary>
        public void SetCurFocusedComp(Component comp)
        {
            if (comp.Parent == null)
            {
                Logger.Error("Parent == null");
            }
            /* only launcher component */
            else if (comp.Parent.ClassID == ComponentAppLayer.CLASS_ID || comp.Parent.ClassID == ComponentSystemLayer.CLASS_ID)
            {
                Logger.Debug(string.Format("Set Current Launcher Component: {0}", comp.ID));
                lastFocusedLauncherComp = comp;
                lastFocusedTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Only stores the values and sends nothing; the report goes out on the next OnBPIEvent
        /// that calls SendHideKPIEvent while isHiding is true.
        /// </summary>
        public void SetHideReason(string reason, Component clickedComp)
        {
            hideReason = reason;
            selectedComp = clickedComp;
        }

        #endregion

        #region Callbacks
        public void OnBPIEvent(BPIEvent e)
        {
            Logger.Debug(string.Format("[Event Received] {0}", e));
            switch (e)
            {
                case BPIEvent.Show:
                    // Clears the reason and selection from the previous show/hide cycle so a stale
                    // reason is not reported for this one.
                    hideReason = null;
                    selectedComp = null;
                    lastShowTime = DateTime.Now;
                    // Re-applying the remembered launcher restarts lastFocusedTime at show time,
                    // so the accelerator duration does not include the time the hub was hidden.
                    if (lastFocusedLauncherComp != null)
                    {
                        SetCurFocusedComp(lastFocusedLauncherComp);
                    }
                    // Snapshot that SendHideKPIEvent sends alongside the values read at hide time.
                    GetQuickSettingValues(out settingValuesOnShow);
                    break;

                case BPIEvent.Hide:
                    // With no reason yet stored, this call returns without sending, and the report
                    // waits for a later key or timeout event.
                    isHiding = true;

                    SendHideKPIEvent();
                    break;

                case BPIEvent.HideTimeOut:
                    // Each of these cases sets the reason and then tries to send; the report only
                    // goes out if a Hide event has already set isHiding.
                    SetHideReason("timeout", null);
                    SendHideKPIEvent();
                    break;

                case BPIEvent.KeyHome:
                    SetHideReason("smarthub", null);
                    SendHideKPIEvent();
                    break;

                case BPIEvent.KeyBack:
                    SetHideReason("return", null);
                    SendHideKPIEvent();
                    break;

                case BPIEvent.KeyExit:
                    SetHideReason("exit", null);
                    SendHideKPIEvent();
                    break;
            }
        }

        #endregion

        #region Send MANAGE Function

        /// <summary>
        /// Without a network connection the data is dropped, not queued. InReference is overwritten
        /// with the logger's current value before the event strings are derived from TcName.
        /// </summary>
        public void Send(KPIData data)
        {
            if (!NetworkUtil.FlagNetworkConnected())
            {
                Logger.Debug("KPILogger Network connect fail");
                return;
            }
            Logger.Debug("KPILogger Send");

            data.InReference = inReference;


            string eventStr;
            string catStr;
            string descStr;
            data.GetEventInformation(data.TcName, out eventStr, out catStr, out descStr);

            try
            {
                // The catch here covers only failures before or while scheduling; errors raised by
                // the logger call itself are handled inside the task in SendEvent.
                SendEvent(eventStr, catStr, descStr);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Runs the synchronous AddEventLogSync on a thread-pool task so the caller is not blocked.
        /// LoggerException is logged at debug level, and any other exception is logged as an
        /// exception.
        /// </summary>
        void SendEvent(string eventName, string category, string desc)
        {
            Logger.Debug(string.Empty);
            Task.Run(() =>
            {
                Logger.Debug("SendEvent Run");
                try
                {
                    Tizen.TV.Logger.Logger.AddEventLogSync(SERVICE_NAME, eventName, category, desc);
                    Logger.Debug(eventName + " / " + category + " / " + desc);
                }
                catch (Tizen.TV.Logger.LoggerException e)
                {
                    Logger.Debug("MESSAGE " + e);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            });

        }
        #endregion

        #region FS is Hiding
        private void SendHideKPIEvent()
        {
            // Both conditions must hold, so a Hide event and a reason can arrive in either order.
            if (hideReason == null || !isHiding)
            {
                return;
            }
            // lastFocusedLauncherComp is not cleared on Show, so this returns only if no launcher
            // component has been focused since the instance was created.
            if (lastFocusedLauncherComp == null)
            {
                /* cannot know which focused because the hub is not consumed the focus */
                return;
            }

            // Both durations are measured in seconds and truncated by the int casts below; for
            // example, 12.8 s is reported as 12.
            double launcherDuration = DateTime.Now.Subtract(lastShowTime).TotalSeconds;
            double acceleratorDuration = DateTime.Now.Subtract(lastFocusedTime).TotalSeconds;

            Logger.Debug(string.Format("F/S is HIDE (reason {0}, duration launcher {1}, duration preview {2}).",
                                            hideReason, launcherDuration, acceleratorDuration));

            string cType, cInfo;
            GetLauncherInfo(out cType, out cInfo);

            string aType, aInfo;
            GetPreviewInfo(lastFocusedLauncherComp, out aType, out aInfo);

            KPIManager.SendSmartHubLauncher((int)launcherDuration, hideReason,
                                            lastFocusedLauncherComp, cType, cInfo);

            // Launcher components whose ID starts with the RF or HDMI live TV prefix get the live
            // TV accelerator report, which includes the clicked component. Every other launcher
            // gets the generic accelerator report.
            if (lastFocusedLauncherComp != null &&
                (lastFocusedLauncherComp.ID.StartsWith("s/livetv@RF") ||
                 lastFocusedLauncherComp.ID.StartsWith("s/livetv@HDMI")))
            {
                KPIManager.SendHubLiveTvAccelerator((int)acceleratorDuration, hideReason,
                                                lastFocusedLauncherComp, aType, aInfo, selectedComp);
            }
            else
            {
                // Current quick-setting values, sent next to the snapshot taken at Show so both
                // states appear in one event.
                string settingValues;
                GetQuickSettingValues(out settingValues);

                KPIManager.SendHubAccelerator((int)acceleratorDuration, hideReason,
                                                lastFocusedLauncherComp, aType, aInfo,
                                                settingValuesOnShow, settingValues);
            }

            // Resetting both fields prevents a later event from sending the same hide twice;
            // selectedComp stays until the next Show clears it.
            isHiding = false;
            hideReason = null;
        }
        #endregion

        #region About Launcher

        /// <summary>
        /// Walks the system layer and then the app layer, and each app's children in turn, building
        /// two parallel lists joined by "|". For two contents the result is "type1|type2" and
        /// "info1|info2". A separator is added only when cTypeList already has text.
        /// </summary>
        void GetLauncherInfo(out string cTypeList, out string cInfoList)
        {
            cTypeList = "";
            cInfoList = "";

            string[] layers = { "s/system.layer", "s/app.layer" };

            AppListManager am = new AppListManager(null);

            foreach (string layer in layers)
            {
                List<Component> all = new List<Component>();
                am.GetComponents(layer, ref all);

                foreach (Component app in all)
                {
                    foreach (Component cont in app.ChildAll() ?? new List<Component>())
                    {
                        if (cTypeList.Length != 0)
                        {
                            cTypeList += "|"; cInfoList += "|";
                        }
                        cTypeList += cont.ContentType();
                        cInfoList += cont.ContentInfo();
                    }
                }
            }
            Logger.Debug(string.Format("ContentTypeList {0}", cTypeList));
            Logger.Debug(string.Format("ContentInfoList {0}", cInfoList));
        }

        /// <summary>
        /// Reads the focused launcher's children and then their children, and adds only the visible
        /// ones. The type and info lists stay empty strings when the launcher has no children.
        /// </summary>
        void GetPreviewInfo(Component parent, out string aTypeList, out string aInfoList)
        {
            aTypeList = "";
            aInfoList = "";

            List<Component> all = parent.ChildAll();
            if (all == null)
            {
                return;
            }

            foreach (Component app in all)
            {
                List<Component> comps = app.ChildAll();
                if (comps == null)
                {
                    continue;
                }

                foreach (Component comp in comps)
                {
                    if (comp.Visible)
                    {
                        if (aTypeList.Length != 0)
                        {
                            aTypeList += "|"; aInfoList += "|";
                        }
                        aTypeList += comp.AcceleratorType();
                        aInfoList += comp.AcceleratorInfo();
                    }
                }
            }

            /* for "smarthub.acceleratorType" key */
            Logger.Debug(string.Format("AcceleratorTypeList {0}", aTypeList));
            /* for "smarthub.acceleratorInfo" key */
            Logger.Debug(string.Format("AcceleratorInfoList {0}", aInfoList));
        }

        #endregion

        #region About Hub's Setting Value

        /// <summary>
        /// Uses only the first component returned for "s/setting", and joins AcceleratorInfo of its
        /// visible grandchildren with "|". The result stays an empty string when the setting layer
        /// returns no components.
        /// </summary>
        void GetQuickSettingValues(out string values)
        {
            values = "";
            AppListManager am = new AppListManager(null);

            List<Component> comps = new List<Component>();
            am.GetComponents("s/setting", ref comps);
            if ((comps?.Count) == 0)
            {
                return;
            }

            foreach (Component part in comps[0].ChildAll() ?? new List<Component>())
            {
                foreach (Component app in part.ChildAll() ?? new List<Component>())
                {
                    if (app.Visible)
                    {
                        if (values.Length != 0)
                        {
                            values += "|";
                        }
                        values += app.AcceleratorInfo();
                    }
                }
            }

            Logger.Debug(string.Format("QuickSettingValues '{0}'", values));
        }
        #endregion
    }
}
