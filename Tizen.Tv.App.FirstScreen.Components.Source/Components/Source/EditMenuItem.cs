/*
 * Menu entry that records an edit accelerator event for its component, gets a payload from the
 * delegate and launches org.tizen.Add_Channels with it. An exception whose message equals
 * Globals.EXCEPTION_NON_EXIST_SOURCE_ID triggers a source list refresh and a try-again message.
 * Any other exception is only logged.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public sealed class EditMenuItem : CommonMenuItem
    {
        Component parent = null;

        public DelegateGetPayloadForEditMenu Handler { get; set; }

        public EditMenuItem(Component component, DelegateGetPayloadForEditMenu handler)
        {
            parent = component;
            Handler = handler;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Sent before the payload is built, so the event is recorded even when the launch
            // fails.
            KPIManager.SendEditAccelerator(parent);

            try
            {
                // The try covers both the delegate and the launch, so an exception from either is
                // matched by its message below.
                Handler(out Dictionary<string, string> payload);
                AppLauncher.LaunchApp("org.tizen.Add_Channels", payload);
            }
            catch (Exception e)
            {
                if (e.Message == Globals.EXCEPTION_NON_EXIST_SOURCE_ID)
                {
                    Logger.Error(string.Format("Exception: {0}", e));

                    SourceManager.GetInstance().TryToUpdateSourceList();
                    CompSourceCommon.ShowUpdatingTryAgainMessage();
                }
                else
                {
                    Logger.Exception(e);
                }
            }
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.EMenuItem.Edit);
        }
    }
}
