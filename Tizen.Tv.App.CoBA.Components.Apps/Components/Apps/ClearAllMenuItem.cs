/*
 * A menu entry that, when selected, asks for confirmation in a dimmed message box. On confirmation
 * it clears the recent-apps cache and raises RecommendDataUpdate.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class ClearAllMenuItem : CommonMenuItem
    {
        public ClearAllMenuItem()
        {
            VoiceType = MenuItem.VoiceMenuType.ClearAll;
        }

        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.TextType.RemoveAllTitle);
        }

        public override void OnSelected()
        {
            base.OnSelected();

            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            String btn1 = ResourceApps.Text(ResourceApps.TextType.RemoveAllTitle);
            String btn2 = ResourceApps.Text(ResourceApps.TextType.Cancel);

            // The confirm button calls OnConfirmButtonSelected. Cancel has a null handler, so
            // choosing it clears nothing.
            List<MessageBox.Button> buttonList = new List<MessageBox.Button>
            {
                new MessageBox.Button(btn1, OnConfirmButtonSelected),
                new MessageBox.Button(btn2, null),
            };

            String title = ResourceApps.Text(ResourceApps.TextType.RemoveAllTitle);
            String content = ResourceApps.Text(ResourceApps.TextType.RemoveAllMessage);

            MessageBox messageBox = new MessageBox(title, content, buttonList, 1, DimType.Dim);
            messageBox.Show();
        }

        private void OnConfirmButtonSelected()
        {
            // The cache is cleared before the notification, so RecommendDataUpdate handlers run
            // after the recent cache has been emptied.
            Singleton<AppsRecentManager>.GetInstance().ClearAllCache();
            Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
        }
    }
}
