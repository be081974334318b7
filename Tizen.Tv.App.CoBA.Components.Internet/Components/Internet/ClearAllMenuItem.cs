/*
 * A menu entry that, when chosen, asks for confirmation before erasing every recent-Internet
 * record stored for one user. Selecting it shows a message box with a confirm and a cancel button.
 * Only confirm reports a KPI event for the owning component and then removes the data for the user
 * id captured at construction.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class ClearAllMenuItem : CommonMenuItem
    {
        string userId = null;
        Component parentComponent;
        /// <summary>
        /// parentComponent must not be null, because the constructor reads its InstanceID and ID
        /// for logging.
        /// </summary>
        public ClearAllMenuItem(Component parentComponent, string userId)
        {
            VoiceType = VoiceMenuType.ClearAll;
            this.parentComponent = parentComponent;
            this.userId = userId;
            FSLogger.Debug("parentComponent : " + parentComponent.InstanceID);
            FSLogger.Debug("parentComponent : " + parentComponent.ID);
        }

        public override void Update()
        {
            Title = ResourceInternet.Text(ResourceInternet.TextType.ClearAllMenu);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        void ShowConfirmMessageBox()
        {
            string cancel_text = ResourceInternet.Text(ResourceInternet.TextType.Cancel);
            string confirm = ResourceInternet.Text(ResourceInternet.TextType.PopupClearAll);
            // Cancel has a null handler, so choosing it runs no action here and nothing is
            // cleared.
            List<Button> buttons = new List<Button>
            {
                new Button(confirm, OnConfirmButtonSelected),
                new Button(cancel_text, null)
            };

            string title = ResourceInternet.Text(ResourceInternet.TextType.PopupClearAll);
            string change_context = ResourceInternet.Text(ResourceInternet.TextType.ClearAllMessage);
            MessageBox msgBox = new MessageBox(title, change_context, buttons);
            msgBox.Show();
        }

        void OnConfirmButtonSelected()
        {
            // The KPI report is sent before the removal, using the component passed at
            // construction.
            KPIManager.SendClearAccelerator(this.parentComponent);
            InternetRecentManager.Instance.RemoveAllData(userId);
        }
    }
}
