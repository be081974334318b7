/*
 * A context-menu entry that asks for confirmation before sending a "ClearAll" command to the web
 * app behind its owning tile. The constructor stores the owning component, and Update sets the
 * localized title. OnSelected opens a dimmed two-button message box. Only the first button is
 * given a callback, and that callback finds the tile's launch data and runs the command through
 * WebAppTileLauncher.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ClearAllMenuItem : CommonMenuItem
    {
        /// <summary>
        /// Kept so the confirm callback can reach the tile's launch data. It must be a
        /// CompWebAppTile for the command to be sent.
        /// </summary>
        private Component parentComponent;

        public ClearAllMenuItem(Component parentComponent) : base()
        {
            VoiceType = VoiceMenuType.ClearAll;
            this.parentComponent = parentComponent;
            // The constructor dereferences parentComponent here, so a null parent throws at
            // construction.
            FSLogger.Debug("parentComponent : " + parentComponent.InstanceID);
            FSLogger.Debug("parentComponent : " + parentComponent.ID);
        }

        public override void Update()
        {
            Title = ResourceCommon.Text(ResourceCommon.TextType.ClearAll);
            FSLogger.Debug("Title:" + Title);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string ok = ResourceCommon.Text(ResourceCommon.TextType.RemoveAllTitle);
            string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

            // The first button is the only one wired to OnConfirmButtonSelected. The Cancel button
            // is built with no callback.
            var buttonList = new List<Button> { new Button(ok, OnConfirmButtonSelected), new Button(cancel) };
            var title = ResourceCommon.Text(ResourceCommon.TextType.RemoveAllTitle);
            var message = ResourceCommon.Text(ResourceCommon.TextType.RemoveAllMessage);

            var messageBox = new MessageBox(title, message, buttonList, 1, DimType.Dim);
            messageBox.Show();
        }

        private void OnConfirmButtonSelected()
        {
            // A parent of any other type makes the cast yield null. The error is then logged and
            // no command is sent.
            CompWebAppTile webAppTile = parentComponent as CompWebAppTile;

            if (webAppTile == null)
            {
                FSLogger.Error(new Exception("tile should not be null."));
                return;
            }

            // When the tile has no store id, its grandparent's InstanceID is written back into
            // launchData before launching. The value therefore stays on the tile for later
            // commands.
            if (string.IsNullOrEmpty(webAppTile.launchData.stored_id))
            {
                FSLogger.Debug("launchData.stored_id is empty");

                webAppTile.launchData.stored_id = webAppTile.Parent.Parent.InstanceID;
            }
            WebAppTileLauncher webAppLauncher = new WebAppTileLauncher(webAppTile.launchData);
            // A false result is only logged.
            bool ret = webAppLauncher.LaunchCommand("ClearAll");
            if (!ret)
            {
                FSLogger.Debug("LaunchCommand Failed!!!");
            }
        }
    }
}
