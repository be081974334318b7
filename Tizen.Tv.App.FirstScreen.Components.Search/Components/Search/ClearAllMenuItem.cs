/*
 * Provides a menu entry that asks the user to confirm clearing all search entries, then reports
 * the action through KPIManager and empties SearchManager's data. Selecting the item opens a
 * two-button MessageBox. Only the confirm button carries a callback, so Cancel simply closes the
 * box.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class ClearAllMenuItem : CommonMenuItem
    {
        /// <summary>
        /// Passed to KPIManager when the clear is confirmed; it is set once in the constructor and
        /// never reassigned.
        /// </summary>
        private Component parentComponent;

        public ClearAllMenuItem(Component parentComponent)
        {
            VoiceType = MenuItem.VoiceMenuType.ClearAll;
            this.parentComponent = parentComponent;
        }

        public override void Update()
        {
            Title = ResourceSearch.Text(ResourceSearch.ETextType.ClearAll);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string clearAllText = ResourceSearch.Text(ResourceSearch.ETextType.PopupClearAll);
            string cancelText = ResourceSearch.Text(ResourceSearch.ETextType.Cancel);
            var buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(clearAllText, OnConfirmButtonSelected),
                new MessageBox.Button(cancelText, null),
            };

            string title = ResourceSearch.Text(ResourceSearch.ETextType.PopupClearAll);
            string body = ResourceSearch.Text(ResourceSearch.ETextType.ClearAllMessage);

            // Index 1 is the Cancel button in the list above, so focus starts on the choice that
            // removes nothing.
            MessageBox messageBox = new MessageBox(title, body, buttons, focusButtonIndex: 1);
            messageBox.Show();
        }

        private void OnConfirmButtonSelected()
        {
            KPIManager.SendClearAccelerator(this.parentComponent);

            SearchManager.GetInstance().RemoveAllSearchData();
        }
    }
}
