/*
 * Builds a header strip for a device's content view: a title row showing the launch device's name
 * and, when an HD support flag is set, a storage meter made of a progress bar and four text
 * labels. RenderView has to run first, because it creates the title row and title label that the
 * show, hide and title methods use without checks. Storage data reaches the meter in two ways:
 * through device-provider callbacks, or through UpdateDeviceMemoryInfor. Either way a DeviceModel
 * goes to onUpdateDeviceMemory, which filters it, has calcDeviceMemory fill the bar and labels,
 * and then reveals them. A high-contrast event recolours the row's background, and DestroyView
 * unregisters both subscriptions before disposing the view.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Components;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.Logger;
using TextResources;
using ChooserCommon;

namespace org.tizen.mycontents
{
    /// <summary>
    /// The visible content is built in titleView, which is attached to the constructor's parent
    /// rather than to this view, so showing or hiding this view alone does not move or hide the
    /// title row.
    /// </summary>
    public class HeadView : View
    {
        /// <summary>
        /// RenderView adds titleView to this view, so RenderView throws if the constructor got no
        /// parent.
        /// </summary>
        View parent = null;
        View titleView;
        /// <summary>
        /// Read once in RenderView. Both update paths check it again, so when it is false the
        /// storage widgets are never created or shown.
        /// </summary>
        bool freeViewHdSupport = false;
        ProgressBar dvcMemProgressBar = null;
        SAFTextLabel  labelUsedText = null;
        SAFTextLabel  labelFreeText = null;
        SAFTextLabel  labelUsedSize = null;
        SAFTextLabel  labelFreeSize = null;
        TextLabel titleText = null;
        /// <summary>
        /// Replaced by the four-element result of GetHighContrast each time a background is set,
        /// and read as red, green, blue and alpha.
        /// </summary>
        float[] color = new float[4];

        public HeadView(View parent = null)
        {
            this.parent = parent;
            // The subscription starts before RenderView runs, which is why onHighcontrastChange
            // checks titleView for null. DestroyView removes it again with the same handler.
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
        }

        /// <summary>
        /// The title argument is only logged; the label is set from LaunchParamters' DeviceName.
        /// titleText and titleView must already exist, so this needs RenderView to have run.
        /// </summary>
        public void SetHeaderTitle(string title)
        {
            Logger.E("Header view SetTitle " + title);

            titleText.Text = LaunchParamters.GetInstance().DeviceName;
            titleView.Show();
            this.Show();
        }

        public void BindingCMD(DelegateCommand UpdateCmd)
        {

        }

        /// <summary>
        /// With high contrast on, the row gets GetHighContrast("#151515", 100). With it off, it
        /// gets GetHighContrast("#ffffff", 0). Before RenderView the event has nothing to recolour
        /// and does nothing.
        /// </summary>
        public void onHighcontrastChange(object o)
        {
            Logger.E("Headview onHighcontrastChange Utility.GetInstance().Ishightcontrast = " + Utility.GetInstance().Ishightcontrast);
            if (Utility.GetInstance().Ishightcontrast)
            {
                if(titleView != null)
                {
                    color = Utility.GetInstance().GetHighContrast("#151515", 100);
                    titleView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }

            }
            else
            {
                if (titleView != null)
                {
                    color = Utility.GetInstance().GetHighContrast("#ffffff", 0);
                    titleView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
        }

        /// <summary>
        /// Creates the 120-pixel-high title row and its label, sets the row background only when
        /// high contrast is on, and builds the hidden storage widgets when HD support is on.
        /// Calling it twice creates a second row and registers the device listener a second time.
        /// </summary>
        public void RenderView()
        {
            Logger.E("HeadView RenderView");
            titleView = new View();
            titleView.Size2D = new Size2D(OSDDefines.HeadViewWidth, 120);
            titleView.Position = new Position(0, 0, 0);
            titleView.ParentOrigin = ParentOrigin.TopLeft;
            titleView.PivotPoint = PivotPoint.TopLeft;
            parent.Add(titleView);

            titleText = new TextLabel();
            titleText.ParentOrigin = ParentOrigin.TopLeft;
            titleText.PivotPoint = PivotPoint.TopLeft;
            string deviceName = LaunchParamters.GetInstance().DeviceName;
            // A null or empty device name falls back to a single space.
            if (!string.IsNullOrEmpty(deviceName))
            {
                titleText.Text = deviceName;
            }
            else
            {
                titleText.Text = " ";
            }
            titleText.Size2D = new Size2D(OSDDefines.HEAD_VIEW_TITLE_WIDTH, OSDDefines.HEAD_VIEW_TITLE_HEIGHT);
            // In reversed layout the label's x is SCREEN_W - HEAD_VIEW_TITLE_WIDTH -
            // HEAD_VIEW_TITLE_X, and text is aligned to the end. So the label's right edge sits
            // HEAD_VIEW_TITLE_X from the screen's right, mirroring the left margin used in normal
            // layout.
            if (Global.GetInstance().IsReversed)
            {
                titleText.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.HEAD_VIEW_TITLE_WIDTH - OSDDefines.HEAD_VIEW_TITLE_X,  OSDDefines.HEAD_VIEW_TITLE_Y, 0);
                titleText.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                titleText.Position = new Position(OSDDefines.HEAD_VIEW_TITLE_X,  OSDDefines.HEAD_VIEW_TITLE_Y, 0);
                titleText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            titleText.PointSize = 50;
            titleText.TextColor = Color.White;
            titleText.FontFamily = "QuavilorOneUI_400 50px";
            titleText.VerticalAlignment = VerticalAlignment.Center;
            titleView.Add(titleText);
            Logger.E("-------------[HeadView]titleText.Text PositionX = " + titleText.PositionX);
            Logger.E("HeadView highContrast = " + Utility.GetInstance().Ishightcontrast);
            if (Utility.GetInstance().Ishightcontrast)
            {
                color = Utility.GetInstance().GetHighContrast("#151515", 100);
                Logger.E("HeadView color[]" + color[0] + " " + color[1] + " " + color[2]);
                titleView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }

            // The flag is captured here only. UpdateDeviceMemoryInfor and onUpdateDeviceMemory
            // test this stored value and do not query Utility again.
            freeViewHdSupport = Utility.GetInstance().GetHDSupportFlag();

            if (freeViewHdSupport == true)
            {
                // The widgets are created, hidden, before the listener is registered, so a
                // callback can write into them at once. onUpdateDeviceMemory is passed as the
                // first and third listener arguments, with null in between, and DestroyView
                // unregisters with the same three arguments.
                Logger.E("[HeadView.cs] freeViewHdSupport == true");
                // need to register device connect/disconnect and introduced new device listener
                renderDeviceMemory(); //do not show it, only need init items

                //register device & callback function
                DeviceProvider.GetInstance().RegsiterListener(onUpdateDeviceMemory, null, onUpdateDeviceMemory);
            }
        }

        /// <summary>
        /// Each widget is checked for null because they exist only when renderDeviceMemory ran,
        /// that is when the HD flag was true.
        /// </summary>
        void hideDeviceMemory()
        {
            if (dvcMemProgressBar != null)
            {
                dvcMemProgressBar.Hide();
            }

            if (labelFreeText != null)
            {
                labelFreeText.Hide();
            }

            if (labelUsedText != null)
            {
                labelUsedText.Hide();
            }

            if (labelFreeSize != null)
            {
                labelFreeSize.Hide();
            }

            if (labelUsedSize != null)
            {
                labelUsedSize.Hide();
            }
        }

         /// <summary>
         /// Reveals whichever storage widgets exist. Their values must already have been set by
         /// calcDeviceMemory, which onUpdateDeviceMemory calls just before this.
         /// </summary>
         void showDeviceMemory()
        {
            Logger.E("HeadView showDeviceMemory");
            if (dvcMemProgressBar != null)
            {
                dvcMemProgressBar.Show();
                Logger.E("showDeviceMemory show progressBar");
            }

            if (labelFreeText != null)
            {
                labelFreeText.Show();
                Logger.E("showDeviceMemory show label free text");
            }

            if (labelUsedText != null)
            {
                labelUsedText.Show();
                Logger.E("showDeviceMemory show label used text");
            }

            if(labelFreeSize != null)
            {
                labelFreeSize.Show();
            }

            if(labelUsedSize != null)
            {
                labelUsedSize.Show();
            }

            Logger.E("[HeadView] showDeviceMemory end");
        }
        /// <summary>
        /// Creates the progress bar and the four labels, adds each to titleView and hides it. In
        /// reversed layout each x is HeadViewWidth minus the widget's normal offset minus its
        /// width. For the 324-wide bar that puts its right edge HeadViewPrgPosX from the row's
        /// right end. The y values 37, 51 and 79 stack the bar, the caption labels and the size
        /// labels.
        /// </summary>
        void renderDeviceMemory()
        {
            Logger.E("[HeadView.cs] renderDeviceMemory");
            float posX = 0;
            float posY = 0;
            HorizontalAlignment horzAlignment = HorizontalAlignment.Begin;
            // create progress bar
            dvcMemProgressBar = new ProgressBar("C_ProgressBar_White");
            dvcMemProgressBar.Size2D = new Size2D (324, 3);
            dvcMemProgressBar.PositionUsesPivotPoint = true;
            dvcMemProgressBar.ParentOrigin = ParentOrigin.TopLeft;
            dvcMemProgressBar.PivotPoint = ParentOrigin.TopLeft;
            if (Global.GetInstance().IsReversed)
            {
                dvcMemProgressBar.Position = new Position((OSDDefines.HeadViewWidth - 324 - OSDDefines.HeadViewPrgPosX), 37, 0);
            }
            else
            {
                dvcMemProgressBar.Position = new Position(OSDDefines.HeadViewPrgPosX, 37, 0);
            }
            // The range 0 to 100 matches the whole used percentage that calcDeviceMemory writes
            // into CurrentValue.
            dvcMemProgressBar.MaxValue = 100;
            dvcMemProgressBar.MinValue = 0;
            dvcMemProgressBar.CurrentValue = 0;
            titleView.Add(dvcMemProgressBar);
            dvcMemProgressBar.Hide();

            Logger.E("create labelFreeText label");
            // create label : currently free storage text
            labelFreeText = new SAFTextLabel();
            // The free caption is aligned to the end in both layouts, while the used caption is
            // aligned to the beginning in both. Only the two size labels swap alignment when the
            // layout is reversed.
            if (Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.HeadViewWidth - OSDDefines.LabelFreeTextPosX  - 176;
                posY = 51;
                horzAlignment = HorizontalAlignment.End;
            }
            else
            {
                posX = OSDDefines.LabelFreeTextPosX;
                posY = 51;
                horzAlignment = HorizontalAlignment.End;
            }
            setDeviceMemoryTextAttribution(labelFreeText, TextResources.TextResources.Resources.COM_AVAILABLE, 176, 28,
                                           posX, posY, horzAlignment);
            titleView.Add(labelFreeText);
            labelFreeText.Hide();

            Logger.E("create labelUsedText label");
            // create label : used text
            labelUsedText = new SAFTextLabel();
            if (Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.HeadViewWidth - OSDDefines.LabelUsedTextPosX - 148;
                posY = 51;
                horzAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                posX = OSDDefines.LabelUsedTextPosX;
                posY = 51;
                horzAlignment = HorizontalAlignment.Begin;
            }
            setDeviceMemoryTextAttribution(labelUsedText, TextResources.TextResources.Resources.COM_SID_USED, 148, 28,
                                           posX, posY, horzAlignment);
            titleView.Add(labelUsedText);
            labelUsedText.Hide();

            Logger.E("create labelFreeSize label");
            // create label : free storage text
            labelFreeSize = new SAFTextLabel();
            if (Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.HeadViewWidth - OSDDefines.LabelFreeSizePosX - 176;
                posY = 79;
                horzAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                posX = OSDDefines.LabelFreeSizePosX;
                posY = 79;
                horzAlignment = HorizontalAlignment.End;
            }
            // "0" is shown only until calcDeviceMemory overwrites it with a formatted size.
            setDeviceMemoryTextAttribution(labelFreeSize, "0", 176, 28,
                posX, posY, horzAlignment);
            titleView.Add(labelFreeSize);
            labelFreeSize.Hide();
            Logger.E("create labelUsedSize label");
            // create label : used space
            labelUsedSize = new SAFTextLabel();
            if (Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.HeadViewWidth - OSDDefines.LabelUsedSizePosX - 148;
                posY = 79;
                horzAlignment = HorizontalAlignment.End;
            }
            else
            {
                posX = OSDDefines.LabelUsedSizePosX;
                posY = 79;
                horzAlignment = HorizontalAlignment.Begin;
            }
            setDeviceMemoryTextAttribution(labelUsedSize, "0", 148, 28,
                posX, posY, horzAlignment);
            titleView.Add(labelUsedSize);
            labelUsedSize.Hide();
        }

         /// <summary>
         /// Applies the shared single-line, 20-point white style, size and top-left anchored
         /// position to one storage label. A null label is logged and left alone.
         /// </summary>
         void setDeviceMemoryTextAttribution(SAFTextLabel textLbl, string text, int width, int height,
                                           float posx, float posy, HorizontalAlignment horznAlignment)
        {
            if(textLbl == null)
            {
                Logger.E("setDeviceMemoryTextAttribution  textLbl is null");
                return;
            }
            textLbl.PositionUsesPivotPoint = true;
            textLbl.ParentOrigin = ParentOrigin.TopLeft;
            textLbl.PivotPoint = PivotPoint.TopLeft;
            textLbl.Size2D = new Size2D(width, height);
            textLbl.MultiLine = false;
            textLbl.Text = text;
            textLbl.PointSize = 20;
            textLbl.TextColor = Color.White;
            textLbl.VerticalAlignment = VerticalAlignment.Center;
            textLbl.Position = new Position(posx, posy, 0);
            textLbl.HorizontalAlignment = horznAlignment;
        }

        /// <summary>
        /// The argument is cast directly, so anything other than a DeviceModel or null throws. A
        /// null model returns early. A model for a mount path other than the launch path is
        /// ignored. Otherwise the meter updates only when HD support is on and the launch device
        /// type is FREEVIEW or FILE. Other types leave the widgets as they are; this method never
        /// hides them.
        /// </summary>
        void onUpdateDeviceMemory(object o)
        {
            DeviceModel currentDevModel = (DeviceModel)o;
            string  devicePath = null;
            Logger.E("[HeadView.cs] onUpdateDeviceMemory");
            if (currentDevModel != null)
            {
                devicePath = currentDevModel.MountPath;
                Logger.E("[HeadView.cs] onUpdateDeviceMemory mountPath = " +
                               devicePath + "& availableSize = " + currentDevModel.AvailableSize + "& totalSize = " + currentDevModel.TotalSize);
            }
            else
            {
                Logger.E("onUpdateDeviceMemory dvcInfo is null");
                return;
            }
            if (devicePath != LaunchParamters.GetInstance().MountPath)
            {
                Logger.E("[HeadView.cs] onUpdateDeviceMemory mountPath is not current device");
                return;
            }
            Logger.E("freeViewHdSupport: " + freeViewHdSupport);
            Logger.E("LaunchParamters.GetInstance().DeviceType: " + LaunchParamters.GetInstance().DeviceType);
            if (freeViewHdSupport && (LaunchParamters.GetInstance().DeviceType == (int)DeviceType.FREEVIEW ||
                                      LaunchParamters.GetInstance().DeviceType == (int)DeviceType.FILE))
            {
                Logger.E("to update device memory and show it");
                calcDeviceMemory(currentDevModel.AvailableSize, currentDevModel.TotalSize);
                showDeviceMemory();
            }

        }

         /// <summary>
         /// Both percentages are floored twice, so they end up as whole percents rounded down.
         /// Example: available 2500 and total 10000 gives 2500 / 10000 * 10000 = 2500, then 25.00,
         /// so 25% free. Used is 7500, so 75% used and the bar value is 75. For 33.339% the steps
         /// are 3333.9, 3333, 33.33, 33. A totalSize of zero makes the divisions yield infinity or
         /// NaN, and casting those to uint has no value defined by C#.
         /// </summary>
         void calcDeviceMemory(long availableSize, long totalSize)
        {
            double percentValue = 0.0;
            uint freeSpacePecent = 0;
            uint prgBarCurrentValue = 0;
            long usedSize = 0;
            double usedPercent = 0.0;
            string usedText = "";
            string freeText = "";

            percentValue = availableSize / (totalSize * 1.0) * 10000;
            Logger.E("[onUpdateDeviceMemory] percentValue = " + percentValue);
            percentValue = Math.Floor(percentValue);
            Logger.E("[after remove decimals] percentValue = " + percentValue);
            percentValue = percentValue / 100;
            percentValue = Math.Floor(percentValue);
            Logger.E("[after remove decimals] percentValue = " + percentValue);
            freeSpacePecent = (uint)percentValue;
            Logger.E("[onUpdateDeviceMemory] freeSpacePecent = " + freeSpacePecent);
            usedSize = totalSize - availableSize;
            Logger.E("[onUpdateDeviceMemory] usedSize = " + usedSize);
            usedPercent = usedSize / (totalSize * 1.0);
            Logger.E("[onUpdateDeviceMemory] usedPercent = " + usedPercent);
            usedPercent = usedPercent * 10000;
            Logger.E("[onUpdateDeviceMemory] usedPercent = " + usedPercent);
            usedPercent = Math.Floor(usedPercent);
            Logger.E("[after remove decimals] usedPercent = " + usedPercent);
            usedPercent = usedPercent / 100;
            usedPercent = Math.Floor(usedPercent);
            Logger.E("[after remove decimals] usedPercent = " + usedPercent);
            prgBarCurrentValue = (uint)usedPercent;
            Logger.E("[onUpdateDeviceMemory] prgBarCurrentValue = " + prgBarCurrentValue);
            //used
            usedText = Utility.GetInstance().ConvertSizeToText(usedSize * 1024);
            Logger.E("[onUpdateDeviceMemory] usedText = " + usedText);
            //free
            freeText = Utility.GetInstance().ConvertSizeToText(availableSize * 1024) + "(" + freeSpacePecent + "%)";
            Logger.E("[onUpdateDeviceMemory] freeText = " + freeText);
            if (dvcMemProgressBar != null)
            {
                dvcMemProgressBar.CurrentValue = prgBarCurrentValue;
            }

            if (labelFreeSize != null)
            {
                labelFreeSize.Text = freeText;
            }

            if (labelUsedSize != null)
            {
                labelUsedSize.Text = usedText;
            }


        }

        /// <summary>
        /// Shows both the title row and this view. HideView hides only the title row.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            titleView.Show();
            this.Show();
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[HeadView]HideView!");
            titleView.Hide();
        }

        /// <summary>
        /// Removes the high-contrast handler and the device listener using the same arguments they
        /// were registered with, then disposes this view. titleView was added to parent, not to
        /// this view.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[HeadView]DestroyView!");
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            DeviceProvider.GetInstance().UnregsiterListener(onUpdateDeviceMemory, null, onUpdateDeviceMemory);
            this.Dispose();
        }

        /// <summary>
        /// Unlike SetHeaderTitle, this is safe to call before RenderView; it only refreshes the
        /// label from the current DeviceName and does not show anything.
        /// </summary>
        public void UpdateHeaderText()
        {
            if(titleText != null)
            {
                titleText.Text = LaunchParamters.GetInstance().DeviceName;

            }
        }

        /// <summary>
        /// Pulls the model for the launch mount path and runs it through the same path as a
        /// provider callback. Because the path comes from LaunchParamters, the mount-path filter in
        /// onUpdateDeviceMemory passes whenever the returned model reports that path. For device
        /// types other than FREEVIEW and FILE, the storage widgets are hidden instead.
        /// </summary>
        public void UpdateDeviceMemoryInfor()
        {
            Logger.E("HeadView UpdateDeviceMemoryInfor");
                if (freeViewHdSupport == false)
                {
                    Logger.E("UpdateDeviceMemoryInfor freeViewHdSupport is false, need not update");
                    return;
                }


                if (LaunchParamters.GetInstance().DeviceType != (int)DeviceType.FREEVIEW &&
                      LaunchParamters.GetInstance().DeviceType != (int)DeviceType.FILE)
                {
                    hideDeviceMemory();
                }
                else
                {
                   Logger.E("[HeadView.cs]  Update ");
                    string devicePath = LaunchParamters.GetInstance().MountPath;
                    Logger.E("Update devicePath = " + devicePath);
                    DeviceModel devInfo = DeviceProvider.GetInstance().GetDeviceModel(devicePath);
                    onUpdateDeviceMemory(devInfo);
                }

        }
    }
}
