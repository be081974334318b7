/*
 * Menu entry that removes one recent search after confirmation. Selecting it opens a message box
 * whose text is filled with the item's name or title. The confirm button sends a delete KPI event
 * for the parent component and then removes the item by ID; the cancel button has no handler.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using static Tizen.Tv.App.FirstScreen.Presentation.MenuItem;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class RemoveMenuItem: CommonMenuItem
    {
        /// <summary>
        /// Instance ID of the search item to remove, used both for the confirmation text and for
        /// the removal itself.
        /// </summary>
        string id;
        Component parentComponent;
        public RemoveMenuItem(string instanceId, Component parentComponent)
        {
            // The voice menu's Remove command selects this entry.
            VoiceType = VoiceMenuType.Remove;
            id = instanceId;
            this.parentComponent = parentComponent;
        }

        public override void Update()
        {
            Title = ResourceSearch.Text(ResourceSearch.ETextType.Remove);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        void ShowConfirmMessageBox()
        {
            string contents = ResourceSearch.Text(ResourceSearch.ETextType.PopupRemove);
            string cancel = ResourceSearch.Text(ResourceSearch.ETextType.Cancel);
            // The first button is labeled with the remove-popup text and runs the removal; the
            // second cancels with no action.
            List<Button> buttons = new List<Button>
            {
                     new Button(contents, OnConfirmButtonSelected),
                     new Button(cancel, null)
            };

            string title = ResourceSearch.Text(ResourceSearch.ETextType.PopupRemove);
            MessageBox msgBox = new MessageBox(title, ContentsText(), buttons, 1, MessageBox.DimType.Gray);
            msgBox.Show();
        }

        /// <summary>
        /// Fills the RemoveMessage format with the name, falling back to the title and then to "".
        /// For example, name null with title "Movies" gives the message with "Movies"; a missing
        /// item gives an empty insertion instead of failing.
        /// </summary>
        private string ContentsText()
        {
            string contents = ResourceSearch.Text(ResourceSearch.ETextType.RemoveMessage);
            SearchData item = SearchManager.GetInstance().SearchDataById(id);
            Logger.Debug("Name: " + item?.name + " /Title: " + item?.title);
            string name = item?.name;
            if (name == null || name == "")
            {
                name = item?.title;
            }
            if (name == null)
            {
                name = "";
            }
            contents = string.Format(contents, name);
            return contents;
        }

        private void OnConfirmButtonSelected()
        {
            // The KPI event is sent before the removal, while the item still exists in
            // SearchManager.
            KPIManager.SendDeleteAccelerator(parentComponent);
            SearchManager.GetInstance().RemoveSearchData(id);
        }
    }
}
