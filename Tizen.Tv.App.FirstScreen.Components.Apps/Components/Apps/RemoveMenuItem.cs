/*
 * Menu entry that removes one recent app after a confirmation dialog. The id passed to the
 * constructor is used both as a recent store id and as a recommend accelerator key. Confirming
 * removes the app from AppsRecentManager and, when AppsRecommendManager knows the id, fires the
 * RecommendDataUpdate handlers.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class RemoveMenuItem : CommonMenuItem
    {
        string instanceId;
        public RemoveMenuItem(string id)
        {
            VoiceType = VoiceMenuType.Remove;
            instanceId = id;
        }

        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.ETextType.Remove);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            // Any exception while building or showing the dialog is logged and swallowed,
            // including a FormatException from ContentsText.
            try
            {
                string confirmButtonLabel = ResourceApps.Text(ResourceApps.ETextType.PopupRemove);
                string cancelButtonLabel = ResourceApps.Text(ResourceApps.ETextType.Cancel);

                // MessageBox buttons map
                List<Button> buttons = new List<Button>
                {
                    new Button(confirmButtonLabel, OnConfirmButtonSelected),    // Confirm button
                    new Button(cancelButtonLabel, null)                // Cancel button
                };

                string title = ResourceApps.Text(ResourceApps.ETextType.PopupRemove);
                string contents = ContentsText();

                MessageBox messageBox = new MessageBox(title, contents, buttons, 1, MessageBox.DimType.Transparent);
                messageBox.Show();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// RemoveMessage is used as a format string with the app title as argument {0}; when
        /// AppsRecentManager has no data for the id, the title is left blank.
        /// </summary>
        private string ContentsText()
        {
            string contents = ResourceApps.Text(ResourceApps.ETextType.RemoveMessage);
            AppsData appsData = Singleton<AppsRecentManager>.GetInstance().AppsDataById(instanceId);
            string title = "";
            if (appsData != null)
            {
                title = appsData.title;
            }

            contents = string.Format(contents, title);

            return contents;
        }

        private void OnConfirmButtonSelected()
        {
            // The recent entry is removed before the recommend notification, so handlers see the
            // updated recent list.
            Singleton<AppsRecentManager>.GetInstance().RecentRemoveItemByStoreId(instanceId, false);

            AppsData appsData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(instanceId);

            // Unlike ClearAllMenuItem, this notifies only when the id is a key in the accelerator
            // list.
            if (appsData != null)
            {
                Logger.Debug(string.Format("existence id:{0}",
                                           instanceId
                                          )
                             , "OnConfirmButtonSelected");

                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
            }
        }
    }
}
