/*
 * Builds and runs the main screen of the content browser. RenderView takes the parent view from
 * the navigation info, and InitializeComponents creates a full-window background view. That view
 * holds title, folder-path, content and popup bands, plus the header, the footer, an optional
 * folder path control and a loading indicator. The other lifecycle methods show, hide, resume and
 * destroy those children, and Update switches between the folder path control and a smart view by
 * device type. Two EventMediator subscriptions made in the constructor route hide requests and
 * high-contrast changes back here, and RenderView must run before the other lifecycle calls
 * because they use the children it creates.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;

 
namespace org.tizen.mycontents
{
  /// <summary>
  /// Implements the IBaseView lifecycle, but the visible tree hangs off bgView, which is attached
  /// to the parent view from the navigation info rather than to this object.
  /// </summary>
  public class MainView : View, IBaseView
    {
        #region Variables.
        /// <summary>
        /// Full-window container that every child below is added to; DestroyView detaches it from
        /// the parent and disposes it.
        /// </summary>
        private View bgView;
 
 
        private HeadView headView;
        private FootView footView = null;
        private FolderPathView folderPathView = null;
        /// <summary>
        /// Created only by Update for device types 5 or 6, and destroyed and set back to null there
        /// for any other type, so every use checks it for null.
        /// </summary>
        private SmartView smartView = null;

        /// <summary>
        /// Not created in this class; it arrives through SetContentView and may be null, which
        /// ShowView and HideView allow for.
        /// </summary>
        private ContentViewBase contentView;
        private EditModeView editModeView;

        private ImageView headTitleImage = null;
        private ImageView folderPathImage = null;
        private ImageView bgImage = null;
 
      /// <summary>
      /// Taken from the navigation info in RenderView; rootView holds the same reference for
      /// GetRootView.
      /// </summary>
      private View parentView;
      private Loading   loading;

      private View rootView = null;
        /// <summary>
        /// Plain background strip for the folder path row, separate from folderPathView, the
        /// FolderPathView control that is not built for some device types.
        /// </summary>
        private View folderpathview;
        private View contentBgView;
        private View popupBgView;
        /// <summary>
        /// Scratch buffer overwritten by each GetHighContrast call and read as four Color
        /// components, indices 0 to 3.
        /// </summary>
        private float[] color = new float[4];
      #endregion Variables.

      #region Constructor

      public MainView()
	    {
		    // Paired with the Remove calls in DestroyView; until then a HideMain event hides the
		    // screen and a contrast event recolors it.
		    EventMediator.On(@"HideMain", new _EventHandler(onHideMainView));
            EventMediator.On(@"EventTypeHighcontrastChange", new _EventHandler(onHighcontrastChange));
            
	    }

      #endregion Constructor

      /// <summary>
      /// Null until RenderView receives a non-null viewInfo, then the parent view from the
      /// navigation info.
      /// </summary>
      public View GetRootView()
      {
          return rootView;
      }
        public EditModeView EditModeView
        {
            get { 
                return editModeView; }
            set {
                Logger.E("EditModeView MainView");
                editModeView = value; }
        }
        /// <summary>
        /// Reapplies the background scheme when the contrast setting changes. In high-contrast mode
        /// the artwork images become fully transparent and the backing views take solid colors from
        /// GetHighContrast; otherwise the images return to full opacity. Each block checks its
        /// views for null, so an event arriving before createBGView has run changes nothing.
        /// </summary>
        private void onHighcontrastChange(object o)
        {
            Logger.E("Main view onHighcontrastChange Utility.GetInstance().Ishightcontrast = " + Utility.GetInstance().Ishightcontrast);
            if (Utility.GetInstance().Ishightcontrast){
                if (bgImage != null && bgView != null)
                    {
                    color = Utility.GetInstance().GetHighContrast(@"#000000", 100);

                    bgImage.Opacity = 0.0f;
                   bgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);

                                    }
                if (folderPathImage != null && folderpathview != null)
                {
                    color = Utility.GetInstance().GetHighContrast(@"#252525", 100);

                    folderPathImage.Opacity = 0.0f;
                   folderpathview.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);

                }
                 // The content band has no artwork image, so only its background color changes.
                 if ( contentBgView != null)
                 {
                    color = Utility.GetInstance().GetHighContrast(@"#000000", 100);
                  contentBgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                 }
             
            }
            else{
                // In normal mode one color, requested for #ffffff with a second argument of 0, is
                // computed once and shared by all three views, whereas the high-contrast branch
                // requests a color per view.
                color = Utility.GetInstance().GetHighContrast(@"#ffffff",0);
                if (bgImage != null && bgView != null)
                {
   
                   bgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                    bgImage.Opacity = 1.0f;
                }
                if (folderPathImage != null && folderpathview != null)
                {

                   folderpathview.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                   folderPathImage.Opacity = 1.0f;
                }
                 if ( contentBgView != null)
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
        /// Only replaces the reference; the view is not added to any parent here, and later
        /// ShowView and HideView act on whichever view is currently set.
        /// </summary>
        public void SetContentView(ContentViewBase view)
        {
            contentView = view;
        }

        public FolderPathView GetFolderPathView()
        {
            return folderPathView;
        }

	    /// <summary>
	    /// When viewInfo is null it only logs, so no children are built and MainViewInstance is not
	    /// set.
	    /// </summary>
	    public void  RenderView(ViewInfo viewInfo = null)
        {
            StreamLineLog.Start(11u, Interop.Streamline.AnnotateColor.Red, "MainView.RenderView");
            if (viewInfo != null)
            {
                parentView = viewInfo.navigateViewInfo.ParentView;
                rootView = parentView;
                Logger.E("[MainView]Render MainView!");
                InitializeComponents();
                Logger.E("RenderView Save main view instance");
                // Published only after InitializeComponents returns, so code reading
                // MainViewInstance gets a screen whose children exist.
                Global.GetInstance().MainViewInstance = this;
                StreamLineLog.End(11u);
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }

        /// <summary>
        /// Shows the background, artwork and fixed child controls directly; only the smart view and
        /// the content view are optional and checked for null.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            StreamLineLog.Start(12u, Interop.Streamline.AnnotateColor.Red, "MainView.ShowView");

            Logger.E("[MainView]ShowView!");
            bgView.Show();
            bgImage.Show();
            headTitleImage.Show();
            folderPathImage.Show();
            headView.ShowView();
            footView.ShowView();
            folderPathView.ShowView();
            Logger.E("[MainView]ShowView main bg view!");

           if (smartView != null)
                smartView.ShowView();

            if (contentView != null)
            {
                Logger.E("[MainView]contentView!= null");
                contentView.ShowView();
                if (contentView.GetNoContentTxt() != null)
                contentView.GetNoContentTxt().Show();
            }
            StreamLineLog.End(12u);
        }
        private void onHideMainView(object o)
        {
            HideView();
            
        }

        /// <summary>
        /// Hides the title and folder images and the child controls, but leaves bgView and bgImage
        /// visible; the content view's grid and empty-state text are hidden individually.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
	    {
            Logger.E("[MainView]HideView hide all!");
    
            headTitleImage.Hide();
            folderPathImage.Hide();
            headView.HideView();
            footView.HideView();
            folderPathView.HideView();
            if (smartView != null)
                smartView.HideView();

            if (contentView != null)
            {
                if (contentView.GetGridList() != null)
                    contentView.GetGridList().Hide();
                if (contentView.GetNoContentTxt() != null)
                    contentView.GetNoContentTxt().Hide();
            }
              // Records the off status through WriteMycontentStatus after the children are hidden.
              Utility.GetInstance().WriteMycontentStatus("off");
        }

	    /// <summary>
	    /// Unsubscribes both events, then removes bgView from the parent before disposing it.
	    /// </summary>
	    public void  DestroyView(ViewInfo viewInfo = null)   
	    {
            Logger.E("[MainView]DestroyView!");
		    EventMediator.Remove(@"HideMain",new _EventHandler(onHideMainView));
            EventMediator.Remove(@"EventTypeHighcontrastChange",new _EventHandler(onHighcontrastChange));
            parentView.Remove(bgView);
            bgView.Dispose();
	    }

	    /// <summary>
	    /// Restores focus to the widget recorded in the navigation info by triggering SetFocus with
	    /// the same ID. Only the four IDs checked below are forwarded; any other value, including
	    /// the empty default used when viewInfo is null, only logs. For example, a focusWidgetID of
	    /// SortBy triggers SetFocus with SortBy.
	    /// </summary>
	    public void  ResumeView(ViewInfo viewInfo = null)                         
        {
            Logger.E("[MainView]ResumeView!");
          String focusId = "";
            if (viewInfo != null)
                   focusId = viewInfo.currentViewInfo.focusWidgetID;
	     
            if (focusId.Equals("FilterBy"))
            {
                EventMediator.Trigger(@"SetFocus", "FilterBy"); 
            }
            else if (focusId.Equals("SortBy"))
            {
                EventMediator.Trigger(@"SetFocus", "SortBy"); 
            } 
            else if (focusId.Equals("Options"))
            {
                EventMediator.Trigger(@"SetFocus", "Options"); 
                
            }
                else if (focusId.Equals("ContentGridList"))
                {
                EventMediator.Trigger(@"SetFocus", "ContentGridList"); 
            }
            else
                Logger.E("focusId is null");
        }

	    public void  PauseView(ViewInfo viewInfo = null)                          
        {
           Logger.E("[MainView]PauseView!");
        }

	    /// <summary>
	    /// Acts only when status is 1. It refreshes the header text and memory info and resets the
	    /// folder path. For device types 5 or 6 it then clears and hides the folder path and
	    /// creates the smart view if it is absent; for other types it destroys any existing smart
	    /// view. The footer buttons are updated last for the device type read from LaunchParamters.
	    /// </summary>
	    public void  Update(int status)  
	    {
          // Keeps its value of 0 only when status is not 1, and then nothing reads it.
          int deviceType = 0;
	    if (status == 1)
	    {
	        Logger.E("[MainView]Update");
	        deviceType = LaunchParamters.GetInstance().DeviceType;
	        headView.UpdateHeaderText();
	        headView.UpdateDeviceMemoryInfor();
            folderPathView.ResetAllPath();
            if (deviceType == 5 || deviceType == 6 )
            {
               folderPathView.clearAllPath();

                folderPathView.HideView();

                if (smartView == null)
                    createSmartView();
       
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
            footView.UpdateButton(deviceType, true);
	    }
	  }  
        /// <summary>
        /// The background is built first because the header, footer, folder path control and
        /// loading indicator are all added to bgView.
        /// </summary>
        public void InitializeComponents()
        {
            Logger.E("[MainView]InitializeComponents!");
            createBGView();
            createHeadView();
            createFootView();
            Logger.E("[MainView]InitializeComponents!  CreateFolderPathView");

            // Device types 5 and 6 get no FolderPathView here, so folderPathView stays null for
            // them; Update builds a smart view for those types instead.
            if (LaunchParamters.GetInstance().DeviceType == 6 ||
                LaunchParamters.GetInstance().DeviceType == 5)
            {
            }
            else
            {
                 CreateFolderPathView();
            }


             Logger.E("[MainView]InitializeComponents!  renderLoading");

             renderLoading();
            Logger.E("[MainView]InitializeComponents!  end");
        }

	    /// <summary>
	    /// Lays out fixed bands inside the full-window container. The title image is 120 pixels
	    /// high at the top, and the folder path strip is 78 pixels high from y 120 down to y 198.
	    /// The content band is 710 pixels high starting at y 200, and the popup layer covers the
	    /// whole window.
	    /// </summary>
	    private void createBGView()
	    {
		   StreamLineLog.Start(13u, Interop.Streamline.AnnotateColor.Red, "MainView.CreateBGView");

		    bgView = new View();

            bgView.Size2D = new Size2D(Global.WINDOW_WIDTH,Global.WINDOW_HEIGHT);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Position = new Position((float)0.0,(float)0.0,(float)0.0);
            parentView.Add(bgView);

           
            // Base color set from the contrast flag; in high-contrast mode the block at the end
            // replaces it with a GetHighContrast color.
            if (Utility.GetInstance().Ishightcontrast)
            {
                bgView.BackgroundColor = Color.Black;
            }
            else
                bgView.BackgroundColor = Color.White;
            String filePath = ResourceController.GetBrowserImagePath() + "bg/mc_bg.png";
            // Lite builds swap each artwork file for its lite variant; every path is the browser
            // image directory plus a relative name under bg.
            if (Utility.GetInstance().GetTizenLiteFlag())
                filePath = ResourceController.GetBrowserImagePath() + "bg/mc_lite_main_bg.png";
            bgImage = new ImageView(filePath);
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            bgImage.HeightResizePolicy = ResizePolicyType.FillToParent;
            bgImage.Opacity = 1.0f;
            bgView.Add(bgImage);
            String titlefilePath = ResourceController.GetBrowserImagePath() + "bg/mc_title_bg.png";
            if (Utility.GetInstance().GetTizenLiteFlag())
                titlefilePath = ResourceController.GetBrowserImagePath() + "bg/mc_lite_header01_bg.png";
                //title bg
            headTitleImage = new ImageView(titlefilePath);
            headTitleImage.Size2D = new Size2D(Global.WINDOW_WIDTH, 120);
            headTitleImage.Position = new Position(0, 0, 0);
            headTitleImage.PivotPoint = PivotPoint.TopLeft;
            headTitleImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            bgView.Add(headTitleImage);

            folderpathview = new View();
            folderpathview.Size2D = new Size2D(Global.WINDOW_WIDTH, 78);
            folderpathview.Position = new Position(0f, 120f, 0f);
            folderpathview.PivotPoint = PivotPoint.TopLeft;
            folderpathview.ParentOrigin = ParentOrigin.TopLeft;
            bgView.Add(folderpathview);
            String shadowfilePath = ResourceController.GetBrowserImagePath() + "bg/mc_shadow_titlebar.png";
            if (Utility.GetInstance().GetTizenLiteFlag())
                shadowfilePath = ResourceController.GetBrowserImagePath() + "bg/mc_lite_header02_bg.png";
            //folder bg
            folderPathImage = new ImageView(shadowfilePath);
            folderPathImage.Size2D = new Size2D(Global.WINDOW_WIDTH, 78);
            folderPathImage.Position = new Position(0, 0, 0);
            folderPathImage.PivotPoint = PivotPoint.TopLeft;
            folderPathImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            folderPathImage.Opacity = 1.0f;
            folderpathview.Add(folderPathImage);

            contentBgView = new View();
            contentBgView.Size2D = new Size2D(Global.WINDOW_WIDTH, 710);
            contentBgView.Position = new Position(0f, 200f, 0f);
            contentBgView.PivotPoint = PivotPoint.TopLeft;
            contentBgView.ParentOrigin = PivotPoint.TopLeft;
            bgView.Add(contentBgView);

            popupBgView = new View();
            popupBgView.Size2D = new Size2D(Global.WINDOW_WIDTH, Global.WINDOW_HEIGHT);
            popupBgView.Position = new Position(0f, 0f, 0f);
            popupBgView.PivotPoint = PivotPoint.TopLeft;
            popupBgView.ParentOrigin = PivotPoint.TopLeft;
            bgView.Add(popupBgView);
            // Raised above the bands already added to bgView, so content placed on this layer sits
            // over them.
            popupBgView.RaiseToTop();

            Logger.E("MainView highContrast = " + Utility.GetInstance().Ishightcontrast);
                // Same high-contrast scheme as onHighcontrastChange, applied once at build time;
                // no null checks are needed because every view here was just created.
                if (Utility.GetInstance().Ishightcontrast)
                {
                    color = Utility.GetInstance().GetHighContrast(@"#000000", 100);

                    bgImage.Opacity = 0.0f;
                    bgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);

                    color = Utility.GetInstance().GetHighContrast(@"#252525", 100);

                    folderPathImage.Opacity = 0.0f;
                    folderpathview.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);

                    color = Utility.GetInstance().GetHighContrast(@"#000000", 100);

                    contentBgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }

        StreamLineLog.End(13u);

	    }

	    private  void createHeadView()
	    {
		    StreamLineLog.Start(14u, Interop.Streamline.AnnotateColor.Red, "MainView.CreateHeadView");
            // HeadView is given bgView in its constructor and is also added to it as a child.
            headView = new HeadView(bgView);
		    headView.RenderView();  
            bgView.Add(headView);
		    StreamLineLog.End(14u);
	    }
	

    private void createFootView()
	{
		StreamLineLog.Start(15u, Interop.Streamline.AnnotateColor.Red, "MainView.CreateFootView");
        // FootView receives this MainView and renders buttons for the device type from
        // LaunchParamters.
        footView = new FootView(this);
		footView.RenderView(LaunchParamters.GetInstance().DeviceType);  
        bgView.Add(footView);
		StreamLineLog.End(15u);
	}
        private void CreateFolderPathView()
        {
            StreamLineLog.Start(16u, Interop.Streamline.AnnotateColor.Red, "MainView.CreateFolderPathView");
            folderPathView = new FolderPathView(bgView);
            folderPathView.RenderView();
            bgView.Add(folderPathView);
            StreamLineLog.End(16u);
        }

        /// <summary>
        /// The smart view is given bgView but is not added to it here, and this builder has no
        /// StreamLineLog section.
        /// </summary>
        private void createSmartView()
        {
            smartView = new SmartView(bgView);
            smartView.RenderView();
        }
        private void renderLoading()
        {
            StreamLineLog.Start(17u, Interop.Streamline.AnnotateColor.Red, "MainView.renderLoading");
            // A 100 by 100 indicator at x 910, y 490, shown as soon as it is created, so the first
            // screen starts with it visible.
            loading = new Loading("C_Loading_WhiteLarge");
           loading.Size2D = new Size2D(100, 100);
            loading.ParentOrigin =  ParentOrigin.TopLeft;
            loading.PivotPoint =  PivotPoint.TopLeft;
            loading.Position = new Position((float)910.0,(float)490.0,(float)0.0);
            bgView.Add(loading);

            loading.Show();
            StreamLineLog.End(17u);
        }

      /// <summary>
      /// Clears SAF focus before showing and playing the indicator; does nothing when renderLoading
      /// has not run.
      /// </summary>
      public void showLoading()
      {
          Logger.E("[MainView.cs] showLoading !!");
    if (loading != null)
    {
Logger.E(" [MainView]clear focus when show loading");
        SAFFocusMgr.GetInstance().ClearFocus();
  loading.Show();
      loading.Play();
      
    }
      }
      /// <summary>
      /// Counterpart to showLoading; it hides and stops the indicator but does not restore the
      /// focus that showLoading cleared.
      /// </summary>
      public void hideLoading()
      {
         Logger.E("[MainView.cs] hideLoading !!");
                loading.Hide();
      loading.Stop();
      }

    }
}
