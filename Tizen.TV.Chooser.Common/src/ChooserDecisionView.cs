/*
 * Creates the decision chooser's list like the channel one, but of the decision type, with no
 * right padding and no group divider, and placed at x 300. The list measures 1920 by 234 px, gets
 * its data list from the view model and is added to parentView.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.Chooser.Common
{
    class ChooserDecisionView : ChooserBaseView
    {
        public ChooserDecisionView(Tizen.NUI.BaseComponents.View bgView) : base(bgView, CommonDefines.ChooserType.eChooserDecision)
        {
            ViewName = "decision";
        }

        public override void RenderList(LitJson.JsonData listData)
        {
            ChooserLogger.Log(" RenderList");

            // create list
            LinearView.Attributes attr = new LinearView.Attributes();

            attr.ListLeftPadding = 64;
            attr.ListRightPadding = 0;
            attr.ItemSpacing = -2;      //overlap 2 pixel
            attr.GroupSpacing = 50;
            attr.ItemTopPad = 51;
            attr.PreloadFrontItemSize = 2;
            attr.PreloadBackItemSize = 2;
            attr.ClipOffset = 13;

            listView = new LinearViewEx(CommonDefines.LinearType.eLinearDecision, attr);
            listView.DataList = chooserViewModel.CreateDataList(listData);

            listView.AnchorPoint = AnchorPoint.TopLeft;
            // ini setting
            listView.Position = new Position(300, 0, 0);
            listView.Size = new Size(1920, 234, 0);
            listView.CreateBridge();

            listView.Focusable = true;
            listView.StateBounceBackEnable = true;
            listView.Name = "decision-list";
            listView.BackgroundColor = Color.Transparent;

            parentView.Add(listView);
        }
    }
}
