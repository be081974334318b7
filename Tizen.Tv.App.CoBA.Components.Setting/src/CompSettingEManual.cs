/*
 * Offers a single-element tile that launches the e-manual app. The constructor starts a background
 * task that looks up the e-manual store id and package id inside lock(this). OnSelected takes the
 * same lock, so it never reads the store id while the lookup is writing it. A selection resolves
 * the app id from the store id and sends a launch request. WantToMaintainLastFocus compares the
 * calling app with the package id found by that lookup.
 */
using System;
using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingEManual : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.emanual";

        private string eManualStoreId;
        private string eManualPackageId;

        public CompSettingEManual(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("CompSettingEManual");

            Elements = new Element[1];
            Elements[0] = new EManualElement(this);
            CurrentElement = Elements[0];

            // The lookup runs off the constructing thread. If it throws, the exception is logged
            // and the ids keep whatever values they had.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    AppDB appdb = new AppDB();
                    // Holding this lock until both ids are set keeps OnSelected from seeing only
                    // the store id.
                    lock (this)
                    {
                        // parse eManualStoreId
                        appdb.GetEmanualId(out eManualStoreId);
                        // find eManualPackageId
                        Singleton<WebAppCommon>.GetInstance().GetPackageName2(eManualStoreId, ref eManualPackageId);
                        FSLogger.Debug("eManualStoreId: " + eManualStoreId + ", eManualPackageId: " + eManualPackageId);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            });
        }

        ~CompSettingEManual()
        {
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.Debug("CompSettingEManual Alloc");

            return new CompSettingEManual(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_TV_SID_E_MANUAL";
        }

        public override void OnSelected(Element element)
        {
             FSLogger.Debug("CompSettingEManual OnSelected");

            base.OnSelected(element);

            lock (this)
            {
                try
                {
                    KPIManager.SendSelect(this);

                    using (new CheckDeadlock("LaunchDownloadApps"))
                    {
                        AppDB appdb = new AppDB();
                        // The app id is resolved from the store id on every selection rather than
                        // being cached.
                        string appid = appdb.GetAppId(eManualStoreId);

                        AppControl appControl = new AppControl();
                        // Tells the launched app which package called it.
                        appControl.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                        appControl.ApplicationId = appid;

                        AppLaunch launch = new AppLaunch();
                        launch.SendLaunchRequest(appControl);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        public override string AcceleratorInfo()
        {
            return "EM";
        }

        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + callerAppId);

            // Keeps the last focus only when the settings tile was re-entered from the e-manual
            // app itself.
            if (callerAppId == eManualPackageId)
                return true;

            return false;
        }
    }
}
