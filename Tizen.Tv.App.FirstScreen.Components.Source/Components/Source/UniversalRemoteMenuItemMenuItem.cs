/*
 * Menu entry that launches org.tizen.mbr-app with no payload when selected, unless
 * Common.Util.Valsalin.ShowPopup returns true. Its title comes from the resource table via Update,
 * which the constructor calls once.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public sealed class UniversalRemoteMenuItemMenuItem : CommonMenuItem
    {
        public UniversalRemoteMenuItemMenuItem()
        {
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            if (Common.Util.Valsalin.ShowPopup())
            {
                return;
            }

            AppLauncher.LaunchApp("org.tizen.mbr-app", null);
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.EMenuItem.UniversalRemote);
        }
    }
}
