/*
 * Creates the channel chooser's list: a LinearViewEx of the channel type with 64 px padding on
 * both sides, overlapping items and a divider image between groups. Its data list is built by the
 * view model from the JSON. The list sits at x 0, measures 1920 by 234 px and is added to
 * parentView, which RenderView sets before calling RenderList.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.Chooser.Common
{
    class ChooserChannelView : ChooserBaseView
    {
        public ChooserChannelView(Tizen.NUI.BaseComponents.View bgView): base(bgView, CommonDefines.ChooserType.eChooserChannel)
        {
            ViewName = "channel";
        }
        
        public override void RenderList(LitJson.JsonData listData)
        {
            ChooserLogger.Log(" RenderList");

            // create list
            LinearView.Attributes attr = new LinearView.Attributes();
           
            attr.ListLeftPadding = 64;
            attr.ListRightPadding = 64;
            attr.ItemSpacing = -2;      //overlap 2 pixel
            attr.GroupSpacing = 50;
            attr.ItemTopPad = 51;
            attr.PreloadFrontItemSize = 2;
            attr.PreloadBackItemSize = 2;
            attr.ClipOffset = 13;

            attr.GroupDividerURL = CommonDefines.ResourcePath + "/1080/vi_section_division.png";
            attr.GroupDividerSize = new Size(CommonDefines.DivisionW, CommonDefines.DivisionH, 0);
            attr.GroupDividerPosY = 56;

            listView = new LinearViewEx(CommonDefines.LinearType.eLinearChannel, attr);
            listView.DataList = chooserViewModel.CreateDataList(listData);

            listView.AnchorPoint = AnchorPoint.TopLeft;
            // ini setting
            listView.Position = new Position(0, 0, 0);
            // AdjustListPosition may replace this x of 0 afterwards when the items are narrower
            // than the screen.
            listView.Size = new Size(1920, 234, 0);
            listView.CreateBridge();

            listView.Focusable = true;
            listView.StateBounceBackEnable = true;
            listView.Name = "channel-list";
            listView.BackgroundColor = Color.Transparent;

            parentView.Add(listView);
        }
    }
}
