/*
 * Builds the horizontal list for the apps chooser. RenderList sets up LinearView.Attributes, gets
 * grouped data from chooserViewModel.CreateDataList, and adds a transparent list view to
 * parentView.
 */
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;
using Tizen.TV.Service.SAF;
using LitJson;
using static Tizen.TV.Chooser.Common.CommonDefines;

namespace Tizen.TV.Chooser.Common
{
    class ChooserAppsView : ChooserBaseView
    {
        public ChooserAppsView(View bgView) : base(bgView, ChooserType.eChooserApps)
        {
            ViewName = CommonDefines.TYPE_NAME_APPS;
        }

        public override void RenderList(JsonData listData)
        {
            ChooserLogger.Log(" RenderList");
            LinearView.Attributes attr = new LinearView.Attributes();
            attr.ListLeftPadding = 64;
            attr.ListRightPadding = 64;
            attr.ItemSpacing = -2;
            attr.GroupSpacing = ListGroupSpacing;
            attr.ItemTopPad = 51;
            attr.PreloadFrontItemSize = 5;
            attr.PreloadBackItemSize = 5;
            attr.ClipOffset = 13;

            attr.GroupDividerURL = ResourcePath + "/1080/vi_section_division.png";
            attr.GroupDividerSize = new Size(DivisionW, DivisionH);
            // When a focus border is drawn, the divider moves down by the border size; with a
            // border size of 4 it sits at 49 instead of 45.
            attr.GroupDividerPosY = (ChooserDefine.ApplyFocusBorder == true) ? 45 + (int)ChooserDefine.FocusBorderSize : 45;

            listView = new LinearViewEx(CommonDefines.LinearType.eLinearApps, attr);
            // CreateDataList returns the first item in one group and, if there is a more entry,
            // puts that entry in a second group.
            listView.DataList = chooserViewModel.CreateDataList(listData);

            listView.AnchorPoint = AnchorPoint.TopLeft;
            listView.Position = new Position(0, 0, 0);
            // Uses the full 1920-pixel width and the 234-pixel content height from CommonDefines.
            listView.Size = new Size(BgWidth, ContentBgHeight);
            listView.CreateBridge();
            listView.Focusable = true;
            listView.StateBounceBackEnable = true;
            listView.Name = "apps-list";
            listView.BackgroundColor = Color.Transparent;
            parentView.Add(listView);
        }
        
    }
}
