/*
 * Home screen component for one recent app, built with a single CompAppsRecentElement that is also
 * its current element. It asks for focus with priority 100 while the store app is in the
 * foreground. Selecting it launches the downloaded app named by InstanceID. The remaining
 * overrides supply fixed strings, plus a title and store id pair, to the accelerator and content
 * reporting calls.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.DownloadableApplications;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    /// <summary>
    ///     A component that represents an Apps recent item.
    /// </summary>
    public class CompAppsRecent : Component
    {
        public static readonly string CLASS_ID = "s/apps.layer.recent";

        /// <summary>
        ///     The constructor of <c>CompAppsRecent</c> class.
        /// </summary>
        /// <param name="parent">The parent component.</param>
        /// <param name="instanceId">The instance id of Recent.</param>
        public CompAppsRecent(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("CompAppsRecent Alloc Start");

            Elements = new Element[]
            {
                new CompAppsRecentElement(this, instanceId, this.ID)
            };
            // AcceleratorInfo depends on CurrentElement being this CompAppsRecentElement;
            // assigning an element of another type would make its casts throw
            // InvalidCastException.
            CurrentElement = Elements[0];

            Logger.Debug("CompAppsRecent Alloc End");
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecent(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            if (CommonApp.IsForeground("com.quavilor.tv.store")) {
                Logger.Debug("WantToFocus !!");

                // The priority is written only when this component claims focus; in every other
                // case the base class decides.
                priority = 100;

                return true;
            }

            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When Valsalin.ShowPopup returns true, selection stops there, so neither a KPI select
            // event is sent nor the app launched.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            // The KPI select event is sent even when InstanceID is empty and nothing is launched.
            KPIManager.SendSelect(this);

            try
            {
                Logger.Debug(string.Format("InstanceID:{0}",
                                           InstanceID
                                          )
                             , "OnSelected");

                if (!string.IsNullOrEmpty(InstanceID))
                {
                    AppLauncher.LaunchDownloadApps(InstanceID);
                }
            }
            catch(Exception exc)
            {
                Logger.Exception(exc);
            }
        }

        public override string AcceleratorInfo()
        {
            // Joins the title and store id with a comma, for example "News,123".
            return (((CompAppsRecentElement)CurrentElement).CompAppsRecentTitle() + "," + ((CompAppsRecentElement)CurrentElement).CompAppsRecentStoreId());
        }

        public override string AcceleratorType()
        {
            return "app";
        }

        public override string AcceleratorSectionInfo()
        {
            return "RECENT";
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
            // True only while the parent is a CompAppsRecentLayer; a copy placed under any other
            // parent returns false.
            return (Parent as CompAppsRecentLayer) != null;
        }
    }
}
