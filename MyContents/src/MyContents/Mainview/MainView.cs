/*
 * MainView builds and hosts the main screen inside a parent view that RenderView takes from its
 * ViewInfo. That parent gets one full-window container, bgView, which holds the background and
 * title images, a folder-path strip, a content area, a popup layer, the header and footer
 * subviews, an optional folder-path widget and a loading indicator. EventMediator handlers
 * registered in the constructor hide or show the screen and switch it between normal and
 * high-contrast colours. RenderView must run first with a non-null ViewInfo, because ShowView,
 * Update, the hide handler and DestroyView use the created views directly. Update swaps between a
 * folder-path layout and a SmartView layout depending on the device type.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using MyContents.Common;
using static MyContents.Common.Interop.Streamline;
using MyContents.Browser;

namespace MyContents.Mainview
{
    /**
   * MainView class is the entry of MyContent and host all views when my content is
   * launched
   */
    public class MainView : View, IBaseView
    {
        /// <summary>
        /// Root container for everything MainView draws. It is added to parentView in createBGView,
        /// and DestroyView removes it from there and disposes it.
        /// </summary>
        private View bgView;
        private HeadView headView;
        private FootView footView;
        /// <summary>
        /// Stays null for the smart-view device types, because InitializeComponents skips
        /// CreateFolderPathView for them; this is why its calls use the null-conditional operator.
        /// </summary>
        private FolderPathView folderPathView;
        private SmartView smartView;
        private ContentViewBase contentView;
        private EditModeView editModeView;

        private ImageView headTitleImage;
        private ImageView folderPathImage;
        private ImageView bgImage;
        private View parentView;
        private Loading loading;
        private View rootView;
        /// <summary>
        /// A plain strip that holds folderPathImage, separate from the folderPathView widget
        /// declared above; high-contrast mode recolours this strip.
        /// </summary>
        private View folderpathview;
        private View contentBgView;
        private View popupBgView;
        /// <summary>
        /// Scratch RGBA array that holds the result of GetHighContrast; it is reassigned before
        /// each read, so the initial empty array is never used for a colour.
        /// </summary>
        private float[] color = new float[4];

        /**
      * constructor of MainView
      */
        public MainView()
        {
            // The handlers act on views that RenderView creates; the high-contrast handler
            // null-checks them, the hide and show handlers do not.
            EventMediator.On("HideMain", onHideMainView);
            EventMediator.On("ShowMain", onShowMainView);
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
        }
        /// <summary>
        /// Holds the parent view passed to RenderView, so this returns null until RenderView has
        /// run with a ViewInfo.
        /// </summary>
        public View GetRootView()
        {
            return rootView;
        }

        /// <summary>
        /// MainView only stores this value; nothing here creates it or reads it.
        /// </summary>
        public EditModeView EditModeView
        {
            get { return editModeView; }
            set
            {
                Logger.E("EditModeView MainView");
                editModeView = value;
            }
        }

        /// <summary>
        /// In high contrast, the background images get opacity 0 and their containers are painted
        /// with colours from GetHighContrast: black at 100 for the page and content area, "#252525"
        /// for the folder strip. Otherwise a single colour, from "#ffffff" with 0, is applied to
        /// all three containers and the images get opacity 1 again. Each block is null-checked, so
        /// an event that arrives before RenderView changes nothing.
        /// </summary>
        private void onHighcontrastChange(Object o)
        {
            Logger.E("Main view onHighcontrastChange Utility.GetInstance().Ishightcontrast = " +
                     MyContentsUtility.GetInstance().Ishightcontrast);
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                if (bgImage != null && bgView != null)
                {
                    color = MyContentsUtility.GetInstance().GetHighContrast("#000000", 100);
                    bgImage.Opacity = 0;
                    bgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (folderPathImage != null && folderpathview != null)
                {
                    color = MyContentsUtility.GetInstance().GetHighContrast("#252525", 100);
                    folderPathImage.Opacity = 0;
                    folderpathview.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (contentBgView != null)
                {
                    color = MyContentsUtility.GetInstance().GetHighContrast("#000000", 100);
                    contentBgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
            else
            {
                color = MyContentsUtility.GetInstance().GetHighContrast("#ffffff", 0);
                if (bgImage != null && bgView != null)
                {
                    bgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                    bgImage.Opacity = 1;
                }

                if (folderPathImage != null && folderpathview != null)
                {
                    folderpathview.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                    folderPathImage.Opacity = 1;
                }

                if (contentBgView != null)
                {
                    contentBgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
        }

        public HeadView GetHeadView()
        {
            return headView;
        }

        public View GetBgView()
        {
            return bgView;
        }

        public View GetContentBgView()
        {
            return contentBgView;
        }

        public View GetPopupBgView()
        {
            return popupBgView;
        }

        public FootView GetFootView()
        {
            return footView;
        }

        public SmartView GetSmartView()
        {
            return smartView;
        }

        public ContentViewBase GetContentView()
        {
            return contentView;
        }

        /// <summary>
        /// contentView is never built inside MainView; whoever creates the content view hands it in
        /// here, and ShowView and the hide handler then use it.
        /// </summary>
        public void SetContentView(ContentViewBase view)
        {
            contentView = view;
        }

        public FolderPathView GetFolderPathView()
        {
            return folderPathView;
        }

        /** IBaseView implementation */
        public void RenderView(ViewInfo viewInfo = null)
        {
            // Each StreamLineLog.Start id (11 to 17 in this class) is paired with an End of the
            // same id.
            StreamLineLog.Start(11, AnnotateColor.Red, "MainView.RenderView");

            // Add other child views to parent(bgview)
            if (viewInfo != null)
            {
                // parentView is later cast to Container in createBGView and DestroyView, so it
                // must be a Container.
                parentView = viewInfo.navigateViewInfo.ParentView;
                rootView = parentView;
                Logger.E("[MainView]Render MainView!");

                InitializeComponents();
                Logger.E("RenderView Save main view instance");
                // The instance is published globally only after all components exist, so code that
                // fetches it through Global finds the subviews already built.
                Global.GetInstance().MainViewInstance = this;
                StreamLineLog.End(11);
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }

        /// <summary>
        /// Needs RenderView to have run with a non-null ViewInfo first; headView and footView
        /// are used without null checks. folderPathView, smartView and contentView are optional and
        /// are checked.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            StreamLineLog.Start(12, AnnotateColor.Red, "MainView.ShowView");
            Logger.E("[MainView]ShowView!");
            bgView.Show();
            bgImage.Show();
            headTitleImage.Show();
            folderPathImage.Show();
            headView.ShowView();
            footView.ShowView();
            folderPathView?.ShowView();
            Logger.E("[MainView]ShowView main bg view!");

            if (smartView != null)
            {
                smartView.ShowView();
            }

            if (contentView != null)
            {
                Logger.E("[MainView]contentView!= null");
                contentView.ShowView();
                // GetNoContentTxt is checked for null before Show, because the content view may
                // not have created its no-content text.
                if (contentView.GetNoContentTxt() != null)
                {
                    contentView.GetNoContentTxt().Show();
                }
            }

            StreamLineLog.End(12);
        }

        private void onShowMainView(Object o)
        {
            ShowView();
        }

        /// <summary>
        /// Hides the title and folder-path images and the header, footer, folder-path and smart
        /// subviews, but bgView and bgImage stay visible. For the content view only the grid list
        /// and the no-content text are hidden. It then writes an "off" status with the launch
        /// device's name and type value.
        /// </summary>
        private void onHideMainView(Object o)
        {
            Logger.E("[MainView]HideView hide all!");
            headTitleImage.Hide();
            folderPathImage.Hide();
            headView.HideView();
            footView.HideView();
            folderPathView?.HideView();
            if (smartView != null)
            {
                smartView.HideView();
            }

            if (contentView != null)
            {
                if (contentView.GetGridList() != null)
                {
                    contentView.GetGridList().Hide();
                }

                if (contentView.GetNoContentTxt() != null)
                {
                    contentView.GetNoContentTxt().Hide();
                }
            }

            // Runs after the views are hidden, and whether or not contentView exists.
            MyContentsUtility.GetInstance().WriteMycontentStatus("off",
                LaunchParamters.GetInstance().DeviceName,
                LaunchParamters.GetInstance().DeviceTypeValue);
        }

        /// <summary>
        /// Only logs. The actual hiding is done by the HideMain event handler.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[MainView]HideView hide all!");
        }

        /// <summary>
        /// Unsubscribes HideMain and the high-contrast handler, then detaches bgView from the
        /// parent and disposes it; every later call that touches bgView or its children needs a
        /// fresh RenderView.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[MainView]DestroyView!");
            EventMediator.Remove("HideMain", onHideMainView);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            ((Container)parentView).Remove(bgView);
            bgView.Dispose();
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[MainView]ResumeView!");
            // Starts as an empty string so that a null viewInfo falls through to the last branch.
            // For example, focusWidgetID "SortBy" triggers SetFocus with "SortBy", and any id
            // outside the four listed sets no focus.
            string focusId = "";
            if (viewInfo != null)
            {
                focusId = viewInfo.currentViewInfo.focusWidgetID;
            }

            if (focusId.Equals("FilterBy"))
            {
                EventMediator.Trigger("SetFocus", "FilterBy");
            }
            else if (focusId.Equals("SortBy"))
            {
                EventMediator.Trigger("SetFocus", "SortBy");
            }
            else if (focusId.Equals("Options"))
            {
                EventMediator.Trigger("SetFocus", "Options");
            }
            else if (focusId.Equals("ContentGridList"))
            {
                EventMediator.Trigger("SetFocus", "ContentGridList");
            }
            else
            {
                Logger.E("focusId is null");
            }
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[MainView]PauseView!");
        }

        /** IBaseView implementation */
        public void Update(int status)
        {
            // Only status 1 does anything; every other value is ignored.
            if (status == 1)
            {
                Logger.E("[MainView]Update");
                // The device type is read when Update is called, so the layout follows the current
                // launch parameters rather than those seen in InitializeComponents.
                int estatus = LaunchParamters.GetInstance().DeviceType;
                headView.UpdateHeaderText();
                headView.UpdateDeviceMemoryInfor();

                // ResetAllPath runs for every device type before the branch; folderPathView
                // may be null here when launched with types 5 and 6.
                folderPathView?.ResetAllPath();
                // For types 5 and 6, the folder path is cleared and hidden and a SmartView is
                // created once if none exists. Every other type destroys any existing SmartView
                // and sets the field back to null, so the next smart-view update builds a new one.
                if (estatus == 5 ||
                    estatus == 6)
                {
                    folderPathView?.clearAllPath();
                    folderPathView?.HideView();
                    if (smartView == null)
                    {
                        // Unlike the header and footer, the SmartView is not added to bgView here;
                        // it only receives bgView through its constructor.
                        createSmartView();
                    }
                }
                else
                {
                    if (smartView != null)
                    {
                        smartView.DestroyView();
                        smartView = null;
                    }
                }

                Logger.E("[MainView]Update to reset button");
                // The footer buttons are rebuilt for the same device type that chose the layout
                // above.
                footView.UpdateButton(estatus, true);
            }
        }

        public void InitializeComponents()
        {
            Logger.E("[MainView]InitializeComponents!");

            // The background must come first, because every later view is added to bgView.
            createBGView();
            createHeadView();
            createFootView();
            Logger.E("[MainView]InitializeComponents!  CreateFolderPathView");
            // The two smart-view device types get no folder-path widget, so folderPathView remains
            // null for them.
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW ||
                LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW)
            {
            }
            else
            {
                CreateFolderPathView();
            }

            Logger.E("[MainView]InitializeComponents!  renderLoading");
            // The loading indicator is created last and shown immediately.
            renderLoading();
            Logger.E("[MainView]InitializeComponents!  end");
        }

        private void createBGView()
        {
            StreamLineLog.Start(13, AnnotateColor.Red, "MainView.CreateBGView");
            // Vertical layout used below: title image from 0 to 120, folder strip from 120 to 198
            // (78 tall), content area from 200 to 910 (710 tall), and a popup layer covering the
            // whole window.
            bgView = new View();
            bgView.Size2D = new Size2D(Global.WINDOW_WIDTH, Global.WINDOW_HEIGHT);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Position = new Position(0, 0, 0);
            ((Container)parentView).Add(bgView);
            // This initial black or white is overwritten at the end of this method by the
            // high-contrast colours when high contrast is on.
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                bgView.BackgroundColor = Color.Black;
            }
            else
            {
                bgView.BackgroundColor = Color.White;
            }

            // When the Tizen lite flag is set, each of the three images in this method is swapped
            // for its lite variant.
            string path1 = ResourceController.GetBrowserImagePath() +
                           "bg/mc_bg.png";
            if (MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                path1 = ResourceController.GetBrowserImagePath() +
                        "bg/mc_lite_main_bg.png";
            }

            bgImage = new ImageView(path1);
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            bgImage.HeightResizePolicy = ResizePolicyType.FillToParent;
            bgImage.Opacity = 1;
            bgView.Add(bgImage);
            string path2 = ResourceController.GetBrowserImagePath() +
                           "bg/mc_title_bg.png";

            if (MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                path2 = ResourceController.GetBrowserImagePath() +
                        "bg/mc_lite_header01_bg.png";
            }

            headTitleImage = new ImageView(path2);
            headTitleImage.Size2D = new Size2D(Global.WINDOW_WIDTH, 120);
            headTitleImage.Position = new Position(0, 0, 0);
            headTitleImage.PivotPoint = PivotPoint.TopLeft;
            headTitleImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            bgView.Add(headTitleImage);

            // folderPathImage fills this strip, so the strip's own background colour matters only
            // when the image is made transparent in high contrast.
            folderpathview = new View();
            folderpathview.Size2D = new Size2D(Global.WINDOW_WIDTH, 78);
            folderpathview.Position = new Position(0, 120, 0);
            folderpathview.PivotPoint = PivotPoint.TopLeft;
            folderpathview.ParentOrigin = ParentOrigin.TopLeft;
            bgView.Add(folderpathview);

            string path3 = ResourceController.GetBrowserImagePath() +
                           "bg/mc_shadow_titlebar.png";
            if (MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                path3 = ResourceController.GetBrowserImagePath() +
                        "bg/mc_lite_header02_bg.png";
            }

            folderPathImage = new ImageView(path3);
            folderPathImage.Size2D = new Size2D(Global.WINDOW_WIDTH, 78);
            folderPathImage.Position = new Position(0, 0, 0);
            folderPathImage.PivotPoint = PivotPoint.TopLeft;
            folderPathImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            folderPathImage.Opacity = 1;
            folderpathview.Add(folderPathImage);

            contentBgView = new View();
            contentBgView.Size2D = new Size2D(Global.WINDOW_WIDTH, 710);
            contentBgView.Position = new Position(0, 200, 0);
            contentBgView.PivotPoint = PivotPoint.TopLeft;
            contentBgView.ParentOrigin = PivotPoint.TopLeft;
            bgView.Add(contentBgView);


            // Full-window layer raised to the top when it is created; callers get it through
            // GetPopupBgView.
            popupBgView = new View();
            popupBgView.Size2D = new Size2D(Global.WINDOW_WIDTH, Global.WINDOW_HEIGHT);
            popupBgView.Position = new Position(0, 0, 0);
            popupBgView.PivotPoint = PivotPoint.TopLeft;
            popupBgView.ParentOrigin = PivotPoint.TopLeft;
            bgView.Add(popupBgView);
            popupBgView.RaiseToTop();


            Logger.E("MainView highContrast = " + MyContentsUtility.GetInstance().Ishightcontrast);
            // Applies the same colours as the high-contrast branch of onHighcontrastChange, so a
            // launch in high contrast matches a later switch into it.
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetHighContrast("#000000", 100);
                bgImage.Opacity = 0;
                bgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);

                color = MyContentsUtility.GetInstance().GetHighContrast("#252525", 100);
                folderPathImage.Opacity = 0;
                folderpathview.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);

                color = MyContentsUtility.GetInstance().GetHighContrast("#000000", 100);
                contentBgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }

            StreamLineLog.End(13);
        }

        private void createHeadView()
        {
            StreamLineLog.Start(14, AnnotateColor.Red, "MainView.CreateHeadView");
            // HeadView receives bgView in its constructor and is also added to bgView as a child.
            headView = new HeadView(bgView);
            headView.RenderView();
            bgView.Add(headView);
            StreamLineLog.End(14);
        }

        private void createFootView()
        {
            StreamLineLog.Start(15, AnnotateColor.Red, "MainView.CreateFootView");
            // FootView gets this MainView, not bgView, and is rendered for the launch device type.
            footView = new FootView(this);
            footView.RenderView(LaunchParamters.GetInstance().DeviceType);
            bgView.Add(footView);
            StreamLineLog.End(15);
        }

        private void CreateFolderPathView()
        {
            StreamLineLog.Start(16, AnnotateColor.Red, "MainView.CreateFolderPathView");
            folderPathView = new FolderPathView(bgView);
            folderPathView.RenderView();
            bgView.Add(folderPathView);
            StreamLineLog.End(16);
        }

        private void createSmartView()
        {
            smartView = new SmartView(bgView);
            smartView.RenderView();
        }

        private void renderLoading()
        {
            StreamLineLog.Start(17, AnnotateColor.Red, "MainView.renderLoading");
            loading = new Loading("C_Loading_WhiteLarge");
            loading.Size2D = new Size2D(100, 100);
            loading.ParentOrigin = ParentOrigin.TopLeft;
            loading.PivotPoint = PivotPoint.TopLeft;
            // A 100 by 100 indicator with its top-left corner at (910, 490) has its centre at
            // (960, 540).
            loading.Position = new Position(910, 490, 0);
            bgView.Add(loading);
            loading.Show();
            StreamLineLog.End(17);
        }

        /// <summary>
        /// Does nothing if renderLoading has not run. By default it clears SAF focus before showing
        /// and playing the animation; passing false keeps the current focus.
        /// </summary>
        public void showLoading(bool clearFocus = true)
        {
            Logger.E("[MainView.cs] showLoading !!");
            if (loading != null)
            {
                if (clearFocus)
                {
                    Logger.E(" [MainView]clear focus when show loading");
                    SAFFocusMgr.GetInstance().ClearFocus();
                }

                loading.Show();
                loading.Play();
            }
        }

        /// <summary>
        /// Unlike showLoading, this does not check loading for null, so it needs
        /// InitializeComponents to have run.
        /// </summary>
        public void hideLoading()
        {
            Logger.E("[MainView.cs] hideLoading !!");
            loading.Hide();
            loading.Stop();
        }
    }
}
