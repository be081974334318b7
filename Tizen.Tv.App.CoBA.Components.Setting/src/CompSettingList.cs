/*
 * Supplies the top-level setting list: a single entry pointing at CompSettingLayer, or, on
 * TheWall, a launch of a separate quick-setting app unless the instance id is "wallsetting".
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingList : ComponentCache
    {
        public CompSettingList(string instanceId)
        {
            FSLogger.Debug("instanceId: " + instanceId);
            this.instanceId = instanceId;
        }

        public override bool GetItems(out string[] items)
        {
            // On TheWall with any other instance id, no items are built and the app is launched
            // with "preloading" set to "true".
            if (FSSystemProperty.IsTheWall && instanceId != "wallsetting")
            {
                items = null;
                var param = new Dictionary<string, string>();
                param.Add("preloading", "true");
                AppLauncher.LaunchApp("com.quavilor.tv.eden-quick-setting", param, false);
            } else 
            {
                items = new string[] {
                    CompSettingLayer.CLASS_ID,
                };
            }
            
            // Both branches return true, so a true result does not mean items is non-null.
            return true;
        }

        private string instanceId;

    }
}
