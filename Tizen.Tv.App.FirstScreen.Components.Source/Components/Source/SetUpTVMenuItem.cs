/*
 * Menu entry that launches org.tizen.wizard with a payload from the caller-supplied delegate. If
 * Common.Util.Valsalin.ShowPopup returns true, selection stops after the base handling.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public sealed class SetUpTVMenuItem : CommonMenuItem
    {
        public DelegateGetPayloadForSetUpTVMenu Handler { get; set; }

        public SetUpTVMenuItem(DelegateGetPayloadForSetUpTVMenu handler)
        {
            Handler = handler;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Checked before the delegate runs, so no payload is built when the launch is skipped.
            if (Common.Util.Valsalin.ShowPopup())
            {
                return;
            }

            Handler(out Dictionary<string, string> payload);
            AppLauncher.LaunchApp("org.tizen.wizard", payload);
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.EMenuItem.SetUpTV);
        }
    }
}
