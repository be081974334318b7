using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class AddToHomeMenuItem : CommonMenuItem
    {
        private String childId;
        /// <summary>
        /// id is the child passed to AppsAddToHome when the item is selected.
        /// </summary>
        public AddToHomeMenuItem(String id)
        {
            VoiceType = MenuItem.VoiceMenuType.AddToHome;
            this.childId = id;
        }

        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.TextType.AddToHome);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            // The shared AppsCommon adds the app; a new one would register its config listeners again.
            AppsCommon.GetInstance().AppsAddToHome(childId);
        }

    }
}
