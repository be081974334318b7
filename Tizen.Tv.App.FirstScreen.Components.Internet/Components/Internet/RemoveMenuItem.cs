/*
 * Adds a menu entry that removes one recent-internet entry after the user confirms in a two-button
 * message box. The dialog message is the RemoveMessage format resource with the entry's title
 * filled in. The confirm callback asks InternetRecentManager to remove the entry by the id given
 * at construction. The cancel button has no callback.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class RemoveMenuItem : CommonMenuItem
    {
        private string instanceId;
        public RemoveMenuItem(string instanceId)
        {
            // Unlike the clear-all entry, which uses VoiceMenuType.None, this one uses the Remove
            // voice type.
            this.VoiceType = MenuItem.VoiceMenuType.Remove;
            this.instanceId = instanceId;
        }

        public override void Update()
        {
            this.Title = ResourceInternet.Text(ResourceInternet.ETextType.RemoveMenu);
        }
        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string succesBtnText = ResourceInternet.Text(ResourceInternet.ETextType.PopupRemove);
            string cancelBtnText = ResourceInternet.Text(ResourceInternet.ETextType.Cancel);

            List<Button> buttons = new List<Button>()
            {
                new Button(succesBtnText, OnConfirmButtonSelected), new Button(cancelBtnText, null)
            };

            // The title and the confirm button both use the PopupRemove text, as the clear-all
            // entry does with PopupClearAll.
            string titleText = ResourceInternet.Text(ResourceInternet.ETextType.PopupRemove);

            MessageBox messageBox = new MessageBox(titleText, ContentsText(), buttons, 1, MessageBox.DimType.Transparent);
            messageBox.Show();
        }

        private string ContentsText()
        {
            string text = ResourceInternet.Text(ResourceInternet.ETextType.RemoveMessage);
            // The entry is looked up each time the dialog opens. If it is gone by then, an empty
            // title is substituted into the format string instead of failing.
            InternetRecentData internetData = InternetRecentManager.Instance.InternetDataById(instanceId);
            string title = "";
            if (internetData != null)
            {
                title = internetData.title;
            }
            text = string.Format(text, title);

            return text;
        }
        private void OnConfirmButtonSelected()
        {
            // Removal is by the stored id alone, even if the entry was not found when the dialog
            // text was built.
            InternetRecentManager.Instance.RemoveData(instanceId);
        }

    }
}
