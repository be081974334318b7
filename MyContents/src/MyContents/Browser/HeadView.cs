/*
 * Builds and drives the header strip of the browser: a title bar showing the launch device name
 * and, when the HD support flag is set, a progress bar with four labels for the current device's
 * used and free storage, plus a loading spinner created on first use. The constructor subscribes
 * to high-contrast and partial-loading events through EventMediator, and DestroyView removes those
 * subscriptions. RenderView must run before SetHeaderTitle, ShowView, HideView or a
 * partial-loading event, because those use titleView without creating it. Storage data reaches
 * onUpdateDeviceMemory either from the DeviceProvider listener or from UpdateDeviceMemoryInfor; it
 * is filtered there, turned into percentages and text by calcDeviceMemory, and then revealed by
 * showDeviceMemory.
 */
using System;
using System.Collections.Generic ;
using Tizen.NUI;
using Math = System.Math;
using MyContents.Common;
using Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    /// <summary>
    /// Header component whose visible content lives in titleView, a child added to the parent
    /// passed at construction rather than to this view itself.
    /// </summary>
    public class HeadView : Tizen.NUI.BaseComponents.View
    {
        /// <summary>
        /// Spinner created lazily by createPartialLoading on the first ShowPartialLoading event; it
        /// stays null until then.
        /// </summary>
        Tizen.TV.NUI.Loading loading;
        Tizen.NUI.BaseComponents.View titleView ;
        private Tizen.NUI.BaseComponents.View parent = null;
        private SAFTextLabel titleText = null;

        // For TV Device Memory Information
        private bool freeViewHdSupport = false;
        /// <summary>
        /// The progress bar and the four labels below exist only after renderDeviceMemory has run,
        /// which happens only when the HD support flag was true at render time, so every use of
        /// them is null-checked.
        /// </summary>
        private Tizen.TV.NUI.ProgressBar dvcMemProgressBar = null;
        private SAFTextLabel labelUsedText = null ;
        private SAFTextLabel labelFreeText = null ;
        private SAFTextLabel labelUsedSize = null ;
        private SAFTextLabel labelFreeSize = null ;
        /// <summary>
        /// Replaced on each high-contrast update by the array GetHighContrast returns; indexes 0 to
        /// 3 are passed straight to a Color.
        /// </summary>
        private float []color = new float[4];
        /// <summary>
        /// Set by showDeviceMemory and cleared by hideDeviceMemory; createPartialLoading reads it
        /// once to decide where the spinner goes.
        /// </summary>
        private bool deviceCapacityShow = false ;

        /// <summary>
        /// The parent is stored here but only used in RenderView, which adds titleView to it, so a
        /// HeadView that will be rendered needs a non-null parent.
        /// </summary>
        public HeadView(Tizen.NUI.BaseComponents.View parent = null)
        {
            this.parent = parent ;
            // Each subscription made here is matched by an EventMediator.Remove call in
            // DestroyView.
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange) ;

            EventMediator.On("HidePartialLoading", hidePartialLoading) ;
            EventMediator.On("ShowPartialLoading", showPartialLoading) ;
        }

        /// <summary>
        /// The title argument is only logged; the label is set from LaunchParamters' DeviceName,
        /// and both titleView and this view are shown.
        /// </summary>
        public void SetHeaderTitle(string title)
        {
            Logger.E("Header view SetTitle " + title);
            titleText.Text = LaunchParamters.GetInstance().DeviceName;
            titleView.Show();
            Show();
        }

        public void BindingCMD(DelegateCommand UpdateCmd)
        {
        }

        /// <summary>
        /// Handler for EventTypeHighcontrastChange: with high contrast on, the title bar gets the
        /// colour GetHighContrast returns for "#151515" with 100; otherwise it gets the one for
        /// "#ffffff" with 0. An event that arrives before RenderView is ignored because titleView
        /// is still null.
        /// </summary>
        public void onHighcontrastChange(System.Object o)
        {
            Logger.E("Headview onHighcontrastChange Utility.GetInstance().Ishightcontrast = "+MyContentsUtility.GetInstance().Ishightcontrast.ToString());
            if(MyContentsUtility.GetInstance().Ishightcontrast)
            {
                if(titleView!=null)
                {
                    color = MyContentsUtility.GetInstance().GetHighContrast ("#151515",100) ;
                    titleView.BackgroundColor = new Color(color[0],color[1],color[2],color[3]);
                }
            }
            else
            {
                if(titleView!=null)
                {
                    color = MyContentsUtility.GetInstance().GetHighContrast ("#ffffff",0);
                    titleView.BackgroundColor = new Color(color[0],color[1],color[2],color[3]);
                }
            }
        }

        /// <summary>
        /// Creates the title bar and its label, applies high contrast if it is already on, and,
        /// when HD support is enabled, builds the hidden storage widgets and registers
        /// onUpdateDeviceMemory with DeviceProvider.
        /// </summary>
        public void RenderView()
        {
            Logger.E("HeadView RenderView");
            titleView = new Tizen.NUI.BaseComponents.View();
            titleView.Size2D = new Size2D(OSDDefines.HeadViewWidth, 120);
            titleView.Position = new Position(0, 0, 0);
            titleView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            titleView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            parent.Add(titleView);

            titleText = new SAFTextLabel();
            titleText.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            titleText.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;

            string deviceName = LaunchParamters.GetInstance().DeviceName;
            // A null or empty device name leaves a single space as the label text instead of the
            // name.
            if (!String.IsNullOrEmpty(deviceName))
            {
                titleText.Text = deviceName;
            }
            else
                titleText.Text = " ";
            titleText.Size2D = new Size2D(OSDDefines.HEAD_VIEW_TITLE_WIDTH, OSDDefines.HEAD_VIEW_TITLE_HEIGHT);

            // In a reversed layout the label is mirrored, so its gap from the right screen edge
            // equals HEAD_VIEW_TITLE_X: x = SCREEN_W - HEAD_VIEW_TITLE_WIDTH - HEAD_VIEW_TITLE_X.
            if (Global.GetInstance().IsReversed)
                titleText.Position = new Position(OSDDefines.SCREEN_W -OSDDefines.HEAD_VIEW_TITLE_WIDTH - OSDDefines.HEAD_VIEW_TITLE_X, OSDDefines.HEAD_VIEW_TITLE_Y, 0);
            else
                titleText.Position = new Position(OSDDefines.HEAD_VIEW_TITLE_X, OSDDefines.HEAD_VIEW_TITLE_Y, 0);

            titleText.PointSize = 50f;
            titleText.TextColor = Color.White;

            titleText.FontFamily = "QuavilorOneUI_400 50px";
            titleText.VerticalAlignment = VerticalAlignment.Center;

            titleView.Add(titleText);
            Logger.E("-------------[HeadView]titleText.Text PositionX = "+titleText.PositionX);

            //---- for hight contrast
            Logger.E("HeadView highContrast = "+MyContentsUtility.GetInstance().Ishightcontrast.ToString());
            // Only the high-contrast case sets a colour here; when it is off, titleView keeps its
            // default background until onHighcontrastChange runs.
            if(MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetHighContrast ("#151515",100) ;
                Logger.E("HeadView color[]"+color[0]+" "+ color[1]+ " "+color[2]);
                titleView.BackgroundColor = new Color(color[0],color[1],color[2],color[3]);
            }

            // The flag is read once here and cached, and UpdateDeviceMemoryInfor and
            // onUpdateDeviceMemory both use this cached value.
            freeViewHdSupport = MyContentsUtility.GetInstance().GetHDSupportFlag();
            if(freeViewHdSupport)
            {
               Logger.E("[HeadView.cs] freeViewHdSupport == true");
               //---- render for tv device size
               renderDeviceMemory () ;

               // register device connect and update listener
               DeviceProvider.GetInstance().RegsiterListener(onUpdateDeviceMemory,null,onUpdateDeviceMemory);
            }
        }

        /// <summary>
        /// Hides whichever storage widgets exist and clears deviceCapacityShow; it is called when
        /// the current device is neither USB nor USB PVR.
        /// </summary>
        private void hideDeviceMemory()
        {
            deviceCapacityShow = false ;
            if(dvcMemProgressBar!=null)
            {
                dvcMemProgressBar.Hide() ;
            }
            if(labelFreeText!=null)
            {
                labelFreeText.Hide() ;
            }
            if(labelUsedText!=null)
            {
                labelUsedText.Hide() ;
            }
            if(labelFreeSize!=null)
            {
                labelFreeSize.Hide() ;
            }
            if(labelUsedSize!=null)
            {
                labelUsedSize.Hide() ;
            }
        }

        /// <summary>
        /// Shows whichever storage widgets exist and sets deviceCapacityShow, which moves a spinner
        /// that has not been created yet to its inner position.
        /// </summary>
        private void showDeviceMemory()
        {
            Logger.E("HeadView showDeviceMemory");
            deviceCapacityShow = true ;
            if(dvcMemProgressBar!=null)
            {
                dvcMemProgressBar.Show() ;
                Logger.E("showDeviceMemory show progressBar");
            }
            if(labelFreeText!=null)
            {
                labelFreeText.Show() ;
                Logger.E("showDeviceMemory show label free text");
            }
            if(labelUsedText!=null)
            {
                labelUsedText.Show() ;
                Logger.E("showDeviceMemory show label used text");
            }
            if(labelFreeSize!=null)
            {
                labelFreeSize.Show() ;
            }
            if(labelUsedSize!=null)
            {
                labelUsedSize.Show() ;
            }
             Logger.E("[HeadView] showDeviceMemory end");
        }

        /// <summary>
        /// Creates the progress bar and the four storage labels inside titleView, all hidden. In a
        /// reversed layout each x is mirrored as HeadViewWidth - offset - width, so the widget
        /// keeps the same distance from the right edge that it has from the left edge otherwise.
        /// </summary>
        private void renderDeviceMemory()
        {
            Logger.E("[HeadView.cs] renderDeviceMemory");
            float posx = 0 ;
            float posy = 0 ;
            Tizen.NUI.HorizontalAlignment alignment = Tizen.NUI.HorizontalAlignment.Begin ;

            // The bar is 324 by 3 and sits at y 37, above the two label rows at y 51 and y 79.
            dvcMemProgressBar = new Tizen.TV.NUI.ProgressBar("C_ProgressBar_White");
            dvcMemProgressBar.Size2D = new Size2D(324, 3);
            dvcMemProgressBar.PositionUsesPivotPoint = true;
            dvcMemProgressBar.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            dvcMemProgressBar.PivotPoint = Tizen.NUI.ParentOrigin.TopLeft;

            if (Global.GetInstance().IsReversed)
                dvcMemProgressBar.Position = new Position(OSDDefines.HeadViewWidth - 324 - OSDDefines.HeadViewPrgPosX, 37, 0);
            else
                dvcMemProgressBar.Position = new Position(OSDDefines.HeadViewPrgPosX, 37, 0);
            // The range 0 to 100 matches the whole-number used percentage that calcDeviceMemory
            // writes into CurrentValue.
            dvcMemProgressBar.MaxValue = 100;
            dvcMemProgressBar.MinValue = 0;
            dvcMemProgressBar.CurrentValue = 0;
            titleView.Add(dvcMemProgressBar);
            dvcMemProgressBar.Hide();

            // label for free tex
            Logger.E("create labelFreeText label");
            labelFreeText = new SAFTextLabel();
            // The free-space labels (176 wide) are end-aligned and the used-space labels (148
            // wide) are begin-aligned.
            alignment = Tizen.NUI.HorizontalAlignment.End ;

            if ( Global.GetInstance().IsReversed)
            {
                posx = OSDDefines.HeadViewWidth - OSDDefines.LabelFreeTextPosX - 176 ;
                posy = 51 ;
            }
            else
            {
                posx = OSDDefines.LabelFreeTextPosX ;
                posy = 51 ;
            }
            setDeviceMemoryTextAttribution(labelFreeText, TextResources.TextResources.Resources.COM_AVAILABLE, 176, 28, posx, posy, alignment);
            titleView.Add(labelFreeText);
            labelFreeText.Hide();

            // label for use text
            Logger.E("create labelUsedText label");
            labelUsedText = new SAFTextLabel();
            alignment = Tizen.NUI.HorizontalAlignment.Begin ;
            if ( Global.GetInstance().IsReversed)
            {
                posx = OSDDefines.HeadViewWidth - OSDDefines.LabelUsedTextPosX - 148 ;
                posy = 51;
            }
            else
            {
                posx = OSDDefines.LabelUsedTextPosX ;
                posy = 51;
            }
            setDeviceMemoryTextAttribution(labelUsedText, TextResources.TextResources.Resources.COM_SID_USED, 148, 28, posx, posy, alignment);
            titleView.Add(labelUsedText);
            labelUsedText.Hide();

            // label for free size
            Logger.E("create labelFreeSize label");
            labelFreeSize = new SAFTextLabel();
            alignment = Tizen.NUI.HorizontalAlignment.End;
            if (Global.GetInstance().IsReversed)
            {
                posx = OSDDefines.HeadViewWidth - OSDDefines.LabelFreeSizePosX - 176 ;
                posy = 79 ;
            }
            else
            {
                posx = OSDDefines.LabelFreeSizePosX ;
                posy = 79 ;
            }
            // The size labels start as "0" and get their real text from calcDeviceMemory.
            setDeviceMemoryTextAttribution(labelFreeSize, "0", 176, 28, posx, posy, alignment);
            titleView.Add(labelFreeSize);
            labelFreeSize.Hide();

            // label for use size
            Logger.E("create labelUsedSize label");
            labelUsedSize = new SAFTextLabel();
            alignment = Tizen.NUI.HorizontalAlignment.Begin ;
            if (Global.GetInstance().IsReversed)
            {
                posx = OSDDefines.HeadViewWidth - OSDDefines.LabelUsedSizePosX - 148 ;
                posy = 79 ;
            }
            else
            {
                posx = OSDDefines.LabelUsedSizePosX ;
                posy = 79 ;
            }
            setDeviceMemoryTextAttribution(labelUsedSize, "0", 148, 28, posx, posy, alignment);
            titleView.Add(labelUsedSize);
            labelUsedSize.Hide();
        }

        /// <summary>
        /// Applies the shared look of the storage labels: top-left pivot used for positioning,
        /// single line, 20-point white text, vertically centred, with the given size, position and
        /// horizontal alignment. A null label is logged and skipped.
        /// </summary>
        private void setDeviceMemoryTextAttribution(SAFTextLabel textLbl, string text, int width, int height, float posx, float posy, Tizen.NUI.HorizontalAlignment horznAlignment)
        {
            if(textLbl == null)
            {
                Logger.E("setDeviceMemoryTextAttribution  textLbl is null");
                return ;
            }

            textLbl.PositionUsesPivotPoint = true ;
            textLbl.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            textLbl.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            textLbl.Size2D = new Size2D(width,height) ;
            textLbl.MultiLine = false ;
            textLbl.Text = text;
            textLbl.PointSize = 20f;
            textLbl.TextColor = Color.White ;
            textLbl.VerticalAlignment = VerticalAlignment.Center;
            textLbl.Position = new Position(posx, posy, 0);
            textLbl.HorizontalAlignment = horznAlignment ;
        }

        // For device Capacity
        private void onUpdateDeviceMemory(System.Object o)
        {
            // The argument is cast directly, so an object that is not a DeviceModel throws
            // InvalidCastException, while null is logged and ignored.
            DeviceModel dvcInfo = (DeviceModel)o ;
            string mountPath ;
            Logger.E("[HeadView.cs] onUpdateDeviceMemory") ;
            if(dvcInfo!=null)
            {
                mountPath = dvcInfo.MountPath ;
                Logger.E("[HeadView.cs] onUpdateDeviceMemory mountPath = "+mountPath+"& availableSize = "+dvcInfo.AvailableSize + "& totalSize = "+dvcInfo.TotalSize);
            }
            else
            {
                Logger.E("onUpdateDeviceMemory dvcInfo is null");
                return ;
            }

            // Updates for any mount path other than the one in LaunchParamters are dropped, so
            // only the device being browsed is shown.
            if(mountPath != LaunchParamters.GetInstance().MountPath)
            {
                Logger.E("[HeadView.cs] onUpdateDeviceMemory mountPath is not current device") ;
                return ;
            }
            Logger.E("freeViewHdSupport: "+freeViewHdSupport.ToString());
            Logger.E("LaunchParamters.GetInstance().DeviceType: "+LaunchParamters.GetInstance().DeviceType);
            // Storage is computed and shown only for USB and USB PVR devices; for other types this
            // method does nothing and leaves the widgets as they were.
            if ( freeViewHdSupport && ((LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)||(LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB) ))
            {
                Logger.E("to update device memory and show it");
                calcDeviceMemory(dvcInfo.AvailableSize, dvcInfo.TotalSize);
                showDeviceMemory() ;
            }
        }

        /// <summary>
        /// Turns the two sizes into whole-number percentages, by flooring to hundredths of a
        /// percent and then to whole percent, and writes them to the bar and labels. For example,
        /// available 333 of total 1000 gives 3330, then 33.3, so 33 percent free; used 667 gives
        /// 6670, then 66.7, so 66 percent used. Because both values are floored, the two
        /// percentages can add up to less than 100.
        /// </summary>
        private void calcDeviceMemory(long availableSize, long totalSize)
        {
            //---- calculate free space pecentage
            double percentValue = availableSize / ((double)totalSize) * 10000;
            Logger.E("[onUpdateDeviceMemory] percentValue = "+percentValue);
            percentValue = Math.Floor(percentValue);
            Logger.E("[after remove decimals] percentValue = "+percentValue);
            percentValue = percentValue/100 ;
            percentValue = Math.Floor(percentValue);
            Logger.E("[after remove decimals] percentValue = "+percentValue);
            uint freeSpacePecent = (uint)percentValue;
            Logger.E("[onUpdateDeviceMemory] freeSpacePecent = "+freeSpacePecent);

            //---- calculate used space percentage
            long usedSize = totalSize - availableSize;
            Logger.E("[onUpdateDeviceMemory] usedSize = "+usedSize);
            double usedPercent = usedSize/((double)totalSize) ;
            Logger.E("[onUpdateDeviceMemory] usedPercent = "+usedPercent);
            usedPercent = usedPercent*10000 ;
            Logger.E("[onUpdateDeviceMemory] usedPercent = "+usedPercent);
            usedPercent = Math.Floor(usedPercent) ;
            Logger.E("[after remove decimals] usedPercent = "+usedPercent);
            usedPercent = usedPercent/100 ;
            usedPercent = Math.Floor(usedPercent) ;
            Logger.E("[after remove decimals] usedPercent = "+usedPercent);
            // The bar shows the used percentage, while the free percentage appears only inside the
            // free-size text.
            uint prgBarCurrentValue = (uint)usedPercent ;
            Logger.E("[onUpdateDeviceMemory] prgBarCurrentValue = "+prgBarCurrentValue);

            // calcualte used text and free text size
            string usedText = MyContentsUtility.GetInstance().ConvertSizeToText(usedSize*1024) ;
            Logger.E("[onUpdateDeviceMemory] usedText = "+usedText);
            // The free text is the formatted size followed by the percentage in brackets, for
            // example a size then "(25%)" when a quarter is available.
            string freeText = MyContentsUtility.GetInstance().ConvertSizeToText(availableSize*1024)+"("+freeSpacePecent.ToString()+"%)" ;
            Logger.E("[onUpdateDeviceMemory] freeText = "+freeText);

            // set the memory infor
            if(dvcMemProgressBar != null)
            {
                dvcMemProgressBar.CurrentValue = prgBarCurrentValue ;
            }
            if(labelFreeSize != null)
            {
                labelFreeSize.Text = freeText ;
            }
            if(labelUsedSize != null)
            {
                labelUsedSize.Text = usedText;
            }
        }

        /// <summary>
        /// Shows both titleView and this view; the argument is not used.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            titleView.Show();
            Show();
        }

        /// <summary>
        /// Hides only titleView, so this view's own Show or Hide state is left unchanged.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[HeadView]HideView!");
            titleView.Hide();
        }

        /// <summary>
        /// The handlers, and the device listener registered in RenderView, are removed before
        /// Dispose so that events cannot reach a disposed view.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
           Logger.E("[HeadView]DestroyView!");
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange) ;

            EventMediator.Remove("HidePartialLoading", hidePartialLoading) ;
            EventMediator.Remove("ShowPartialLoading", showPartialLoading) ;
            // The listener is removed whether or not RenderView registered it, since registration
            // depended on the HD support flag.
            DeviceProvider.GetInstance().UnregsiterListener(onUpdateDeviceMemory,null,onUpdateDeviceMemory);

            Dispose();
        }

        /// <summary>
        /// Refreshes the title label from the current launch device name and does nothing before
        /// RenderView has created it.
        /// </summary>
        public void UpdateHeaderText()
        {
            if(titleText != null)
            {
                titleText.Text = LaunchParamters.GetInstance().DeviceName;
            }
        }

        /// <summary>
        /// Pulls the current device's storage on demand rather than waiting for the listener. It
        /// hides the widgets for non-USB types, and otherwise looks up the model by mount path and
        /// passes it to onUpdateDeviceMemory, which handles a null model by returning.
        /// </summary>
        public void UpdateDeviceMemoryInfor()
        {
            Logger.E("HeadView UpdateDeviceMemoryInfor");
            if (!freeViewHdSupport)
            {
                Logger.E("UpdateDeviceMemoryInfor freeViewHdSupport is false, need not update");
                return ;
            }

            if ((LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_USB_PVR)&&(LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_USB))
            {
                hideDeviceMemory() ;
                return ;
            }

            // update device memory Info
            Logger.E("[HeadView.cs]  Update ");
            string devicePath = LaunchParamters.GetInstance().MountPath;
            Logger.E("Update devicePath = "+devicePath);
            DeviceModel dvcInfo = DeviceProvider.GetInstance().GetDeviceModel(devicePath) ;
            onUpdateDeviceMemory(dvcInfo);
        }

        /// <summary>
        /// Picks the spinner x from layout direction and deviceCapacityShow (1464 or 1836 normally,
        /// 420 or 48 reversed) and places it at y 42. The position is fixed at creation, so later
        /// memory show or hide calls do not move it.
        /// </summary>
        private void createPartialLoading()
        {
            Logger.E("[HeadView] createPartialLoading");

            //---- create loading control
            int posx = 0;
            if (Global.GetInstance().IsReversed)
            {
                if (deviceCapacityShow)
                    posx = 420;
                else
                    posx = 48;
            }
            else
            {
                if (deviceCapacityShow)
                    posx = 1464;
                else
                    posx = 1836;
            }

            loading = new Tizen.TV.NUI.Loading("C_Loading_WhiteLarge");
            loading.Size2D = new Size2D(36, 36);
            loading.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            loading.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            loading.Position = new Position(posx,42,0);
            titleView.Add(loading);
            loading.Show() ;
        }

        /// <summary>
        /// Creates the spinner on first use, then shows it and starts its animation.
        /// </summary>
        private void showPartialLoading(System.Object o)
        {
            Logger.E("[HeadView] ShowPartialLoading") ;
            if (loading == null)
            {
                createPartialLoading() ;
            }
            loading.Show() ;
            loading.Play() ;
        }

        /// <summary>
        /// Hides and stops the spinner; if it was never created, nothing happens.
        /// </summary>
        private void hidePartialLoading(System.Object o)
        {
            Logger.E("[HeadView] HidePartialLoading") ;
            if(loading != null)
            {
                loading.Hide() ;
                loading.Stop() ;
            }
        }
    }
}
