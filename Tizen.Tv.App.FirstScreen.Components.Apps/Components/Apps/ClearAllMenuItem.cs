/*
 * Menu entry that removes every recent app after a confirmation dialog. Selecting it shows a
 * message box with confirm and cancel buttons. Confirming clears all recents through
 * AppsRecentManager and then fires the RecommendDataUpdate handlers, so recommendations that were
 * hidden because they matched recent apps can be rebuilt.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class ClearAllMenuItem : CommonMenuItem
    {
        public ClearAllMenuItem()
        {
            VoiceType = VoiceMenuType.ClearAll;
        }

        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.ETextType.RemoveAllTitle);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string confirmButtonLabel = ResourceApps.Text(ResourceApps.ETextType.RemoveAllTitle);
            string cancelButtonLabel = ResourceApps.Text(ResourceApps.ETextType.Cancel);

            // MessageBox buttons map
            List<Button> buttons = new List<Button>
            {
                new Button(confirmButtonLabel, OnConfirmButtonSelected),    // Confirm button
                new Button(cancelButtonLabel, null)                // Cancel button
            };

            string title = ResourceApps.Text(ResourceApps.ETextType.RemoveAllTitle);
            string contents = ResourceApps.Text(ResourceApps.ETextType.RemoveAllMessage);

            MessageBox messageBox = new MessageBox(title, contents, buttons, 1, MessageBox.DimType.Transparent);
            messageBox.Show();
        }

        private void OnConfirmButtonSelected()
        {
            // Clearing comes before the notification, so handlers that run see the emptied recent
            // list.
            Singleton<AppsRecentManager>.GetInstance().RecentClearAll();

            Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
        }
    }
}
