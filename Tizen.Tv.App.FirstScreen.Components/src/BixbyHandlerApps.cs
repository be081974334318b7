/*
 * Offers installed web apps as Bixby chooser candidates. The singleton handler registers itself
 * with the BixbyManager singleton when constructed and unregisters in its finalizer.
 * AddBixbyChooser reads the component type, name and action from the Bixby state, walks the
 * installed-app list, and adds at most one ContentChooserEntity for the first app whose title
 * matches.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using TDownloadableApp = Tizen.TV.DownloadableApplications.DownloadableApp;
using TUtil = Tizen.Tv.App.FirstScreen.Common.Util.Singleton<Tizen.Tv.App.FirstScreen.Common.Util.FSWebAppCommon>;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class BixbyHandlerApps : Common.Util.Singleton<BixbyHandlerApps>, IBixbyHandler
    {
        private BixbyHandlerApps()
        {
            Common.Util.Singleton<BixbyManager>.GetInstance().RegisterHandler(this);
        }

        ~BixbyHandlerApps()
        {
            Common.Util.Singleton<BixbyManager>.GetInstance().UnregisterHandler(this);
        }

        public void PreparePreviewData(TDownloadableApp app)
        {
            PreviewManager pm = new PreviewManager();
            // Each preview field is keyed by the app's StoreId, so a later preparation for the
            // same app writes to the same keys.
            pm.Set(app.StoreId, "focused_icon", Common.Util.WebApp.GetWasIcon(app, Common.Util.WebApp.EWasIconType.WasLauncherFocusedSize), true );
            pm.Set(app.StoreId, "unfocused_icon", Common.Util.WebApp.GetWasIcon(app, Common.Util.WebApp.EWasIconType.WasLauncherNormalSize), true);
            pm.Set(app.StoreId, "stored_id", app.StoreId, true );
            pm.Set(app.StoreId, "title", app.Title, true);
        }

        public void AddBixbyChooser(Tizen.Uix.Bixby.State state, List<BixbyChooserEntity> actionList)
        {
            BixbyManager.GetCompNameFromParam(state.Parameters, out EBixbyCompType type, out string name);
            BixbyManager.GetBixbyCompAction(state.PathRuleId, out EBixbyAction action);
            name = BixbyParameter.RefineParameter( name );

            // Find exact installed app
            List<TDownloadableApp> applist = TUtil.GetInstance().InstalledAppList();
            // A null app list adds no chooser, and the caller's list is left unchanged.
            if (applist == null)
                return;
            foreach (TDownloadableApp app in applist)
            {
                Logger.Info(string.Format("Installed App. [{0}, {1}]", app.Title, app.StoreId));
                // The match ignores case and spaces, and the return below stops at the first
                // match. Later apps whose titles normalize to the same string are never offered.
                if (BixbyParameter.MatchStrNoCaseSpace(name, app.Title))
                {
                    // The chooser id joins the web app class id with the StoreId, so it refers to
                    // the app's web app component.
                    string tID = Component.ComponentID(Web.CompWebApp.CLASS_ID, app.StoreId);
                    PreparePreviewData(app);
                    actionList.Add(new ContentChooserEntity(action, type, name, tID));
                    Logger.Info(string.Format("Exact Match: WebApp {0}, {1}", name, tID));
                    return;
                }
            }
        }
    }
}
