/*
 * Collects Smart Hub usage KPIs and writes them to the TV event log. As a singleton it registers
 * with BPIFactory when constructed, receives show, hide, timeout and key events, and reposts them
 * at low priority through FSEventManager before handling them. It keeps the entry reference, the
 * show time, the last focused launcher component and the quick settings seen at show. Once both a
 * hide and a reason are known, it builds launcher and accelerator summaries from the component
 * tree and passes them to KPIManager. Send formats a KPIData record and, only while the network is
 * connected, writes it through Logger.AddEventLogSync on a parallel task.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Logger;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class KPILogger : Singleton<KPILogger>, OnBPIListener
    {
        /// <summary>
        /// Service name used for every event log entry, prefixed with the platform year from
        /// FSSystemProperty.
        /// </summary>
        internal static readonly string SERVICE_NAME = FSSystemProperty.TizenYear + "_smarthub";
        /// <summary>
        /// Raw value from the previous SetInReference call, used only to detect two consecutive
        /// resume entries.
        /// </summary>
        private string beforeInref = "";
        /// <summary>
        /// Mapped entry reference copied into every KPIData by Send; it stays null until a mapped
        /// value arrives.
        /// </summary>
        private string inReference = null;

        private DateTime lastShowTime = DateTime.Now;          // bpi.show (Launcher duration)
        private DateTime lastFocusedTime = DateTime.Now;       // set focus (preview duration)

        private Component lastFocusedLauncherComp = null;

        /// <summary>
        /// isHiding and hideReason together gate SendHideKPIEvent. A Hide event and a reason can
        /// arrive in either order, and the report goes out only when the second of the two arrives.
        /// </summary>
        private bool isHiding = false;
        private string hideReason = null;
        private Component selectedComp = null;      // Accelerator을 선택하여 종료되는 경우 Accelerator Component 선언

        /// <summary>
        /// Quick setting values captured at Show; the non-live-TV hide report passes them alongside
        /// the values read at hide time.
        /// </summary>
        private string settingValuesOnShow = null;

        /// <summary>
        /// Maps launch sources to short codes, and any unrecognized value keeps the previous
        /// inReference. Example: "resume" followed by "resume" gives rtkey, while a single "resume"
        /// changes nothing. Null or empty input is ignored entirely, including the beforeInref
        /// update.
        /// </summary>
        public void SetInReference(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                FSLogger.Debug("before:" + beforeInref + " / now:" + str);

                switch (str)
                {
                    case "booting":
                    case "cold_booting":
                        inReference = "astart";
                        break;

                    case "smarthub_key":
                        inReference = "shkey";
                        break;

                    case "source_key":
                        inReference = "srckey";
                        break;
                }

                if (beforeInref == "resume" && str == "resume")
                {
                    inReference = "rtkey";
                }
                beforeInref = str;

                FSLogger.Debug("KPI inReference:" + inReference);
            }
        }

        /// <summary>
        /// Registers this instance with BPIFactory once, at construction, inside a CheckTime scope.
        /// </summary>
        private KPILogger()
        {
            using (new CheckTime())
            {
                BPIFactory.GetInstance().RegisterEvent(this);
            }
        }

        internal static void ReleaseInstance()
        {
            KPILogger inst = KPILogger.GetInstance();
            if (inst != null)
            {
                inst = null;
            }
        }

        /// <summary>
        /// Tracks only components whose parent is the app or system layer and ignores the rest.
        /// Tracking restarts the preview timer used for the accelerator duration; comp must not be
        /// null.
        /// </summary>
        internal void SetCurFocusedComp(Component comp)
        {
            if (comp.Parent == null)
            {
                FSLogger.Error("Parent == null");
                return;
            }
            if (comp.Parent.ClassID == ComponentAppLayerBase.CLASS_ID || comp.Parent.ClassID == ComponentSystemLayerBase.CLASS_ID)
            {
                FSLogger.Debug("Set Current Launcher Component: " + comp.ID);
                lastFocusedLauncherComp = comp;
                lastFocusedTime = DateTime.Now;
            }
        }

        /// <summary>
        /// selectedComp is passed on only to the live TV accelerator report when the hide is sent.
        /// </summary>
        internal void SetHideReason(string reason, Component clickedComp)
        {
            hideReason = reason;
            selectedComp = clickedComp;
        }

        #region OnBPIListener
        /// <summary>
        /// Hands the event to FSEventManager at low priority so it is not handled inside the
        /// caller's call.
        /// </summary>
        void OnBPIListener.OnBPIEvent(BPIEvent e)
        {
            // Run as additional thread to make Smart hub flow performance
            FSEventManager.Send<FSEventManager.Object>(o => { OnBPIEventOnMainThread(e); },
                priority: FSEventManager.Priority.Low);
        }
        #endregion

        private void OnBPIEventOnMainThread(BPIEvent e)
        {
            FSLogger.Debug(string.Format("[Event Received] {0}", e));

            switch (e)
            {
                // Starts a new session: clears any leftover reason and selection and restarts the
                // launcher timer. Refocusing the last launcher component restarts the preview
                // timer as well.
                case BPIEvent.Show:
                    hideReason = null;
                    selectedComp = null;

                    lastShowTime = DateTime.Now;
                    if (lastFocusedLauncherComp != null)
                        // Trash 이슈로 시작 Component를 lastFocusedLauncherComp로 설정
                        SetCurFocusedComp(lastFocusedLauncherComp);

                    GetQuickSettingValues(out settingValuesOnShow);

                    break;

                // Hide alone sends nothing unless a reason was already set by a key, a timeout or
                // SetHideReason.
                case BPIEvent.Hide:
                    isHiding = true;
                    SendHideKPIEvent();
                    break;

                case BPIEvent.HideTimeOut:
                    // Do Not put it to Hiding. So it is possible F/S is still there after timeout
                    SetHideReason("timeout", null);
                    SendHideKPIEvent();
                    break;

                // The Home, Back and Exit keys each set a reason; the report is sent only if a
                // Hide has already arrived.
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

                default:
                    break;
            }
        }

        /// <summary>
        /// Drops the event while offline. Otherwise it stamps the current inReference, builds the
        /// name, category and description, and queues the write.
        /// </summary>
        internal void Send(KPIData data)
        {
            if (!FSNetworkUtil.FlagNetworkConnected())
            {
                FSLogger.Debug("KPILogger Network connect fail");
                return;
            }
            FSLogger.Debug("KPILogger Send");

            data.InReference = inReference;

            string eventName, category, desc;
            data.GetEventInformation(data.TcName, out eventName, out category, out desc);
            try
            {
                SendEvent(eventName, category, desc);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private void SendEvent(string eventName, string category, string desc)
        {
            // Runs the synchronous log write on a worker task. Exceptions are logged and
            // swallowed, so a failed write never reaches the caller.
            FSParallelThread.Task((o) =>
            {
                FSLogger.Debug("SendEvent Run");
                try
                {
                    FSLogger.Debug("SERVICE_NAME:" + SERVICE_NAME + " / eventName:" + eventName + " / category:" + category + " / desc:" + desc);
                    Logger.Logger.AddEventLogSync(SERVICE_NAME, eventName, category, desc);
                }
                catch (LoggerException e)
                {
                    FSLogger.Debug("MESSAGE " + e);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            });
        }


        /// <summary>
        /// After sending, isHiding and hideReason are cleared, so later key or timeout events do
        /// not resend until a new Hide.
        /// </summary>
        private void SendHideKPIEvent()
        {
            if (hideReason == null || isHiding == false)
            {
                // Ignore
                return;
            }
            if (lastFocusedLauncherComp == null)
            {
                return;
            }

            // Durations become whole seconds after the int cast, e.g. 12.8 s is reported as 12.
            double duration = DateTime.Now.Subtract(lastShowTime).TotalSeconds;
            double previewDuration = DateTime.Now.Subtract(lastFocusedTime).TotalSeconds;
            FSLogger.Debug(string.Format("F/S is HIDE (reason {0}, duration launcher {1}, duration preview {2}).", hideReason, duration, previewDuration));

            string launcherCTypeList, launcherCInfoList;
            GetLauncherInfo(out launcherCTypeList, out launcherCInfoList);

            string previewATypeList, previewAInfoList;
            GetPreviewInfo(lastFocusedLauncherComp, out previewATypeList, out previewAInfoList);

            KPIManager.SendSmartHubLauncher((int)duration, hideReason, lastFocusedLauncherComp, launcherCTypeList, launcherCInfoList);
            // Live TV is detected by component ID prefix (RF or HDMI). Only that branch passes
            // selectedComp, and only the other branch reads the current quick settings.
            if (lastFocusedLauncherComp != null &&
                (lastFocusedLauncherComp.ID.StartsWith("s/livetv@RF") || lastFocusedLauncherComp.ID.StartsWith("s/livetv@HDMI")))
            {
                KPIManager.SendHubLiveTvAccelerator((int)previewDuration, hideReason, lastFocusedLauncherComp, previewATypeList, previewAInfoList, selectedComp);
            }
            else
            {
                string curSettingValues;
                GetQuickSettingValues(out curSettingValues);
                KPIManager.SendHubAccelerator((int)previewDuration, hideReason, lastFocusedLauncherComp, previewATypeList, previewAInfoList, settingValuesOnShow, curSettingValues);
            }
            isHiding = false;
            hideReason = null;
        }

        /// <summary>
        /// Joins ContentType and ContentInfo of every child of the system layer and app layer
        /// components, system first, with '|'. Example: two children typed a and b give "a|b".
        /// </summary>
        private void GetLauncherInfo(out string cTypeList, out string cInfoList)
        {
            cTypeList = "";
            cInfoList = "";
            string[] appId = new string[] { "s/system.layer", "s/app.layer" };
            AppListManager appListManager = new AppListManager(null);
            foreach (string id in appId)
            {
                List<Component> components = new List<Component>();
                appListManager.GetComponents(id, ref components);
                foreach (Component comp in components)
                {
                    foreach (Component child in comp.ChildAll() ?? new List<Component>())
                    {
                        if (cTypeList.Length != 0)
                        {
                            cTypeList += "|";
                            cInfoList += "|";
                        }
                        cTypeList += child.ContentType();
                        cInfoList += child.ContentInfo();
                    }
                }
            }
            FSLogger.Debug("ContentTypeList " + cTypeList);
            FSLogger.Debug("ContentInfoList " + cInfoList);
        }

        /// <summary>
        /// Same joining as GetLauncherInfo, but two levels below parent (sections, then previews),
        /// and hidden previews are skipped.
        /// </summary>
        private void GetPreviewInfo(Component parent, out string aTypeList, out string aInfoList)
        {
            aTypeList = "";
            aInfoList = "";

            List<Component> sections = parent.ChildAll();
            if (sections == null)
            {
                return;
            }
            foreach (Component section in sections)
            {
                List<Component> previews = section.ChildAll();
                if (previews == null)
                {
                    continue;
                }
                foreach (Component preview in previews)
                {
                    if (!preview.Visible)
                    {
                        continue;
                    }
                    if (aTypeList.Length != 0)
                    {
                        aTypeList += "|";
                        aInfoList += "|";
                    }
                    aTypeList += preview.AcceleratorType();
                    aInfoList += preview.AcceleratorInfo();
                }
            }
            FSLogger.Debug("AcceleratorTypeList " + aTypeList);
            FSLogger.Debug("AcceleratorInfoList " + aInfoList);
        }

        /// <summary>
        /// Reads the visible items of the first setting component only; an empty component list
        /// yields "".
        /// </summary>
        private void GetQuickSettingValues(out string values)
        {
            values = "";

            AppListManager appListManager = new AppListManager(null);
            List<Component> components = new List<Component>();
            appListManager.GetComponents("s/setting", ref components);
            if (components?.Count == 0)
            {
                return;
            }
            foreach (Component section in components[0].ChildAll() ?? new List<Component>())
            {
                foreach (Component item in section.ChildAll() ?? new List<Component>())
                {
                    if (!item.Visible)
                    {
                        continue;
                    }
                    if (values.Length != 0)
                    {
                        values += "|";
                    }
                    values += item.AcceleratorInfo();
                }
            }
            FSLogger.Debug("QuickSettingValues '" + values + "'");
        }

    }

}
