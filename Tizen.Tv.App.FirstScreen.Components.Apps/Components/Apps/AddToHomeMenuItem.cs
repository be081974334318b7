/*
 * Context-menu entry that, when chosen, runs the base selection handling and then asks AppsCommon
 * to add the app whose id was given to the constructor to home, with its title read from
 * ResourceApps on each Update.
 */
using static Tizen.Tv.App.FirstScreen.Presentation.MenuItem;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class AddToHomeMenuItem : CommonMenuItem
    {
        string childId;
        public AddToHomeMenuItem(string id)
        {
            VoiceType = VoiceMenuType.AddToHome;
            childId = id;
        }

        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.ETextType.AddToHome);
        }

        public override void OnSelected()
        {
            base.OnSelected();

            AppsCommon appsCommon = AppsCommon.GetInstance();
            appsCommon.AppsAddToHome(childId);
        }
    }
}
