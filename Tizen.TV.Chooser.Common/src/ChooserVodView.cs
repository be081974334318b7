/*
 * Builds the VOD row of the chooser. RenderList sets layout attributes for a LinearViewEx of type
 * eLinearVod and fills its data from the view model. It creates the bridge only after DataList is
 * assigned, then adds the list to the parent view.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Chooser.Common
{
    class ChooserVodView:ChooserBaseView
    {
        public ChooserVodView(View bgView):base(bgView, CommonDefines.ChooserType.eChooserVod)
        {
            ViewName = "vod";
        }

        public override void RenderList(LitJson.JsonData listData)
        {
            ChooserLogger.Log(" RenderList");
            NUI.LinearView.Attributes a = new NUI.LinearView.Attributes();
            a.ListLeftPadding = 110;
            a.ListRightPadding = 110;
            a.ItemSpacing = -3;
            a.GroupSpacing = 50;
            a.ItemTopPad = 0;
            a.PreloadFrontItemSize = 2;
            a.PreloadBackItemSize = 2;
            a.ClipOffset = 28;
            a.GroupDividerURL = CommonDefines.ResourcePath + "/1080/vi_section_division.png";
            a.GroupDividerSize = new Size(2, 122, 0);
            a.GroupDividerPosY = 82;

            listView = new LinearViewEx(CommonDefines.LinearType.eLinearVod, a);
            listView.DataList = chooserViewModel.CreateDataList(listData);
            listView.AnchorPoint = AnchorPoint.TopLeft;
            listView.Position = new Position(0, 74, 0);
            listView.Size = new Size(1920, 286, 0);
            // CreateBridge hands the dataList that is current at this moment to a new AccBridge.
            // DataList must therefore be set before this call, and assigning a new list afterwards
            // does not reach the bridge.
            listView.CreateBridge();
            listView.Focusable = true;
            listView.StateBounceBackEnable = true;
            listView.Name = "vod-list";
            listView.BackgroundColor = Color.Transparent;

            parentView.Add(listView);
        }

    }
}
