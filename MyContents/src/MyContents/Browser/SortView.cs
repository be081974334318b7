using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using static Tizen.TV.NUI.ListView;
using MyContents.Common;

namespace MyContents.Browser
{
    /// <summary>
    /// The sort popup the foot's "Sort by" button opens (ViewName.VIEW_SORT): the sort kinds of
    /// OptionText above the button, focus and selection on the current one. Picking another raises
    /// SortChange (the foot's label and the content view's new request) and closes the popup, as
    /// FilterByView does for the filters.
    /// </summary>
    public class SortView : IBaseView
    {
        private View parentView;
        private View bgView;
        private View sortbgView;
        private SAFOptionList optList;
        private DelegateCommand optionListClickedCmd;
        private string[] sortByText;
        private int sortByLastIndex = 0;

        public SortView()
        {
            Logger.E("[SortView!]");
            EventMediator.On("HidePopup", new _EventHandler(onHidePopup));
        }

        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[SortView!] RenderView");
            if (null == viewInfo)
            {
                Logger.E("[SortView] viewInfo is null");
                return;
            }
            SubListInfo osd = (SubListInfo)viewInfo.navigateViewInfo.Parameter;
            sortByLastIndex = osd.sortByLastIndex;
            parentView = viewInfo.navigateViewInfo.ParentView;
            parentView.RaiseToTop();
            sortByText = OptionText.GetInstance().getSortText();

            bgView = new View();
            bgView.Size2D = new Size2D(OSDDefines.SCREEN_W, 1080);
            bgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.2f);
            parentView.Add(bgView);
            bgView.RaiseToTop();

            // Above the sort button, the second of the foot's buttons (365 to the right of the filter's popup).
            int x = 746 + 365 + 2;
            sortbgView = new View();
            sortbgView.Size2D = new Size2D(360, 80 * sortByText.Length + 40 + 15);
            sortbgView.Position = new Position(Global.GetInstance().IsReversed ? OSDDefines.SCREEN_W - 360 - x - 15 : x, 960 - 80 * sortByText.Length - 40 - 9, 0);
            bgView.Add(sortbgView);

            optList = new SAFOptionList("C_ListOption_White")
            {
                Name = "OptionList",
                Size2D = new Size2D(356, 80 * sortByText.Length + 40 + 15),
                PivotPoint = PivotPoint.TopLeft,
            };
            optList.ItemHeight = 80;
            sortbgView.Add(optList);
            foreach (string text in sortByText)
            {
                optList.AddData(text, null, null);
            }
            optList.Show();
            optList.Focusable = true;
            optList.lastFocusIndex = sortByLastIndex;
            optList.SelectItemIndex = sortByLastIndex;
            optionListClickedCmd = new DelegateCommand();
            optionListClickedCmd.ExecuteAction = onOptionListKeyPressed;
            optList.BindCommand(optionListClickedCmd);
            optList.KeyPressedEvent += onKeyPressedEvent;
            optList.EnlargeType = EnlargeType.All;
            optList.RaiseToTop();
            SAFFocusMgr.GetInstance().SetFocus(optList);
            ShowView(viewInfo);
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            bgView.Show();
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            optList.Hide();
            bgView.Hide();
        }

        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[SortView] DestroyView!");
            EventMediator.Remove("HidePopup", new _EventHandler(onHidePopup));
            sortbgView.Remove(optList);
            optList.Dispose();
            optList = null;
            bgView.Remove(sortbgView);
            sortbgView.Dispose();
            parentView.Remove(bgView);
            bgView.Dispose();
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
        }

        private void onKeyPressedEvent(object sender, Key e)
        {
            if (e.KeyPressedName.Equals("XF86Back"))
            {
                Router.GetInstance().Back();
            }
        }

        private void onOptionListKeyPressed(object source, CommandEventArgs e)
        {
            var list = source as SAFOptionList;
            if (list == null)
            {
                return;
            }
            int index = list.FocusItemIndex;
            Logger.I("[SortView] list item click index: " + index + " sort by: " + sortByText[index]);
            Router.GetInstance().Back();
            if (index != sortByLastIndex)
            {
                EventMediator.Trigger("SortChange", index);
            }
            Tts.Play(TextResources.TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE.Replace("{0}", sortByText[index] + ", " + TextResources.TextResources.Resources.TV_SID_SORT_BY + ", " + sortByText[index]));
        }

        private void onHidePopup(object o)
        {
            if (optList != null)
            {
                Router.GetInstance().Back();
            }
        }
    }
}
