/*
 * Adds a Remove entry to the recent-search menu. Selecting it opens a confirmation box with Remove
 * and Cancel buttons. The box text names the item by its name, then its title, then an empty
 * string. Only the Remove button has a handler: it reports a KPI delete and removes that single
 * search by its instance id from SearchManager.
 */
namespace Tizen.Tv.App.CoBA.Components.Search
{
    using System.Collections.Generic;

    using Tizen.TV.Service.CoBA.Common;
    using FSCoBA = Tizen.TV.Service.CoBA;
    using BPI = Tizen.TV.Service.CoBA.BPI;

    public sealed class RemoveMenuItem : FSCoBA.Core.CommonMenuItem
    {
        /// <summary>
        /// Instance id of the search entry, used both for the confirmation text and for the
        /// removal.
        /// </summary>
        private string id;
        private FSCoBA.Core.Component parentComponent;

        public RemoveMenuItem(string instanceId, FSCoBA.Core.Component parentComponent) : base()
        {
            VoiceType = BPI.MenuItem.VoiceMenuType.Remove;
            id = instanceId;
            this.parentComponent = parentComponent;
        }

        public override void Update()
        {
                Title = ResourceSearch.Text(ResourceSearch.TextType.Remove);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            var positiveBtnText = ResourceSearch.Text(ResourceSearch.TextType.PopupRemove);
            var negativeBtnText = ResourceSearch.Text(ResourceSearch.TextType.Cancel);
            // Only the positive button gets a callback; Cancel just closes the box.
            var btnList = new List<BPI.MessageBox.Button> { new BPI.MessageBox.Button(positiveBtnText, OnConfirmButtonSelected), new BPI.MessageBox.Button(negativeBtnText) };
            var contentText = ResourceSearch.Text(ResourceSearch.TextType.PopupRemove);
            var messageBox = new BPI.MessageBox(contentText, ContentsText(), btnList);
            messageBox.Show();
        }

        /// <summary>
        /// Fills the RemoveMessage template with the item label. For example, name "" and title
        /// "News" gives "News", and missing data gives "", so string.Format never receives null.
        /// </summary>
        private string ContentsText()
        {
            var cancelConfirmText = ResourceSearch.Text(ResourceSearch.TextType.RemoveMessage);
            var data = SearchManager.GetInstance().SearchDataById(id);
            FSLogger.Debug("Name: " + data?.name + " /Title: " + data?.title);
            var titleText = data?.name;
            if (titleText == null || titleText == "")  titleText = data?.title;
            if(titleText == null) titleText = "";
            cancelConfirmText = string.Format(cancelConfirmText, titleText);
            return cancelConfirmText;
        }

        /// <summary>
        /// The KPI report is sent before the data is removed, while the parent component still
        /// refers to this entry.
        /// </summary>
        private void OnConfirmButtonSelected()
        {
            FSCoBA.Core.KPIManager.SendDeleteAccelerator(parentComponent);
            SearchManager.GetInstance().RemoveSearchData(id);
        }
    }
}
