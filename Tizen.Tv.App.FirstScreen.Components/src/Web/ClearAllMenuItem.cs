/*
 * A context-menu entry that asks the user to confirm and then sends a "ClearAll" command through a
 * WebAppTileLauncher built from the owning tile's launch data. Update sets the localized title.
 * OnSelected opens a dimmed two-button message box whose confirm button calls
 * OnConfirmButtonSelected. The owning component is expected to be a CompWebAppTile, because the
 * confirm handler casts it to that type and reads its launchData.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    public class ClearAllMenuItem : CommonMenuItem
    {
        /// <summary>
        /// Owning tile; only its launchData and its grandparent's instance id are used, in the
        /// confirm handler.
        /// </summary>
        Component parentComponent;

        public ClearAllMenuItem(Component parentComponent)
        {
            VoiceType = VoiceMenuType.ClearAll;
            this.parentComponent = parentComponent;
            Logger.Debug(string.Format("parentComponent : {0}", parentComponent.InstanceID));
            Logger.Debug(string.Format("parentComponent : {0}", parentComponent.ID));
        }

        public override void Update()
        {
            Title = ResourceCommon.Text(ResourceCommon.ETextType.ClearAll);
            Logger.Debug(string.Format("Title:{0}", Title));
        }

        public override void OnSelected()
        {
            base.OnSelected();

            ShowConfirmMessageBox();
        }

        void ShowConfirmMessageBox()
        {
            string buttonConfirm = ResourceCommon.Text(ResourceCommon.ETextType.RemoveAllTitle);
            string buttonCancel = ResourceCommon.Text(ResourceCommon.ETextType.No);

            // Only the confirm button gets a callback, so choosing the cancel button closes the
            // box without sending any command.
            var buttons = new List<MessageBox.Button>() { new MessageBox.Button(buttonConfirm, OnConfirmButtonSelected),
                                                                               new MessageBox.Button(buttonCancel) };

            string title = ResourceCommon.Text(ResourceCommon.ETextType.RemoveAllTitle);
            string content = ResourceCommon.Text(ResourceCommon.ETextType.RemoveAllMessage);

            var messageBox = new MessageBox(title, content, buttons, 1, MessageBox.DimType.Dim);
            messageBox.Show();
        }

        void OnConfirmButtonSelected()
        {
            var parent = parentComponent as CompWebAppTile;

            // When the tile's JSON had no stored_id, the grandparent's instance id is written into
            // the tile's own launch data, so later launches from the tile also use it.
            if (string.IsNullOrEmpty(parent.launchData.stored_id))
            {
                Logger.Debug("launchData.stored_id is empty");
                parent.launchData.stored_id = parent.Parent.Parent.InstanceID;
            }

            WebAppTileLauncher launcher = new WebAppTileLauncher(parent.launchData);
            // A false result is only logged, and the user sees nothing.
            if (launcher.LaunchCommand("ClearAll") == false)
            {
                Logger.Debug("LaunchCommand Failed!!!");
            }
        }
    }
}
