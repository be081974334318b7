/*
 * Draws a breadcrumb bar of folder names, one label per path level, with an arrow image between
 * each pair of labels. Paths arrive as add and delete events, and each event appends or removes
 * one arrow and label pair at the end. Two lists run in parallel: the widgets, and the horizontal
 * width each widget takes up. When the next pair would pass 1920 pixels, the leading widgets are
 * hidden behind a "..." label and every widget is shifted; a delete undoes this as space frees up.
 * Right-to-left layouts mirror each position across the screen width. RenderView must run before
 * any event arrives, because it creates the bar that every widget is added to.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using UIConstants = MyContents.Common.OSDDefines;
using Utility = MyContents.Common.MyContentsUtility;
using SAF = Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    /// <summary>
    /// The widget lists hold the root label at index 0, then alternate an arrow (odd indices) and a
    /// folder label (even indices), so n path entries use 2n-1 widgets.
    /// </summary>
    public class FolderPathView : View
    {
        /// <summary>
        /// A 1920 by 78 container that holds every label, arrow and the ellipsis. It is created by
        /// RenderView and disposed by DestroyView.
        /// </summary>
        private Tizen.NUI.BaseComponents.View titleView;
        private Tizen.NUI.BaseComponents.View parentView;
        /// <summary>
        /// The "..." label shown while leading widgets are hidden. It is null whenever nothing is
        /// hidden.
        /// </summary>
        private View g_ellipsizeWidget = null;
        List<string> g_folderPathArray = new List<string>();

        /// <summary>
        /// Holds the width of each entry of g_allWidgetList at the same index: a clamped text width
        /// for labels and IMAG_WIDTH for arrows.
        /// </summary>
        List<int> g_allWidgetWidthList = new List<int>();
        List<View> g_allWidgetList = new List<View>();

        /// <summary>
        /// Caps a single label's width, so a long folder name still leaves room for other levels.
        /// </summary>
        private int MAX_WIDTH = 800;
        /// <summary>
        /// The left-to-right x coordinate where the next arrow would start. It counts only visible
        /// widgets plus the ellipsis width.
        /// </summary>
        private int g_nextWidgetPos = 0;
        private int LEFT_GAP = 46;
        private int IMAG_WIDTH = 28;

        /// <summary>
        /// The amount by which existing widgets are shifted in one add or delete. It is recomputed
        /// from zero on each call.
        /// </summary>
        private int g_offset = 0;

        /// <summary>
        /// The number of widgets, counted from index 0, that are made transparent. After an add
        /// that overflows it is made odd, so the first visible widget is always an arrow.
        /// </summary>
        private int g_hideWidgetCount = 0;

        /// <summary>
        /// Stays true until the first ellipsis is created, and is reset by clearAllPath. Later
        /// creations set g_ellipsizeWidgetNewCreate instead.
        /// </summary>
        private bool firstCreateEllipsizeWidget = true;
        private bool g_ellipsizeWidgetNewCreate = false;

        /// <summary>
        /// The parent must be non-null by the time RenderView runs, because CreateBGView adds the
        /// bar to it.
        /// </summary>
        public FolderPathView(View parent = null)
        {
            parentView = parent;
        }

        /// <summary>
        /// Subscribes before building the bar, then seeds the path with the device name as its root
        /// entry.
        /// </summary>
        public void RenderView()
        {
            SAF.EventMediator.On("EventTypeAddFolderPath", onAddFolderPath);
            SAF.EventMediator.On("EventTypeDelFolderPath", onDeleteFolderPath);
            CreateBGView();
            // add path to root directory (Device)
            addPath(LaunchParamters.GetInstance().DeviceName);
        }

        /// <summary>
        /// Drops every level, including the root, and then re-adds the device name, leaving a
        /// one-entry path.
        /// </summary>
        public void ResetAllPath()
        {
            clearAllPath();
            addPath(LaunchParamters.GetInstance().DeviceName);
        }

        public void onAddFolderPath(object o)
        {
            // A payload that is not a string throws InvalidCastException here.
            string str = (string)o;
            addPath(str);
        }

        /// <summary>
        /// The payload is ignored; each event removes exactly one level, the last one.
        /// </summary>
        public void onDeleteFolderPath(object o)
        {
            deletePath();
        }

        public void ShowView()
        {
            titleView.Show();
            Show();
        }

        /// <summary>
        /// Hides only the bar, while ShowView shows both the bar and this view.
        /// </summary>
        public void HideView()
        {
            Common.Logger.E("[FolderPathView]HideView!");
            titleView.Hide();
        }

        /// <summary>
        /// Unsubscribes the same handlers RenderView registered. The widget lists are not cleared,
        /// so ResetAllPath or clearAllPath is needed before reuse.
        /// </summary>
        public void DestroyView(SAF.ViewInfo viewInfo = null)
        {
            Common.Logger.E("[FolderPathView]DestroyView!");
            SAF.EventMediator.Remove("EventTypeAddFolderPath", onAddFolderPath);
            SAF.EventMediator.Remove("EventTypeDelFolderPath", onDeleteFolderPath);
            titleView.Dispose();
        }

        /// <summary>
        /// Picks the arrow image that points the right way for the reading direction. The caller
        /// supplies the x coordinate, and the caller mirrors it for right-to-left layouts.
        /// </summary>
        private View createImage(int imgXPos)
        {
            ImageView img;
            if (Common.Global.GetInstance().IsReversed)
            {
                img = new ImageView(Common.ResourceController.GetBrowserImagePath() + "/Arrow/mc_sub_arrow_l.png");
            }
            else
            {
                img = new ImageView(Common.ResourceController.GetBrowserImagePath() + "/Arrow/mc_sub_arrow_r.png");
            }
            img.Position = new Position(imgXPos, 24, 0);
            img.Size2D = new Size2D(28, 28);
            img.PivotPoint = PivotPoint.TopLeft;
            img.ParentOrigin = ParentOrigin.TopLeft;
            titleView.Add(img);
            return img;
        }

        /// <summary>
        /// The caller passes a left-to-right x, which is later mirrored for right-to-left layouts.
        /// The text is drawn in 30-point type, matching the size passed to GetTextWidth.
        /// </summary>
        private View createTextWidget(int PostionX, int txtWidth, string txt, int opacity)
        {
            SAF.SAFTextLabel txtLabel = new SAF.SAFTextLabel();
            txtLabel.ParentOrigin = ParentOrigin.TopLeft;
            txtLabel.PivotPoint = PivotPoint.TopLeft;
            txtLabel.Text = txt;
            txtLabel.Position = new Position(PostionX, 15, 0);
            txtLabel.Size2D = new Size2D(txtWidth, 50);
            txtLabel.PointSize = 30.0f;
            txtLabel.MultiLine = false;
            txtLabel.TextColor = Color.White;
            txtLabel.FontFamily = "QuavilorOneUI_400 30px";
            txtLabel.VerticalAlignment = VerticalAlignment.Center;
            titleView.Add(txtLabel);
            return txtLabel;
        }

        private void addPath(string text)
        {
            Common.Logger.E("[FolderPathView]folder path list addPath >>>>> text:" + text);
            g_folderPathArray.Add(text);
            Common.Logger.E("[FolderPathView]addPath >>>> g_folderPathArray.length:" + g_folderPathArray.Count);

            // A null first entry is still recorded in g_folderPathArray, but it gets no label.
            if (g_folderPathArray.Count == 1 && text != null)
            {
                int width = Utility.GetInstance().GetTextWidth(text, 30);
                Common.Logger.E("addPath, width:" + width);
                if (width > MAX_WIDTH)
                {
                    width = MAX_WIDTH;
                }

                // The root label starts at LEFT_GAP. For example, a 200-pixel device name leaves
                // g_nextWidgetPos at 246.
                g_nextWidgetPos = LEFT_GAP;
                View txtLabel = createTextWidget(g_nextWidgetPos, width, text, 255);
                g_allWidgetWidthList.Add(width);
                g_allWidgetList.Add(txtLabel);

                if (Common.Global.GetInstance().IsReversed)
                {
                    // Mirrors the label in place: x becomes SCREEN_W minus width minus x. A label
                    // at 46 that is 200 wide therefore ends 46 pixels from the right edge.
                    g_allWidgetList[g_allWidgetList.Count - 1].PositionX = UIConstants.SCREEN_W - g_allWidgetList[g_allWidgetList.Count - 1].SizeWidth - g_allWidgetList[g_allWidgetList.Count - 1].PositionX;
                }

                g_nextWidgetPos += width;
            }
            else if (g_folderPathArray.Count >= 2)
            {
                Common.Logger.E("addPath >>>> length >=2 g_next Image WidgetPos:" + g_nextWidgetPos);
                int width = Utility.GetInstance().GetTextWidth(text, 30);
                Common.Logger.E("addPath >>>> g_next  txtWidth:" + width);
                if (width > MAX_WIDTH)
                {
                    width = MAX_WIDTH;
                }
                // This x is provisional; it is overwritten after the arrow is placed.
                View txtLabel = createTextWidget(g_nextWidgetPos, width, text, 0);

                Common.Logger.E("addPath g_nextWidgetPos + txtWidth + IMAG_WIDTH : " + (g_nextWidgetPos + width + IMAG_WIDTH));

                // The new arrow and label would cross the 1920-pixel bar, so leading widgets must
                // be hidden.
                if (g_nextWidgetPos + width + IMAG_WIDTH >= 1920)
                {
                    g_offset = 0;
                    if (g_ellipsizeWidget == null)
                    {
                        Common.Logger.E("[FolderPathView]addPath careate g_ellipsizeWidget ");
                        int ellipsizeTxtW = Utility.GetInstance().GetTextWidth("...", 30);
                        Common.Logger.E("[FolderPathView]ellipsizeTxtW :" + ellipsizeTxtW);

                        if (Common.Global.GetInstance().IsReversed)
                        {
                            // The ellipsis takes the root label's slot at LEFT_GAP, mirrored when
                            // the layout is reversed.
                            g_ellipsizeWidget = createTextWidget(UIConstants.SCREEN_W - LEFT_GAP - ellipsizeTxtW, ellipsizeTxtW, "...", 255);
                        }
                        else
                        {
                            g_ellipsizeWidget = createTextWidget(LEFT_GAP, ellipsizeTxtW, "...", 255);
                        }
                        // The ellipsis adds width in front of the visible widgets, so the shift is
                        // reduced by its width and the next position grows by it. For example, a
                        // 30-pixel ellipsis starts g_offset at -30.
                        g_offset -= ellipsizeTxtW;
                        g_nextWidgetPos += ellipsizeTxtW;
                        if (!firstCreateEllipsizeWidget)
                        {
                            g_ellipsizeWidgetNewCreate = true;
                        }

                        firstCreateEllipsizeWidget = false;
                    }
                    Common.Logger.E("before find  g_hideWidgetCount:" + g_hideWidgetCount);
                    Common.Logger.E("before find  g_allWidgetWidthList.length:" + g_allWidgetWidthList.Count);
                    // Hides widgets, continuing after those already hidden, until the new pair
                    // fits. For example, with g_nextWidgetPos at 1830 (after the ellipsis) and a
                    // new 150-wide label, hiding a 200-wide root gives 1630, and 1630+28+150 is
                    // under 1920, so the loop stops with g_offset 170.
                    for (int i = g_hideWidgetCount; i < g_allWidgetWidthList.Count; i++)
                    {
                        g_hideWidgetCount += 1;
                        Common.Logger.E("g_hideWidgetCount : " + g_hideWidgetCount);
                        g_nextWidgetPos -= g_allWidgetWidthList[i];
                        g_offset += g_allWidgetWidthList[i];

                        if (g_nextWidgetPos + IMAG_WIDTH + width < 1920)
                        {
                            break;
                        }

                    }

                    // An even count would leave a label right after the ellipsis. One more widget,
                    // an arrow, is hidden so that an arrow follows the "...".
                    if (g_hideWidgetCount % 2 == 0)
                    {
                        g_hideWidgetCount += 1;
                        g_offset += g_allWidgetWidthList[g_hideWidgetCount - 1];
                        g_nextWidgetPos -= g_allWidgetWidthList[g_hideWidgetCount - 1];
                    }

                    Common.Logger.E("addPath >>>> length >=2 g_offset : " + g_offset);
                    // Shifts every widget, hidden or not, by g_offset. In the example the first
                    // arrow moves from 246 to 76, which sits just after the 30-wide ellipsis at
                    // 46. The shift adds in reversed layouts because those x values are mirrored.
                    for (int i = 0; i < g_allWidgetList.Count; i++)
                    {
                        View item = g_allWidgetList[i];
                        if (i < g_hideWidgetCount)
                        {
                            item.Opacity = 0;
                        }

                        if (Common.Global.GetInstance().IsReversed)
                        {
                            item.PositionX = item.PositionX + g_offset;
                        }
                        else
                        {
                            item.PositionX = item.PositionX - g_offset;
                        }
                    }

                    Common.Logger.E("[FolderPathView]after adjust g_nextWidgetPos : " + g_nextWidgetPos);
                }

                Common.Logger.E("createImage g_nextWidgetPos : " + g_nextWidgetPos);
                // The arrow goes at the possibly reduced g_nextWidgetPos, and its width entry is
                // appended in step so both lists stay aligned.
                g_allWidgetList.Add(createImage(g_nextWidgetPos));
                g_allWidgetWidthList.Add(IMAG_WIDTH);

                if (Common.Global.GetInstance().IsReversed)
                {
                    g_allWidgetList[g_allWidgetList.Count - 1].PositionX = UIConstants.SCREEN_W - g_allWidgetList[g_allWidgetList.Count - 1].SizeWidth - g_allWidgetList[g_allWidgetList.Count - 1].PositionX;
                }

                g_nextWidgetPos += IMAG_WIDTH;
                // The label is placed after the arrow only now, so it reflects any shift applied
                // above.
                txtLabel.PositionX = g_nextWidgetPos;
                g_allWidgetList.Add(txtLabel);
                g_allWidgetWidthList.Add(width);

                g_nextWidgetPos += width;
                Common.Logger.E("After add g_allWidgetList count " + g_allWidgetList.Count);

                if (Common.Global.GetInstance().IsReversed)
                {
                    g_allWidgetList[g_allWidgetList.Count - 1].PositionX = UIConstants.SCREEN_W - g_allWidgetList[g_allWidgetList.Count - 1].SizeWidth - g_allWidgetList[g_allWidgetList.Count - 1].PositionX;
                }
            }
        }

        /// <summary>
        /// The bar spans the full 1920 width at y 120, and its child widgets use left-to-right x
        /// coordinates measured from its left edge.
        /// </summary>
        private void CreateBGView()
        {
            titleView = new Tizen.NUI.BaseComponents.View();
            titleView.Size2D = new Size2D(1920, 78);
            titleView.Position = new Position(0.0f, 120.0f, 0.0f);
            titleView.ParentOrigin = ParentOrigin.TopLeft;
            titleView.PivotPoint = PivotPoint.TopLeft;
            parentView.Add(titleView);
        }

        private void Update(object sender, SAF.PropertyChangedEventArgs e)
        {
            Common.Logger.E("[FolderPathView.cs@PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);
            if (e.PropertyName.Equals("ContentModel"))
            {
            }
        }

        /// <summary>
        /// Disposes the ellipsis and every widget in the list, and resets all counters.
        /// g_nextWidgetPos returns to 0 because the next addPath sets LEFT_GAP itself.
        /// </summary>
        public void clearAllPath()
        {
            Common.Logger.E("[FolderPathView]Clear all path, path count: " + g_folderPathArray.Count);

            if (g_ellipsizeWidget != null)
            {
                g_ellipsizeWidget.Hide();
                g_ellipsizeWidget.Dispose();
                g_ellipsizeWidget = null;
            }

            g_allWidgetWidthList.Clear();

            firstCreateEllipsizeWidget = true;
            g_ellipsizeWidgetNewCreate = false;

            g_nextWidgetPos = 0;
            g_offset = 0;
            g_folderPathArray.Clear();
            g_hideWidgetCount = 0;
            int size = g_allWidgetList.Count;
            // Walks backwards, so RemoveAt never shifts an index that has not been visited yet.
            for (int i = size - 1; i >= 0; i--)
            {
                View item = g_allWidgetList[i];
                g_allWidgetList.RemoveAt(i);
                titleView.Remove(item);
                item.Hide();
                item.Dispose();
                item = null;
            }
            g_allWidgetList.Clear();
        }

        private void deletePath()
        {
            Common.Logger.E("[FolderPathView] deletePath");
            int folderCount = g_folderPathArray.Count;
            Common.Logger.E("[FolderPathView] deletePath >>>>> folderCount:" + folderCount);
            Common.Logger.E("deletePath >>>>> g_nextWidgetPos:" + g_nextWidgetPos);

            // The root entry is never removed; with one entry or none the call does nothing.
            if (folderCount >= 2)
            {
                //delete folder name widget
                View txtLabel = g_allWidgetList[g_allWidgetList.Count - 1];
                g_allWidgetList.RemoveAt(g_allWidgetList.Count - 1);
                Common.Logger.E("deletePath g_WidgetStack last widget >>> folder name:" + txtLabel.Name);
                titleView.Remove(txtLabel);
                txtLabel.Hide();
                txtLabel.Dispose();
                txtLabel = null;
                // Each removal of a widget pulls g_nextWidgetPos back by the width stored for it,
                // and then drops that width entry. The label is removed first, then its arrow.
                g_nextWidgetPos -= g_allWidgetWidthList[g_allWidgetWidthList.Count - 1];

                Common.Logger.E("deletePath g_widgetWidth>>> folder name Width:" + g_allWidgetWidthList[g_allWidgetWidthList.Count - 1]);
                g_allWidgetWidthList.RemoveAt(g_allWidgetWidthList.Count - 1);

                //delete image widget
                txtLabel = g_allWidgetList[g_allWidgetList.Count - 1];
                g_allWidgetList.RemoveAt(g_allWidgetList.Count - 1);
                titleView.Remove(txtLabel);
                txtLabel.Hide();
                txtLabel.Dispose();
                txtLabel = null;
                g_nextWidgetPos -= g_allWidgetWidthList[g_allWidgetWidthList.Count - 1];

                Common.Logger.E("deletePath g_widgetWidth>>> image Width:" + g_allWidgetWidthList[g_allWidgetWidthList.Count - 1]);
                g_allWidgetWidthList.RemoveAt(g_allWidgetWidthList.Count - 1);

                Common.Logger.E("deletePath last g_folderPathArray>>> folder name:" + g_folderPathArray[g_folderPathArray.Count - 1]);
                g_folderPathArray.RemoveAt(g_folderPathArray.Count - 1);

                g_offset = 0;

                if (g_hideWidgetCount > 0)
                {
                    if (g_ellipsizeWidgetNewCreate)
                    {
                        g_ellipsizeWidgetNewCreate = false;
                    }
                }

                bool breakCurrent = false;
                // Reveals hidden widgets again, nearest to the ellipsis first, while the space
                // freed by the delete allows it. The loop stops on the first pair that would not
                // fit.
                while (g_hideWidgetCount > 0 && !breakCurrent)
                {
                    Common.Logger.E("deletePath >>>>>  g_hideWidgetCount: " + g_hideWidgetCount);
                    Common.Logger.E("deletePath >>>>> enter adjust  g_nextWidgetPos: " + g_nextWidgetPos);
                    if (g_hideWidgetCount >= 2)
                    {
                        // Index i is the last hidden label and i-1 its arrow, so each pass reveals
                        // one arrow and label pair. For example, 3 hidden widgets with room for a
                        // pair drop to 1.
                        for (int i = g_hideWidgetCount - 1; i > 0; i -= 2)
                        {
                            Common.Logger.E("[FolderPathView] g_WidgetStack  i :" + i);
                            Common.Logger.E("[FolderPathView] deletePath >>>>>  g_nextWidgetPos + IMAG_WIDTH + g_widgetWidth[i]:" + (g_nextWidgetPos + IMAG_WIDTH + g_allWidgetWidthList[i]));
                            int width = g_allWidgetWidthList[i];
                            Common.Logger.E("[FolderPathView]text width w:" + width);
                            Common.Logger.E("g_nextWidgetPos:" + g_nextWidgetPos);
                            // Checks whether the label and an arrow width would still fit within
                            // 1920 pixels once revealed.
                            if (g_nextWidgetPos + IMAG_WIDTH + width > 1920)
                            {
                                Common.Logger.E("[FolderPathView] No enough space");
                                breakCurrent = true;
                                break;
                            }
                            g_nextWidgetPos = g_nextWidgetPos + g_allWidgetWidthList[i - 1] + g_allWidgetWidthList[i];
                            g_offset = g_offset + g_allWidgetWidthList[i - 1] + g_allWidgetWidthList[i];
                            g_hideWidgetCount -= 2;
                            if (g_hideWidgetCount <= 1)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // One hidden widget remains: the root label at index 0. Revealing it
                        // removes the ellipsis, so the ellipsis width is taken back out of both
                        // the position and the shift.
                        int width = g_allWidgetWidthList[0];
                        Common.Logger.E("text width w:" + width);
                        if (g_nextWidgetPos + width > 1920)
                        {
                            breakCurrent = true;
                            break;
                        }
                        g_nextWidgetPos += g_allWidgetWidthList[0];
                        g_offset += g_allWidgetWidthList[0];
                        g_hideWidgetCount -= 1;
                        int ellipsizeTxtW = Utility.GetInstance().GetTextWidth("...", 30);
                        g_offset = g_offset - ellipsizeTxtW;
                        g_nextWidgetPos = g_nextWidgetPos - ellipsizeTxtW;
                    }
                }

                // With nothing hidden, the ellipsis label is no longer needed and is disposed.
                if (g_hideWidgetCount == 0)
                {
                    if (g_ellipsizeWidget != null)
                    {
                        g_ellipsizeWidget.Opacity = 0;
                        g_ellipsizeWidget.Dispose();
                        g_ellipsizeWidget = null;
                    }
                }

                Common.Logger.E("[FolderPathView]deletePath >>>>>  g_offset: " + g_offset);
                // Shifts widgets back the opposite way from addPath, and makes each widget from
                // g_hideWidgetCount onward visible again. Nothing moves if no widget was revealed.
                if (g_offset > 0)
                {
                    for (int i = 0; i < g_allWidgetList.Count; i++)
                    {
                        View item = g_allWidgetList[i];
                        if (Common.Global.GetInstance().IsReversed)
                        {
                            item.PositionX = item.PositionX - g_offset;
                        }
                        else
                        {
                            item.PositionX = item.PositionX + g_offset;
                        }

                        if (i >= g_hideWidgetCount)
                        {
                            item.Opacity = 255;
                        }
                    }
                }
            }

            Common.Logger.E("[FolderPathView] deletePath >>>>> after delete folderCount:" + g_folderPathArray.Count);
            Common.Logger.E("[FolderPathView] deletePath >>>>> after delete g_nextWidgetPos:" + g_nextWidgetPos);
        }

    }
}
