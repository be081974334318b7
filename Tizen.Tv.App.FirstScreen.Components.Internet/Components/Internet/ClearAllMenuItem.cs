/*
 * Adds a menu entry to a recent-internet tile that wipes every recent entry stored for one user,
 * after the user confirms. Selecting it opens a two-button message box whose title and confirm
 * button share the PopupClearAll text. Only the confirm button has a callback. That callback
 * reports the action through KPIManager with the owning component, then asks InternetRecentManager
 * to remove all data for the stored user id.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class ClearAllMenuItem : CommonMenuItem
    {
        /// <summary>
        /// User id passed to RemoveAllData when the user confirms; it comes from the recent entry
        /// that built this menu.
        /// </summary>
        private string userId;
        /// <summary>
        /// Owning component, kept so the confirm callback can hand it to
        /// KPIManager.SendClearAccelerator.
        /// </summary>
        private Component parentComponent;
        public ClearAllMenuItem(Component parentComponent, string userId)
        {
            this.VoiceType = MenuItem.VoiceMenuType.None;
            this.parentComponent = parentComponent;
            this.userId = userId;
            // Both debug lines read parentComponent's IDs, so a null parent throws here, in the
            // constructor.
            Logger.Debug(string.Format("parentComponent : {0}", parentComponent.InstanceID));
            Logger.Debug(string.Format("parentComponent : {0}", parentComponent.ID));
        }

        public override void Update()
        {
            this.Title = ResourceInternet.Text(ResourceInternet.ETextType.ClearAllMenu);
        }
        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string succesBtnText = ResourceInternet.Text(ResourceInternet.ETextType.PopupClearAll);
            string cancelBtnText = ResourceInternet.Text(ResourceInternet.ETextType.Cancel);

            // The cancel button is given a null callback, so nothing in this class runs for it and
            // no data is removed.
            List<Button> buttons = new List<Button>()
            {
                new Button(succesBtnText, OnConfirmButtonSelected), new Button(cancelBtnText, null)
            };

            string titleText = ResourceInternet.Text(ResourceInternet.ETextType.PopupClearAll);
            string message = ResourceInternet.Text(ResourceInternet.ETextType.ClearAllMessage);

            MessageBox messageBox = new MessageBox(titleText, message, buttons, 1, MessageBox.DimType.Transparent);
            messageBox.Show();
        }
        private void OnConfirmButtonSelected()
        {
            // The KPI report is sent before the removal, so it goes out even if RemoveAllData then
            // throws.
            KPIManager.SendClearAccelerator(parentComponent);
            InternetRecentManager.Instance.RemoveAllData(userId);
        }
    }
}
