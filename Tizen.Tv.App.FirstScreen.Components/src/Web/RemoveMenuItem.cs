/*
 * A context-menu entry that asks for confirmation and then sends a "Remove" command through a
 * WebAppTileLauncher built from the owning tile's launch data. The confirmation text puts the
 * title given to the constructor into a localized template. The owning component is expected to be
 * a CompWebAppTile, because the confirm handler casts it to that type and reads launchData.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    public class RemoveMenuItem : CommonMenuItem
    {
        /// <summary>
        /// Title from the tile's menu JSON; it can be null when that JSON has no title.
        /// </summary>
        private string text;
        Component parentComponent;

        public RemoveMenuItem(Component parentComponent, string text)
        {
            VoiceType = VoiceMenuType.Remove;
            this.parentComponent = parentComponent;
            this.text = text;
            Logger.Debug(string.Format("parentComponent : {0}", parentComponent.InstanceID));
            Logger.Debug(string.Format("parentComponent : {0}", parentComponent.ID));
        }

        public override void Update()
        {
            Title = ResourceCommon.Text(ResourceCommon.ETextType.Remove);
        }

        public override void OnSelected()
        {
            base.OnSelected();

            ShowConfirmMessageBox();
        }

        void ShowConfirmMessageBox()
        {
            // Any exception while building or showing the box is logged and swallowed, so
            // selecting the item then shows nothing.
            try
            {
                string buttonConfirm = ResourceCommon.Text(ResourceCommon.ETextType.PopupRemove);
                string buttonCancel = ResourceCommon.Text(ResourceCommon.ETextType.No);

                var buttons = new List<MessageBox.Button>() { new MessageBox.Button(buttonConfirm, OnConfirmButtonSelected),
                                                                                         new MessageBox.Button(buttonCancel) };

                string title = ResourceCommon.Text(ResourceCommon.ETextType.PopupRemove);
                var messageBox = new MessageBox(title, ContentsText(), buttons, 1, MessageBox.DimType.Dim);
                messageBox.Show();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Puts the title into the {0} placeholder of the localized remove message. U+200E is the
        /// left-to-right mark, placed after the title so a right-to-left language such as Hebrew
        /// does not reorder the title's end into the surrounding text.
        /// </summary>
        string ContentsText()
        {
            string contents = ResourceCommon.Text(ResourceCommon.ETextType.RemoveMessage);
            char ltrmark = '\u200E';    // for hebrew language
            text += ltrmark;
            contents = string.Format(contents, text);
            Logger.Debug(string.Format("contents:{0}", contents));

            return contents;
        }

        void OnConfirmButtonSelected()
        {
            var parent = parentComponent as CompWebAppTile;

            // When stored_id is empty, the grandparent's instance id is stored into the tile's
            // launch data and kept for later launches.
            if (string.IsNullOrEmpty(parent.launchData.stored_id))
            {
                Logger.Debug("launchData.stored_id is empty");
                parent.launchData.stored_id = parent.Parent.Parent.InstanceID;
            }

            WebAppTileLauncher launcher = new WebAppTileLauncher (parent.launchData);
            // A failed command is only logged.
            if (launcher.LaunchCommand("Remove") == false)
            {
                Logger.Debug("LaunchCommand Failed!!!");
            }
        }
    }
}
