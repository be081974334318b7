/*
 * Turns a clear-all menu entry into a confirmation dialog that, once confirmed, wipes every stored
 * search result. Selecting the item shows a message box, and only its first button reaches the
 * handler. That handler reports the action through KPIManager and then empties the shared
 * SearchManager, which raises ClearAll to its registered listeners.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using BPI = Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public sealed class ClearAllMenuItem : CommonMenuItem
    {
        /// <summary>
        /// Component passed to KPIManager when the clear is confirmed; this class uses it only for
        /// that report.
        /// </summary>
        private Component parentComponent;

        public ClearAllMenuItem(Component parentComponent)
        {
            VoiceType = VoiceMenuType.ClearAll;
            this.parentComponent = parentComponent;
        }

        public override void Update()
        {
            Title = ResourceSearch.Text(ResourceSearch.TextType.ClearAll);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        // method for ClearAllMenuItem
        private void ShowConfirmMessageBox()
        {
            string title = ResourceSearch.Text(ResourceSearch.TextType.ClearAll);
            string btnCancel = ResourceSearch.Text(ResourceSearch.TextType.Cancel);


            // The confirm button comes first, reuses the ClearAll text as its label and carries
            // the handler; Cancel has no callback.
            var btn = new List<BPI.MessageBox.Button>()
            {
                new BPI.MessageBox.Button(title, OnConfirmButtonSelected),
                new BPI.MessageBox.Button(btnCancel, null),
            };

            string name = ResourceSearch.Text(ResourceSearch.TextType.ClearAll);
            string content = ResourceSearch.Text(ResourceSearch.TextType.ClearAllMessage);
            var msgbox = new BPI.MessageBox(name, content, btn, 1);
            msgbox.Show();
        }

        // method for ClearAllMenuItem
        private void OnConfirmButtonSelected()
        {
            // The report is sent before the data is removed.
            KPIManager.SendClearAccelerator(parentComponent);
            SearchManager.GetInstance().RemoveAllSearchData();
        }
    }
}
