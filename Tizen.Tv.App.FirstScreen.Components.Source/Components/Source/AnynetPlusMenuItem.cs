/*
 * Menu entry with no constructor arguments. Selecting it launches the org.tizen.hdmicec
 * application with a single payload entry, wnd=homemenu. Its title comes from the resource table
 * in Update, which the constructor calls once.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System;


namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public sealed class AnynetPlusMenuItem : CommonMenuItem
    {
        public AnynetPlusMenuItem()
        {
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("wnd", "homemenu");
            AppLauncher.LaunchApp("org.tizen.hdmicec", payload);
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.EMenuItem.AnynetPlus);
        }
    }
}
