/*
 * Provides a context menu item that removes a default channel tile. Selecting it opens a message
 * box with Remove and Cancel buttons. Remove asks ContextAwareChManager to remove the channel by
 * source type, major and minor number, and service ID, then reports the deletion to KPI; Cancel
 * only logs.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class MenuItemRemoveChannelTileMenu : CommonMenuItem
    {
        CompDefaultCh Parent = null;

        public MenuItemRemoveChannelTileMenu(CompDefaultCh comp)
        {
            VoiceType = VoiceMenuType.Remove;
            Parent = comp;
        }

        public void OnBtnOk()
        {
            FSLogger.Debug(string.Format("Remove ContextAware Tile {0}.{1}.{2}", Parent.AntennaMode, Parent.ChMajor, Parent.ChMinor));

            // A null or empty service ID is sent as an empty string, so the request never carries
            // null.
            String serviceIdstr = "";
            if (!String.IsNullOrEmpty(Parent.Param.ServiceID))
            {
                serviceIdstr = Parent.Param.ServiceID;
            }

            ContextAwareChManager ctxAwareChManager = Singleton<ContextAwareChManager>.GetInstance();
            // The source type is derived from the parent's antenna mode before the request is
            // made.
            ctxAwareChManager.RequestToRemoveChannel(
                ctxAwareChManager.GetSourceExtType(Parent.AntennaMode),
                Parent.ChMajor,
                Parent.ChMinor,
                serviceIdstr);
            KPIManager.SendDeleteAccelerator(this.Parent);
        }

        public void OnBtnCancel()
        {
            FSLogger.Debug("Remove ContextAware Tile -> Canceled.");
        }

        public override void OnSelected()
        {
            base.OnSelected();
            List<Button> btns = new List<Button>()
            {
                new Button( ResourceDefaultCh.Text(ResourceDefaultCh.TextType.Remove), OnBtnOk ),
                new Button( ResourceDefaultCh.Text(ResourceDefaultCh.TextType.Cancel), OnBtnCancel ),
            };

            // The channel label appends "-minor" unless the minor is 0 or ONE_PART_CHANNEL_MINOR;
            // for example, 7 and 2 give "7-2", and 7 and 0 give "7".
            new MessageBox(ResourceDefaultCh.Text(ResourceDefaultCh.TextType.Remove),
                string.Format(
                    ResourceDefaultCh.Text(ResourceDefaultCh.TextType.WantToRemoveChannel),
                    Parent.ChMajor + ((Parent.ChMinor == 0 || Parent.ChMinor == Property.ONE_PART_CHANNEL_MINOR) ? "" : string.Format("-{0}", Parent.ChMinor))),
                btns, 1, DimType.Gray
                ).Show();
        }

        /// <summary>
        /// The title is re-read from the resource text on each update.
        /// </summary>
        public override void Update()
        {
            Title = ResourceDefaultCh.Text(ResourceDefaultCh.TextType.Remove);
        }
    }
}
