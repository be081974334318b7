/*
 * A recommended-app tile that wraps exactly one CompAppsRecommendElement, built in the constructor
 * and kept as CurrentElement. On selection it first checks Valsalin.ShowPopup, then sends a KPI
 * select event and launches the download page for InstanceID. OnExit unregisters the element from
 * two listener registries keyed by InstanceID, so that element must still be CurrentElement when
 * the tile exits. The accelerator and content methods return fixed strings, plus the element's
 * title and store id.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompAppsRecommend : Component
    {
        public static readonly string CLASS_ID = "s/apps.layer.recommend";

        public CompAppsRecommend(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("CompAppsRecommend Start");
            // The element receives both the instance id and the base ID, and every cast of
            // CurrentElement in this class depends on this single element being the only one.
            Elements = new Element[] { new CompAppsRecommendElement(this, instanceId, base.ID) };
            CurrentElement = Elements[0];
        }

        ~CompAppsRecommend() // destructor
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            // The tile's element stops listening as the tile leaves the row.
            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(InstanceID, (CompAppsRecommendElement)CurrentElement);
            Singleton<AppsRecommendManager>.GetInstance().UnRegisterAppUpdateListener(InstanceID, (CompAppsRecommendElement)CurrentElement);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecommend(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            // While the store app is in the foreground, the tile claims focus at priority 100
            // instead of deferring to the base decision.
            if (CommonApp.IsForeground("com.quavilor.tv.store"))
            {
                Logger.Debug("WantToFocus !!");
                priority = 100;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            Logger.Debug("CompAppsRecommend OnSelected");
            base.OnSelected(element);

            // When ShowPopup returns true, selection ends here, so no KPI event is sent and
            // nothing is launched.
            if (Valsalin.ShowPopup())
                return;

            KPIManager.SendSelect(this);

            try
            {
                Logger.Debug($"InstanceID:{InstanceID}");

                // A null or empty InstanceID skips the launch, and any exception from launching is
                // logged rather than rethrown.
                if (!string.IsNullOrEmpty(InstanceID))
                {
                    AppLauncher.LaunchDownloadApps(InstanceID);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public override string AcceleratorInfo()
        {
            // Joins the title and store id with a comma, so the title "News" and store id "123"
            // give "News,123".
            return ((CompAppsRecommendElement)CurrentElement).CompAppsRecommendTitle() + ","
                    + ((CompAppsRecommendElement)CurrentElement).CompAppsRecommendStoreId();
        }

        public override string AcceleratorType()
        {
            return "apps";
        }

        public override string AcceleratorSectionInfo()
        {
            return "Recommended Apps";
        }

        public override string ContentType()
        {
            return "apps";
        }

        public override string ContentInfo()
        {
            return "com.quavilor.tv.store";
        }

        public bool IsOriginalComponent()
        {
            // True only when the direct parent is a CompAppsRecommendLayer.
            if(Parent is CompAppsRecommendLayer)
                return true;

            return false;
        }
    }
}
