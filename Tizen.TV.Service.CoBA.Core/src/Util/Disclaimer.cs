/*
 * Keeps a singleton view of the user's disclaimer agreement and tells interested components when
 * it changes. The constructor loads the cached agreement data and registers for config changes,
 * and the finalizer unregisters them. Listeners are held by weak reference and notified through
 * the timer path in the other part of the class. Public checks read only the cache, so their
 * answers follow the latest config change without re-reading config. The class also shows a
 * revised-terms message box when a review flag is set, dispatches setup launches, and blocks setup
 * with a toast in restricted regions.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Disclaimer : Singleton<Disclaimer>, ITimer, IConfigIntListener, IConfigStrListener
    {
        /// <summary>
        /// Target type for the agreement JSON. Each field is a string that the checks compare to
        /// "TRUE" without regard to case.
        /// </summary>
        private class DisclaimerAgreeData
        {
            public string tnc = null;
            public string pp = null;
            public string syncplus = null;
            public string rm = null;
            public string rm_pn = null;
            public string voice_new = null;
            public string voice_service = null;
            public string viewing = null;
            public string service_request = null;
            public string pp_sub1 = null;
        }

        /// <summary>
        /// Null until the JSON parses successfully, and refreshed on every agreement change.
        /// </summary>
        private DisclaimerAgreeData DisclaimerDataCache = null;
        /// <summary>
        /// Non-null only while a change notification is pending.
        /// </summary>
        private CSTimer ChangedEventTimer = null;
        private static readonly uint CHANGED_EVENT_DELAY = 1000; // 1sec

        /// <summary>
        /// Weak references let a registered listener be collected without unregistering. Dead
        /// entries are pruned only by UnregisterEventHandler.
        /// </summary>
        private List<WeakReference<IDisclaimerChangedListener>> listDisclaimerChangedNotify = new List<WeakReference<IDisclaimerChangedListener>>();

        private Disclaimer()
        {
            // The cache is loaded before change callbacks are registered, so the checks have data
            // from the start.
            DisclaimerDataCache = GetDisclaimerAgree();
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.DisclaimerAgree, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.DISCLAIMER_REVIEW_NOTI_INT, this);
        }

        ~Disclaimer()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.DisclaimerAgree, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.DISCLAIMER_REVIEW_NOTI_INT, this);
        }

        public void RegisterEventHandler(IDisclaimerChangedListener handler)
        {
            lock (listDisclaimerChangedNotify)
            {
                // Duplicates are not filtered, so a handler registered twice is notified twice.
                listDisclaimerChangedNotify.Add(new WeakReference<IDisclaimerChangedListener>(handler));

                FSLogger.Debug(String.Format("RegisterEventHandler {0} Total : {1}", handler, listDisclaimerChangedNotify.Count));
            }
        }

        public void UnregisterEventHandler(IDisclaimerChangedListener handler)
        {
            lock (listDisclaimerChangedNotify)
            {
                // Removes every entry for the handler, then drops entries whose targets have been
                // collected.
                listDisclaimerChangedNotify.RemoveAll(item => (item.Get<IDisclaimerChangedListener>() == handler));
                listDisclaimerChangedNotify.RemoveAll(item => (item.Get<IDisclaimerChangedListener>() == null));

                FSLogger.Debug(String.Format("UnregisterEventHandler {0} Total : {1}", handler, listDisclaimerChangedNotify.Count));
            }
        }

        public void CheckDisclaimerRevised()
        {
            int revise = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DISCLAIMER_REVIEW_NOTI_INT, out revise);

            // A nonzero flag means revised terms have not yet been shown. It is reset to 0 below,
            // so later calls do nothing until the flag is set again.
            if (revise != 0)
            {
                int reviseCount = 0;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.ACT_AGREEMENT_UPDATE_CNT, out reviseCount);

                string pp_url = "";
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ACT_AGREEMENT_PP_LINK, out pp_url);

                string titleStr = ResourceCommon.Text(ResourceCommon.TextType.COM_SID_UPDATE);

                string contentStr = ResourceCommon.Text(ResourceCommon.TextType.COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE);
                // Example: a count of 1 uses the single-term text. A count of 3 uses the mixed
                // text with "{0}" replaced by "3".
                if (reviseCount == 1)
                {
                    contentStr += "\n\n" + ResourceCommon.Text(ResourceCommon.TextType.TV_SID_EDEN_1_TERM_BEEN_UPDATED);
                }
                else
                {
                    contentStr += "\n\n" + ResourceCommon.Text(ResourceCommon.TextType.TV_SID_EDEN_MIX_TERMS_UPDATED)?.Replace("{0}", reviseCount.ToString());
                }
                // The privacy-policy link read from config is appended on its own line.
                contentStr += "\n" + pp_url;

                FSLogger.Debug("Show DisclaimerRevised MessageBox.");
                FSLogger.Debug("[Title] " + titleStr);
                FSLogger.Debug("[Text] " + contentStr);

                List<MessageBox.Button> buttons = new List<MessageBox.Button>();
                buttons.Add(new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Ok), OnRevisedBtnOk));
                new MessageBox(titleStr, contentStr, buttons, 0, DimType.Dim).Show();

                // The flag is cleared right after the box is shown, before the user presses OK.
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.DISCLAIMER_REVIEW_NOTI_INT, 0);
            }
        }

        /// <summary>
        /// Example: "True" or "TRUE" gives true, while "yes", a missing field or a null cache gives
        /// false.
        /// </summary>
        public bool IsDisclaimerAgreeViewing()
        {
            // Check Viewing Disclaimer Agreement (TV)
            if (DisclaimerDataCache == null || DisclaimerDataCache.viewing == null)
            {
                return false;
            }
            else
            {
                FSLogger.Debug("DisclaimerAgree.viewing: " + DisclaimerDataCache.viewing );
                return DisclaimerDataCache.viewing.ToUpperInvariant().Equals("TRUE");
            }
        }

        public bool IsDisclaimerAgreeDefault()
        {
            // On the SDK emulator the agreement always counts as given.
            if (FSSystemProperty.IsSdkEmulator == true)
            {
                FSLogger.Debug("IsSdkEmulator, IsDisclaimerAgreeDefault return true");
                return true;
            }
            else
            {
                // Check tnc and pp
                if ((DisclaimerDataCache != null && DisclaimerDataCache.tnc != null) && DisclaimerDataCache.pp != null )
                {
                    FSLogger.Debug("DisclaimerAgree.tnc: " + DisclaimerDataCache.tnc + ", pp: " + DisclaimerDataCache.pp );
                    return DisclaimerDataCache.tnc.ToUpperInvariant().Equals("TRUE") && DisclaimerDataCache.pp.ToUpperInvariant().Equals("TRUE");
                }
                else
                {
                    return false;
                }
            }
        }

        public enum LaunchType
        {
            SmartHubSetup,
            TvSetup,
            OtherSetup,
        }

        /// <summary>
        /// The result is true when a setup screen was started or a block toast was shown. For
        /// SmartHubSetup, false means agreement was already given.
        /// </summary>
        public bool Launch(LaunchType type, string actionType = null, string application = null, Dictionary<string, string> payload = null)
        {
            FSLogger.Debug("type: " + type.ToString());
            switch (type)
            {
                case LaunchType.SmartHubSetup:
                    return LaunchSmartHubSetup();

                case LaunchType.TvSetup:
                    return LaunchTvSetup();

                case LaunchType.OtherSetup:
                    // OtherSetup requires a payload. Without one nothing is launched and false is
                    // returned.
                    if (payload != null)
                    {
                        return LaunchOtherSetup(actionType, application, payload);
                    }
                    else
                    {
                        return false;
                    }                

                default:
                    return false;
            }
        }

        /// <summary>
        /// Only a config value of 2 blocks. In that case a toast is shown and true is returned, and
        /// LaunchSmartHubSetup relies on this.
        /// </summary>
        public bool ShowCISBlock()
        {
            int cisBlock = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CisBlock, out cisBlock);
            FSLogger.Debug("cisBlock: " + cisBlock);

            if (cisBlock != 2)
            {
                return false;
            }

            ToastPopup toast = new ToastPopup("This TV is not fully functional in this region");
            toast.Show();
            return true;
        }
    }
}
