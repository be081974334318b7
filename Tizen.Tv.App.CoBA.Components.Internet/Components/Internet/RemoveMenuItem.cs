/*
 * A menu item that removes one recent-browsing record after the user confirms. Selecting it opens
 * a message box with a confirm button wired to the removal and a cancel button without a callback.
 * The message text has the record's title inserted into it. The title is read again when the box
 * is shown.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MenuItem;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using static Tizen.Tv.App.CoBA.Components.Internet.ResourceInternet;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class RemoveMenuItem : CommonMenuItem
    {
        /// <summary>
        /// This is the record id handed over by the tile element, despite the field's name.
        /// </summary>
        string instanceId = null;

        public RemoveMenuItem(string instanceId)
        {
            VoiceType = VoiceMenuType.Remove;
            this.instanceId = instanceId;
        }

        public override void Update()
        {
            // The title is re-read from resources on each Update.
            Title = Text(TextType.RemoveMenu);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        void ShowConfirmMessageBox()
        {
            string confirm = Text(TextType.PopupRemove);
            string cancel = Text(TextType.Cancel);
            List<MessageBox.Button> button = new List<MessageBox.Button>
            {
                new MessageBox.Button(confirm, OnConfirmButtonSelected),
                new MessageBox.Button(cancel),
            };

            string title = Text(TextType.PopupRemove);
            var messageBox = new MessageBox(title, ContentsText(), button);
            messageBox.Show();
        }

        string ContentsText()
        {
            string contents = Text(TextType.RemoveMessage);

            // If the record is already gone, title stays an empty string and is formatted into the
            // message as that.
            InternetRecentData recentdata = InternetRecentManager.Instance.InternetDataById(instanceId);
            string title = "";
            if (recentdata != null)
            {
                title = recentdata.title;
            }

            // The resource text is used as a format string, so its placeholder receives the title.
            contents = string.Format(contents, title);
            return contents;
        }

        void OnConfirmButtonSelected()
        {
            // Runs only from the confirm button; cancel closes the box without removing anything.
            InternetRecentManager.Instance.RemoveRecentData(instanceId);
        }
    };
}
