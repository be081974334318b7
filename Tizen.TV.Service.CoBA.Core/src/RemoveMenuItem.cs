/*
 * A context-menu entry that removes the web app behind its tile after the user confirms. Selecting
 * it shows a dimmed message box whose body is a localized template filled with the item's display
 * text. The first button's callback sends a "Remove" command through WebAppTileLauncher using the
 * tile's launch data. Exceptions thrown while building or showing the dialog are logged instead of
 * propagated. The parent must be a CompWebAppTile for the command to be sent.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class RemoveMenuItem : CommonMenuItem
    {
        /// <summary>
        /// Display text that is put into the confirmation message body.
        /// </summary>
        private string text;
        private Component parentComponent;

        public RemoveMenuItem(Component parentComponent, string text) : base()
        {
            VoiceType = VoiceMenuType.Remove;
            this.parentComponent = parentComponent;
            this.text = text;
            FSLogger.Debug("parentComponent : " + parentComponent.InstanceID);
            // Both log lines dereference parentComponent, so a null parent throws here.
            FSLogger.Debug("parentComponent : " + parentComponent.ID);
        }

        public override void Update()
        {
            Title = ResourceCommon.Text(ResourceCommon.TextType.Remove);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            // Exceptions from resource lookup, formatting or showing the box are caught and
            // logged. They do not propagate out of this step of OnSelected.
            try
            {
                string ok = ResourceCommon.Text(ResourceCommon.TextType.PopupRemove);
                string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

                var buttonList = new List<Button> { new Button(ok, OnConfirmButtonSelected), new Button(cancel) };
                var title = ResourceCommon.Text(ResourceCommon.TextType.PopupRemove);

                var messageBox = new MessageBox(title, ContentsText(), buttonList, 1, DimType.Dim);
                messageBox.Show();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private string ContentsText()
        {
            string contents = ResourceCommon.Text(ResourceCommon.TextType.RemoveMessage);
            string left = "\u200E";  // LEFT-TO-RIGHT MARK
            text += left;
            // string.Format throws FormatException if the template's placeholders don't fit a
            // single argument. The caller's catch handles that.
            contents = string.Format(contents, text);
            FSLogger.Debug("contents:" + contents);
            return contents;
        }

        private void OnConfirmButtonSelected()
        {
            // A parent that is not a tile yields null, so the error is logged and nothing is sent.
            CompWebAppTile webAppTile = parentComponent as CompWebAppTile;

            if (webAppTile == null)
            {
                FSLogger.Error(new Exception("tile should not be null."));
                return;
            }

            // An empty store id is replaced by the grandparent's InstanceID and stored on the tile
            // before launching.
            if (string.IsNullOrEmpty(webAppTile.launchData.stored_id))
            {
                FSLogger.Debug("launchData.stored_id is empty");

                webAppTile.launchData.stored_id = webAppTile.Parent.Parent.InstanceID;
            }
            WebAppTileLauncher webAppLauncher = new WebAppTileLauncher(webAppTile.launchData);
            // The result is only logged on failure.
            bool ret = webAppLauncher.LaunchCommand("Remove");
            if (!ret)
            {
                FSLogger.Debug("LaunchCommand Failed!!!");
            }
        }
    }
}
