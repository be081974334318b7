/*
 * Shows a modal details popup for one media item over a dimmed full-screen layer, driven through
 * the IBaseView lifecycle. RenderView sets the text styles and turns the item's Data seconds into
 * a date. It then runs CreateBG, Judge, CreatePopup and at most one type-specific builder, in that
 * order; Judge fills the string fields that the builders display. The row builders lay out
 * label/value cells, join their texts into voiceText for Tts, and start a 60 s idle timer that
 * closes the popup through Router. DTV recordings also fill a clipped synopsis box that Up/Down
 * pages in 350-pixel steps. DestroyView unsubscribes, stops the timers and removes the layer.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.Globalization;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service;
using TextResources;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Keeps the popup's widgets and the item's display strings as fields, so one instance serves
    /// one rendered popup. RenderView builds everything and DestroyView tears the layer down.
    /// Several label fields are reassigned by each builder, so after a render they refer to the
    /// widgets of whichever layout was built.
    /// </summary>
    public class InforWindow : IBaseView
    {
        /// <summary>
        /// Set in RenderView from the main view's background view. CreateBG adds bgView to it and
        /// DestroyView removes bgView from it, so RenderView must have run before either.
        /// </summary>
        private View parentView;
        private MainView mainView;
        /// <summary>
        /// Stays null until CreateBG runs, which happens only for an item with model data.
        /// ShowView, HideView, onHidePopup and DestroyView all test it, so after a render that
        /// built nothing they do no UI work.
        /// </summary>
        private View bgView = null;
        /// <summary>
        /// Created by CreatePopup as a child of bgView. The header, every label/value row, the
        /// recorder widgets and the scrollbar are added to it, and it receives the key events.
        /// </summary>
        private Popup popupCtr;

        /// <summary>
        /// Display strings that Judge fills from the item. An empty or zero source value becomes "
        /// - ", so no builder ever shows a blank value cell.
        /// </summary>
        private string title;
        private string format;
        private string location;
        private string artist;
        private string album;
        private string genre;
        private string create;
        private string size;
        private string resolution;
        private string duration;

        /// <summary>
        /// Hd holds the quality value as text for the recorder rows. strData is the formatted date
        /// that RenderView builds before Judge runs; Judge copies it into create only when Data is
        /// non-zero.
        /// </summary>
        private string channel;
        private string Hd;
        private string strData;

        /// <summary>
        /// Label widgets that each builder creates anew. Their Text values are joined into
        /// voiceText after layout, so every label that a builder's voiceText reads must be created
        /// by that same builder first.
        /// </summary>
        private SAFTextLabel Widget;
        private SAFTextLabel WidgetForPrv;
        private SAFTextLabel WidgetForMultiItems;
        private SAFTextLabel Information;
        /// <summary>
        /// Receives a new label for each labelled row in SetItemInfor. Earlier colons stay children
        /// of the popup, while this field refers only to the latest one.
        /// </summary>
        private SAFTextLabel Colon;
        private SAFTextLabel Title;
        private SAFTextLabel TitleInfor;

        private SAFTextLabel Create;
        private SAFTextLabel CreateInfor;

        private SAFTextLabel Format;
        private SAFTextLabel FormatInfor;

        private SAFTextLabel Size;
        private SAFTextLabel SizeInfor;

        private SAFTextLabel Resolution;
        private SAFTextLabel ResolutionInfor;

        private SAFTextLabel Location;
        private SAFTextLabel LocationInfor;

        private SAFTextLabel Artist;
        private SAFTextLabel ArtistInfor;

        private SAFTextLabel Album;
        private SAFTextLabel AlbumInfor;

        private SAFTextLabel Genre;
        private SAFTextLabel GenreInfor;

        private SAFTextLabel Duration;
        private SAFTextLabel DurationInfor;

        private SAFTextLabel SavedData;
        private SAFTextLabel SavedDataInfor;
        

        private SAFTextLabel Quality;
        private SAFTextLabel TvMode;
        private SAFTextLabel CableInfo;
        private SAFTextLabel ChannelNum;
        private SAFTextLabel ChannelTitle;


        /// <summary>
        /// The sentence passed to Tts.Play. It is rebuilt at the end of each row builder from the
        /// label texts, in visual order.
        /// </summary>
        private string voiceText = "";

        /// <summary>
        /// Judge replaces this with the global path stack, so the empty stack created here matters
        /// only until Judge runs for an item that has a file path.
        /// </summary>
        private Stack<string> InfopathStack = new Stack<string>();
        /// <summary>
        /// Its length is fixed when the instance is created, from the global path depth. Judge
        /// copies the stack into it. Slots beyond the stack's count keep what they held, which is
        /// null on a fresh instance.
        /// </summary>
        private string[] FolderPathArray = new string[Global.GetInstance().GetPathStackDepth()];

        /// <summary>
        /// Read from the window once, when the instance is created. RenderView overwrites the
        /// height from the width, and the width also positions WidgetForPrv and the ATV synopsis
        /// box.
        /// </summary>
        int mycontentWidth = Window.Instance.Size.Width;
        int mycontentHeight = Window.Instance.Size.Height;
        /// <summary>
        /// The idle close timer. Null means none is running, and StartTimer, StopTimer and the tick
        /// handler each restore null after disposing it.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// Y of the row being laid out by the photo, music and video builders, recomputed before
        /// each row.
        /// </summary>
        float tempPosY = 0.0f;

        /// <summary>
        /// Text style shared by every label. RenderView sets these before anything is built, and
        /// each label copies them when it is created, so a later change does not restyle labels
        /// already built.
        /// </summary>
        float titleTextSize = 0.0f;
        float bodyTextSize = 0.0f;
        string titleTextFont = "";
        string bodyTextFont = "";
        /// <summary>
        /// Colour components in the order red, green, blue, alpha, read by index 0 to 3 wherever a
        /// Color is built from them.
        /// </summary>
        float[] titleTextColor = new float[4];
        float[] bodyTextColor = new float[4];
        /// <summary>
        /// Created only by RenderScroll when the synopsis needs more than one page. It stays null
        /// otherwise, and while it is null onKeyPressedEvent does not scroll on Up or Down.
        /// </summary>
        private ScrollBar scroll = null;

        /// <summary>
        /// synopsisView is the visible, clipping box. contentTextContainer sits inside it, holds
        /// the icon, guidance and synopsis, and is the view whose Y changes when scrolling.
        /// </summary>
        private View synopsisView;
        private View contentTextContainer;
        /// <summary>
        /// Measured synopsis height, plus the guidance row when there is one. CheckMaxPage and both
        /// roll methods derive the page count and the last-step distances from it.
        /// </summary>
        private float contentRealHeight;
        /// <summary>
        /// Height given to contentTextContainer. CreateRecorderInfor sets it to 1500 before the
        /// container is built.
        /// </summary>
        private int containerH;
        /// <summary>
        /// Visible height of the synopsis box. CheckMaxPage takes it and compares it with the
        /// remaining content height.
        /// </summary>
        private float contentContainerHeight;
        /// <summary>
        /// Length of one normal scroll step, set to 350 by Init.
        /// </summary>
        private float scrollHeightPerTime;

        /// <summary>
        /// Hides the scrollbar 3 s after it was last shown. Null when no hide is pending.
        /// </summary>
        Timer scrollTimer = null;
        /// <summary>
        /// currentPage is zero-based and runs from 0 to maxPage - 1. maxPage is the page count
        /// computed by CheckMaxPage.
        /// </summary>
        private int currentPage;
        private int maxPage;

        /// <summary>
        /// One animation reused for every scroll step. UpdatePosition stops and clears it before
        /// setting up each new move.
        /// </summary>
        Animation contentAnimation = new Animation();

        /// <summary>
        /// Created only when the item has guidance text. RenderDTVCommonInfor reads its height only
        /// in the matching guidance branch, so it is not read while null.
        /// </summary>
        private SAFTextLabel guidanceContex;

        /// <summary>
        /// Needs parentView, which RenderView sets before calling this. Once the layer exists,
        /// further calls do nothing and the existing layer is reused.
        /// </summary>
        public void CreateBG()
        {
            Logger.E("[PopupView]  CreateBG  mycontentWidth: " + mycontentWidth);
            // Built once. It is a fixed 1920x1080 translucent layer raised above the parent, so
            // the popup sits over a dimmed screen.
            if (bgView == null)
            {
                bgView = new View();
                bgView.Position = new Position(0, 0, 0);
                bgView.Size2D = new Size2D(1920, 1080);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = new Tizen.NUI.Color(0.0f, 0.1f, 0.1f, 0.4f);
                // The layer is given its parent before RaiseToTop, because raising orders a view
                // among its siblings under that parent.
                parentView.Add(bgView);
                bgView.RaiseToTop();
            }
        }


        /**
        * @brief Default local view render function
        * @param [in] ViewInfo viewInfo : The view info holding the selected item
        */
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("InforWindow Render");
            Logger.E("InforWindow Render mycontentWidth: " + mycontentWidth);
            Logger.E("InforWindow Render mycontentHeight: " + mycontentHeight);
            // Subscribed on each render and removed in DestroyView.
            EventMediator.On("HidePopup", onHidePopup);
            // The parent is fetched on every render rather than at construction, so CreateBG and
            // DestroyView both use the view that was current when this popup was rendered.
            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetBgView();
            // Only a width of 1280 is treated as the 720-line screen. Every other width is taken
            // as 1080 lines.
            if (mycontentWidth == 1280)
            {
                mycontentHeight = 720;
            }
            else
            {
                mycontentHeight = 1080;
            }
            // Defaults for normal contrast: 46-point title and 30-point body in the same font
            // family. Title and body share one colour code and differ only in the second GetColor
            // argument, 255 against 230.
            titleTextSize = 46;
            titleTextFont = "QuavilorOneUI_400 46px";
            titleTextColor = Utility.GetInstance().GetColor("#262626", 255);

            bodyTextSize = 30;
            bodyTextFont = "QuavilorOneUI_400 30px";
            bodyTextColor = Utility.GetInstance().GetColor("#262626", 230);
            try
            {
                // High contrast switches all text to white. A failure here keeps the default dark
                // colours.
                if (Utility.GetInstance().Ishightcontrast)
                {
                    bodyTextColor = Utility.GetInstance().GetColor("#ffffff", 255);
                    titleTextColor = Utility.GetInstance().GetColor("#ffffff", 255);
                }
            }
            catch (Exception e)
            {
                Logger.E("[InforWindow]RenderView set highContrast error: " + e.Message);
            }

            // A null viewInfo only logs. bgView then stays null, so the later lifecycle calls do
            // no UI work.
            if (viewInfo != null)
            {
                // Without a ContentBaseModel parameter, the router goes back at once and nothing
                // is built.
                ContentBaseModel data = viewInfo.navigateViewInfo.Parameter as ContentBaseModel;
                if (data != null)
                {
                    // ItemData carries every field that Judge and the type builders read, so the
                    // same item flows through all of them.
                    ContentModel item = data.ItemData;
                    double alarmsec = (double)item.Data;
                    // The Unix epoch is advanced by item.Data seconds and then moved to local time
                    // with the zone offset in force on that date. Example: Data 86400 gives one day
                    // after the epoch. The date is formatted here for every item, but Judge only
                    // shows it when Data is non-zero.
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    dt = dt.AddSeconds(alarmsec);
                    dt = dt.ToLocalTime();
                    // Formatted before Judge runs, because Judge copies this text into create when
                    // Data is non-zero.
                    strData = Utility.GetInstance().GetDateText(dt);
                    // Order matters: the background must exist before CreatePopup adds to it, and
                    // Judge fills the strings that the Create*Infor methods display.
                    CreateBG();
                    Judge(item);
                    CreatePopup();
                    // Types 7/1 are photos, 2 is music, 0/6 is video and 3 is a recording. Any
                    // other type gets only the header. It then has no idle timer and nothing is
                    // read aloud.
                    if (item.MediaItemType == 7 || item.MediaItemType == 1)
                    {
                        CreatePhotoInfor(item);
                    }
                    else if (item.MediaItemType == 2)
                    {
                        CreateMusicInfor(item);
                    }
                    else if (item.MediaItemType == 0 || item.MediaItemType == 6)
                    {
                        CreateVideoInfor(item);
                    }
                    else if (item.MediaItemType == 3)
                    {
                        CreateRecorderInfor(item);
                    }
                }
                else
                {
                    // Going back at once means no popup appears for an item without model data,
                    // and bgView stays null.
                    Router.GetInstance().Back();
                }
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }

        /// <summary>
        /// Acts only if this popup was actually built.
        /// </summary>
        private void onHidePopup(object o)
        {
            // Subscribed under HidePopup in RenderView and removed in DestroyView. The event
            // argument is not read.
            Logger.E("[InforWindow]onHidePopup");
            // bgView is non-null only after a render that built the popup, so a HidePopup event
            // reaching an unbuilt popup is ignored.
            if (bgView != null)
            {
                // Both timers are stopped before navigating back, so neither the idle close nor
                // the scrollbar hide fires afterwards.
                StopTimer();
                Router.GetInstance().Back();
                Logger.End("[InforWindow]hide popup");
            }
        }

        /// <summary>
        /// Nulls the timer before calling Back. A later StopTimer from onHidePopup or DestroyView
        /// then finds nothing to stop or dispose. Returning false makes the tick one-shot.
        /// </summary>
        bool InforWindowTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[InforWindow] timer Callback InforWindowTimer_Tick");
            // If StopTimer already cleared the field, this tick does nothing, so this handler
            // calls Back at most once per timer.
            if(timer != null)
            {
                timer.Stop();
                timer.Tick -= InforWindowTimer_Tick;
                timer.Dispose();
                timer = null;
                Logger.E("InforWindowTimer_Tick to return back");
                Router.GetInstance().Back();
            }
            Logger.E("InforWindowTimer_Tick end");
            return false;
        }

        /// <summary>
        /// Fills the display strings. Missing text or zero values become " - ", except size, where
        /// zero shows "0B".
        /// </summary>
        private void Judge(ContentModel item)
        {
            //title 
            if (string.IsNullOrEmpty(item.DisplayName))
            {
                // Null and empty both fall back to the placeholder. The same test is used for
                // artist, album, format, channel and genre.
                title = " - ";
            }
            else
            {
                title = item.DisplayName;
            }

            //artist 
            if (string.IsNullOrEmpty(item.Artist))
            {
                artist = " - ";
            }
            else
            {
                artist = item.Artist;
            }

            //album 
            if (string.IsNullOrEmpty(item.Album))
            {
                album = " - ";
            }
            else
            {
                album = item.Album;
            }

            //create 
            if (item.Data == 0)
            {
                create = " - ";
            }
            else
            {
                // strData was formatted in RenderView from this same Data value. A zero Data would
                // format as the epoch moment, so it shows the placeholder instead.
                create = strData;
            }

            //format
            if (string.IsNullOrEmpty(item.Format))
            {
                format = " - ";
            }
            else
            {
                format = item.Format;
            }

            //size
            if (item.Size == 0)
            {
                size = "0B";
            }
            else
            {
                // Non-zero sizes are turned into text by the shared utility, which also decides
                // the units shown.
                size = Utility.GetInstance().ConvertSizeToText(item.Size);
            }
            //resolution
            resolution = (item.Height * item.Width).ToString();
            // Shows " - " if either side is zero, else "WidthXHeight". Example: 1920 and 1080 give
            // "1920X1080".
            if (item.Height == 0 || item.Width == 0)
            {
                resolution = " - ";
            }
            else
            {
                resolution = item.Width + "X" + item.Height;
            }
            //duration
            if (item.Duration == 0)
            {
                duration = " - ";
            }
            else
            {
                // Non-zero durations go through the shared time formatter, with false as its
                // second argument. Zero counts as unknown.
                duration = Utility.GetInstance().GetTimeString(item.Duration, false);
            }

            //CHANNEl
            if (string.IsNullOrEmpty(item.ChannelNum))
            {
                channel = " - ";
            }
            else
            {
                channel = item.ChannelNum;
            }

            //quality
            if (item.Hd == 0)
            {
                Hd = " - ";
            }
            else
            {
                // The raw number is shown as text; for example, 2 becomes "2". Zero means there is
                // no value and shows the placeholder.
                Hd = item.Hd.ToString();
            }

            if (string.IsNullOrEmpty(item.Genre))
            {
                genre = " - ";
            }
            else
            {
                genre = item.Genre.ToString();
            }

            //location 
            if (!string.IsNullOrEmpty(item.FilePath))
            {
                // For an item with a file path, the location always begins with the device name.
                // Folder segments are appended below unless DeviceType is 4.
                location = LaunchParamters.GetInstance().DeviceName;
                // From here the field refers to the stack returned by Global, not the one created
                // with the instance.
                InfopathStack = Global.GetInstance().GetPathStack();
                // Copies into the array from index 0, top of the stack first, which is why the
                // loop below walks it backwards.
                InfopathStack.CopyTo(FolderPathArray, 0);
                // When DeviceType is 4, the location is only the device name, with no folder path.
                if (LaunchParamters.GetInstance().DeviceType != 4)
                {
                    // Stack.CopyTo writes the top of the stack first, so walking the array from
                    // its end gives root-to-leaf order. Example: with "A" pushed and then "B", the
                    // array is ["B","A"] and the result is "Dev/A/B". Slots past the stack's count
                    // stay null and add a bare "/". CopyTo throws if the stack is deeper than the
                    // array, which is sized once from GetPathStackDepth at construction.
                    for (int i = FolderPathArray.Length - 1; i >= 0; i--)
                    {
                        Logger.E("InforWindow : depth[ " + i + "] " + FolderPathArray[i]);
                        location += "/";
                        location += FolderPathArray[i];
                    }
                    // Collapses each run of slashes into one ">", so the empty slots vanish.
                    // "Dev//A/B" becomes "Dev>A>B".
                    location = replaceAll(location, "/", ">");
                    // Length after the slashes have been collapsed. It drives the shortening loop
                    // below.
                    int totalLocationLength = location.Length;
                    // Splitting on '>' puts the device name at index 0, followed by the folders
                    // from root to leaf. Example: "Dev>A>B" gives ["Dev","A","B"].
                    string[] foldername = location.Split('>');

                    // A single segment (a device name with no folders) has nothing to shorten.
                    if (foldername.Length != 1)
                    {
                        // Index of the next segment to shorten. It starts at the device name
                        // itself, so the device name is the first text to be replaced.
                        int jj = 0;
                        // Shortens the path until it is at most 789 characters. On pass jj, every
                        // occurrence of folder name jj becomes "...". From the second pass on, the
                        // previous "...>" collapses to a space, so "...>...>" does not pile up.
                        // string.Replace hits every occurrence, including the same text inside
                        // later folder names. The loop stops once jj reaches the last index, so
                        // the final folder name is never replaced and the loop always ends.
                        while (totalLocationLength > 789)
                        {
                            if (jj > 0)
                            {
                                location = location.Replace("...>", " ");
                            }
                            location = location.Replace(foldername[jj], "...");
                            jj += 1;
                            // Recomputed from the shortened string, so the loop test sees the new
                            // length.
                            totalLocationLength = (int)(location).Length;
                            if (jj == (foldername.Length - 1))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Items without a file path show the placeholder and never touch the path stack.
                location = " - ";
            }
        }

        /// <summary>
        /// A null input returns a single space. Otherwise the input is trimmed and each run of one
        /// or more "/" becomes s2.
        /// </summary>
        string replaceAll(string s, string s1, string s2)
        {
            if (s == null)
            {
                return " ";
            }
            // Trimming runs before the replacement. Example: " Dev//A/B " with ">" as s2 becomes
            // "Dev>A>B".
            return Regex.Replace(s.Trim(), @"\/+",s2);
        }        
     
        /**
        * @brief Default local view create function
        */
        public void CreatePopup()
        {
            // Needs bgView from CreateBG, because the popup is added to it. Builds a one-button
            // popup sized and placed from OSDDefines, adds an untexted full-size label and the
            // centred header, then gives the popup focus.
            Logger.E("InforWindow CreatePopup");
            // The string names a popup style. As a child of the dim layer, the popup is hidden
            // whenever bgView is hidden.
            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            // With PositionUsesPivotPoint and a top-left pivot, Position is the popup's top-left
            // corner inside bgView.
            popupCtr.PositionUsesPivotPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.TopLeft;
            popupCtr.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.PopupHeight);
            popupCtr.Position = new Position(OSDDefines.PopupPosX, OSDDefines.PopupPosY, 0);
            // Keys are handled on the popup itself, which is why it takes focus below.
            popupCtr.KeyEvent += onKeyPressedEvent;

            // set button text and color
            popupCtr.ButtonCount = 1;
            // A single OK button at index 0. The key handler closes the popup on Return, and every
            // builder reads this text back for voiceText.
            popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_OK);
            popupCtr.FocusedButtonIndex = 0;
            popupCtr.EnlargeType = EnlargeType.Button;
            popupCtr.Focusable = true;
            
            // Spans the whole popup with centred alignment, but no text is assigned to it here.
            Widget = new SAFTextLabel();
            Widget.ParentOrigin = ParentOrigin.TopLeft;
            Widget.PivotPoint = PivotPoint.TopLeft;
            Widget.Position = new Position(0, 0, 0.0f);
            Widget.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.PopupHeight);
            Widget.PointSize = bodyTextSize;
            Widget.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            Widget.FontFamily = bodyTextFont;
            Widget.VerticalAlignment = VerticalAlignment.Center;
            Widget.HorizontalAlignment = HorizontalAlignment.Center;
            Widget.Name = "widget";
            popupCtr.Add(Widget);
            Logger.E("popupCtr.SizeWidth: " + popupCtr.SizeWidth + "popupCtr.SizeHeight: " + popupCtr.SizeHeight);
            // Header 22 pixels from the top, full popup width and TitleHeight high, in the title
            // style. The row builders start below TitleHeight + GapHeight and speak its Text
            // first.
            Information = new SAFTextLabel();
            Information.ParentOrigin = ParentOrigin.TopLeft;
            Information.PivotPoint = PivotPoint.TopLeft;
            Information.Position = new Position(0, 22, 0.0f);
            Information.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.TitleHeight);
            Information.PointSize = titleTextSize;
            Information.TextColor = new Color(titleTextColor[0], titleTextColor[1], titleTextColor[2], titleTextColor[3]);;
            Information.FontFamily = titleTextFont;
            Information.VerticalAlignment = VerticalAlignment.Center;
            Information.HorizontalAlignment = HorizontalAlignment.Center;
            Information.Text = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;
            Information.Name = "information";
            popupCtr.Add(Information);
            Logger.E("popupCtr SizeWidth: " + popupCtr.SizeWidth);
            Logger.E("popupCtr SizeHeight: " + popupCtr.SizeHeight);
            Logger.E("Information SizeWidth: " + Information.SizeWidth);
            Logger.E("Information SizeHeight: " + Information.SizeHeight);
            Logger.E("Information posX: " + Information.PositionX);
            Logger.E("Information posY: " + Information.PositionY);

            // Raised above its siblings in bgView before focus is set.
            popupCtr.RaiseToTop();
            // Focus must land on the popup, or onKeyPressedEvent never receives keys.
            FocusManager.Instance.SetCurrentFocusView(popupCtr);
        }

        /// <summary>
        /// Lays out one cell of a label/value row directly on the popup. o must be a TextLabel, or
        /// nothing is added.
        /// </summary>
        public void SetItemInfor(object o, float itemWidth,float itemHeight,float posX,float posY, string itemText, string itemName,bool withColon)
        {
            // Called twice for each row, at the same posY: once for the label cell with withColon
            // true and once for the value cell with false. It sizes, styles, positions and adds
            // the cell, then adds a colon at the fixed ColonPosX column for label cells.
            Logger.E("InforWindow SetItemInfor");
            TextLabel itemText1= o as TextLabel;
            // An argument that is not a TextLabel is logged and skipped, so that row simply lacks
            // the cell.
            if(itemText1 == null)
            {
                Logger.E("InforWindow SetItemInfor item is null, return");
                return;
            }
            itemText1.ParentOrigin = ParentOrigin.TopLeft;
            itemText1.PivotPoint = PivotPoint.TopLeft;
            // Width and height are truncated to whole pixels.
            itemText1.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            itemText1.PointSize = bodyTextSize;
            itemText1.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            itemText1.FontFamily = bodyTextFont;
            itemText1.VerticalAlignment = VerticalAlignment.Center;
            if (Global.GetInstance().IsReversed)
            {
                // Mirrors the X in the reversed layout: PopupWidth - width - posX. Example: popup
                // 1000, width 300, posX 50 gives 650.
                itemText1.Position = new Position(OSDDefines.PopupWidth - itemWidth - posX, posY, 0.0f);
                // When reversed, label cells keep the label's default alignment and value cells
                // align to the end.
                if (withColon)
                {
                    Logger.E("language has reverse it, no need to set");
                }
                else
                {
                    itemText1.HorizontalAlignment = HorizontalAlignment.End;
                }
            }
            else
            {
                // Left to right, both cells start at posX and align to the beginning.
                itemText1.Position = new Position(posX, posY, 0.0f);
                itemText1.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Logger.E("InforWindow SetItemInfor itemWidth: " + itemWidth);
            Logger.E("InforWindow SetItemInfor itemHeight: " + itemHeight);
            Logger.E("InforWindow SetItemInfor posX: " + posX);
            Logger.E("InforWindow SetItemInfor posY: " + posY);
            itemText1.Text = itemText;
            itemText1.Name = itemName;
            // Added directly to the popup, so posX and posY are relative to the popup's top-left
            // corner.
            popupCtr.Add(itemText1);


            // Only label cells get a colon. Value cells pass false.
            if (withColon)
            {
                // A fresh colon for each labelled row. Only the newest is held in the field.
                Colon = new SAFTextLabel();
                Colon.ParentOrigin = ParentOrigin.TopLeft;
                Colon.PivotPoint = PivotPoint.TopLeft;
                // ColonWidth wide and as tall as its row.
                Colon.Size2D = new Size2D((int)OSDDefines.ColonWidth, (int)itemHeight);
                Colon.PointSize = bodyTextSize;
                Colon.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
                Colon.FontFamily = bodyTextFont;
                Colon.VerticalAlignment = VerticalAlignment.Center;
                if (Global.GetInstance().IsReversed)
                {
                    // The colon is raised 2 pixels against its row, and is mirrored from the right
                    // edge when reversed.
                    Colon.Position = new Position(OSDDefines.PopupWidth - OSDDefines.ColonWidth - OSDDefines.ColonPosX, posY - 2, 0.0f);
                    Colon.HorizontalAlignment = HorizontalAlignment.Center;
                }
                else
                {
                    Colon.Position = new Position(OSDDefines.ColonPosX, posY - 2, 0.0f);
                    Colon.HorizontalAlignment = HorizontalAlignment.Center;
                }
                Logger.E("SetItemInfor colonPosX: " + Colon.PositionX);
                Logger.E("SetItemInfor colonPosY: " + posY);
                Colon.Text = TextResources.TextResources.Resources.COM_SID_COLON;
                Colon.Name = "colon";
                popupCtr.Add(Colon);
            }
        }
        /**
        * @brief it's Create popup content about current Photo item data
        */
        public void CreatePhotoInfor(ContentModel item)
        {
            // Six rows: title, created, format, size, resolution and location. Row n sits at
            // TitleHeight + GapHeight + ItemHeight × n. Example: with TitleHeight 100, GapHeight
            // 20 and ItemHeight 50, the resolution row (n = 4) lands at Y 320.
            Logger.E("[InforWindow] CreatePhotoInfor");
            //Title
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight;
            Title = new SAFTextLabel();
            // Label cell with a colon. The next call adds the value cell, filled from the string
            // Judge prepared.
            SetItemInfor(Title, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_TITLE, "title",true);
            TitleInfor = new SAFTextLabel();
            SetItemInfor(TitleInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, title, "TitleInfor",false);
            //Created
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight;
            Create = new SAFTextLabel();
            SetItemInfor(Create, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.TV_SID_CREATED, "create",true);
            CreateInfor = new SAFTextLabel();
            // create holds the formatted date, or the placeholder when Data is zero.
            SetItemInfor(CreateInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, create, "CreateInfor",false);
            //Format
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            Format = new SAFTextLabel();
            SetItemInfor(Format, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, "format",true);
            FormatInfor = new SAFTextLabel();
            SetItemInfor(FormatInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, format, "FormatInfor",false);
            //Size
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            Size = new SAFTextLabel();
            SetItemInfor(Size, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, "size",true);
            SizeInfor = new SAFTextLabel();
            SetItemInfor(SizeInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, size, "SizeInfor",false);
            //Resolution
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            Resolution = new SAFTextLabel();
            SetItemInfor(Resolution, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_RESOLUTION, "resolution",true);
            ResolutionInfor = new SAFTextLabel();
            SetItemInfor(ResolutionInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, resolution, "ResolutionInfor",false);
            //Location
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            Location = new SAFTextLabel();
            SetItemInfor(Location, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.SID_LOCATION_GUIDE, "location",true);
            LocationInfor = new SAFTextLabel();
            // location was built by Judge and, when it ran past 789 characters, shortened there.
            SetItemInfor(LocationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, location, "LocationInfor",false);

            // The spoken text follows the visual order and ends with the button label and the word
            // for button.
            voiceText = Information.Text + ", " + Title.Text + ", " + TitleInfor.Text + ", " + Create.Text + ", " + CreateInfor.Text + ", " + Format.Text + ", " + FormatInfor.Text + ", " + Size.Text + ", " + SizeInfor.Text + ", " + Resolution.Text + ", " + ResolutionInfor.Text + ", " + Location.Text + ", " + LocationInfor.Text + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            // Starts the 60 s idle close once the popup is fully built.
            StartTimer();
            // Speech starts after the idle timer, so the time spent reading a long summary counts
            // toward the 60 s.
            Tts.Play(voiceText);
        }
        /**
        * @brief it's Create popup content about current Music item data
        */
        public void CreateMusicInfor(ContentModel item)
        {
            // Nine rows on the same grid as the photo layout: title, artist, album, genre,
            // duration, last saved, format, size and location. The last row sits ItemHeight × 8
            // below the first.
            Logger.E("InforWindow CreateMusicInfor");
            //Title
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight;
            Title = new SAFTextLabel();
            SetItemInfor(Title, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_TITLE, "title",true);
            TitleInfor = new SAFTextLabel();
            SetItemInfor(TitleInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, title, "TitleInfor",false);
            //Artist
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight;
            Artist = new SAFTextLabel();
            SetItemInfor(Artist, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_ARTIST, "artist",true);
            ArtistInfor = new SAFTextLabel();
            SetItemInfor(ArtistInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, artist, "ArtistInfor",false);
            //Album
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            Album = new SAFTextLabel();
            SetItemInfor(Album, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_ALBUM, "album",true);
            AlbumInfor = new SAFTextLabel();
            SetItemInfor(AlbumInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, album, "AlbumInfor",false);
            //Genre
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            Genre = new SAFTextLabel();
            SetItemInfor(Genre, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_GENRE, "genre",true);
            GenreInfor = new SAFTextLabel();
            SetItemInfor(GenreInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, genre, "GenreInfor",false);
            //Duration
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            Duration = new SAFTextLabel();
            SetItemInfor(Duration, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_DURATION, "duration",true);
            DurationInfor = new SAFTextLabel();
            SetItemInfor(DurationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, duration, "DurationInfor",false);
            //savedData
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            SavedData = new SAFTextLabel();
            SetItemInfor(SavedData, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.TV_SID_LAST_SAVED_NOT, "savedata",true);
            SavedDataInfor = new SAFTextLabel();
            // The last-saved value shows create, the same Data-derived date that the photo layout
            // shows as created.
            SetItemInfor(SavedDataInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, create, "savedataInformation",false);

            //Format
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 6;
            Format = new SAFTextLabel();
            SetItemInfor(Format, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, "format",true);
            FormatInfor = new SAFTextLabel();
            SetItemInfor(FormatInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, format, "FormatInfor",false);
            //Size
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 7;
            Size = new SAFTextLabel();
            SetItemInfor(Size, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, "size",true);
            SizeInfor = new SAFTextLabel();
            SetItemInfor(SizeInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, size, "SizeInfor",false);
            //Location
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 8;
            Location = new SAFTextLabel();
            SetItemInfor(Location, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.SID_LOCATION_GUIDE, "location",true);
            LocationInfor = new SAFTextLabel();
            SetItemInfor(LocationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, location, "LocationInfor",false);

            // Joined in row order, each label followed by its value, and ending with the OK text
            // and the word for button.
            voiceText = Information.Text + ", " + Title.Text + ", " + TitleInfor.Text + ", " + Artist.Text + ", " + ArtistInfor.Text + ", " + Album.Text + ", " + AlbumInfor.Text + ", " + Genre.Text + ", " + GenreInfor.Text + ", " + Duration.Text + ", " + DurationInfor.Text + ", " + SavedData.Text + ", " + SavedDataInfor.Text + ", " + Format.Text + ", " + FormatInfor.Text + ", " + Size.Text + ", " + SizeInfor.Text + ", " + Location.Text + ", " + LocationInfor.Text + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            // Starts the idle close and replaces any earlier timer.
            StartTimer();
            Tts.Play(voiceText);
        }
        /**
        * @brief it's Create popup content about current Video item data
        */
        public void CreateVideoInfor(ContentModel item)
        {
            // Seven rows: title, duration, last saved, format, size, resolution and location. They
            // use the same row formula as the photo layout.
            Logger.E("CreateVideoInfor");
            //Title
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight;
            Title = new SAFTextLabel();
            SetItemInfor(Title, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_TITLE, "title",true);
            TitleInfor = new SAFTextLabel();
            SetItemInfor(TitleInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, title, "TitleInfor",false);
            //Duration
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight;
            Duration = new SAFTextLabel();
            SetItemInfor(Duration, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_DURATION, "duration",true);
            DurationInfor = new SAFTextLabel();
            SetItemInfor(DurationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, duration, "durationInfor",false);

            //savedData
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            SavedData = new SAFTextLabel();
            SetItemInfor(SavedData, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.TV_SID_LAST_SAVED_NOT, "savedDate",true);
            SavedDataInfor = new SAFTextLabel();
            // create again supplies the last-saved date, or the placeholder for a zero Data.
            SetItemInfor(SavedDataInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, create, "savedDateInfor",false);
            //Format
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            Format = new SAFTextLabel();
            SetItemInfor(Format, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, "format",true);
            FormatInfor = new SAFTextLabel();
            SetItemInfor(FormatInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, format, "formatInfor",false);
            //Size
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            Size = new SAFTextLabel();
            SetItemInfor(Size, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY,TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT,"size",true);
            SizeInfor = new SAFTextLabel();
            SetItemInfor(SizeInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, size, "sizeInfor",false);
            //Resolution
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            Resolution = new SAFTextLabel();
            SetItemInfor(Resolution, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_RESOLUTION, "resolution",true);
            ResolutionInfor = new SAFTextLabel();
            SetItemInfor(ResolutionInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, resolution, "resolutionInfor",false);
            //Location
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 6;
            Location = new SAFTextLabel();
            SetItemInfor(Location, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.SID_LOCATION_GUIDE, "location",true);
            LocationInfor = new SAFTextLabel();
            SetItemInfor(LocationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, location, "locationInfor",false);

            // Spoken in row order with the header first, ending with the button text.
            voiceText = Information.Text + ", " + Title.Text + ", " + TitleInfor.Text + ", " + Duration.Text + ", " + DurationInfor.Text + ", " + SavedData.Text + ", " + SavedDataInfor.Text + ", " + Format.Text + ", " + FormatInfor.Text + ", " + Size.Text + ", " + SizeInfor.Text + ", " + Resolution.Text + ", " + ResolutionInfor.Text + ", " + Location.Text + ", " + LocationInfor.Text + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            StartTimer();
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Resets paging before a recording layout is built. The 350 step set here equals the
        /// constant that the roll formulas add back.
        /// </summary>
        private void Init()
        {
            Logger.E("InforWindow Init");
            maxPage = 0;
            currentPage = 0;
            scrollHeightPerTime = 350f;
            contentRealHeight = 0;
        }


        /**
        * @brief it's Create popup content about current Recorder item data
        */
        public void CreateRecorderInfor(ContentModel item)
        {
            // Recordings need 70 extra pixels of height for the synopsis box.
            popupCtr.SizeHeight = OSDDefines.PopupHeight + 70;
            // Resets paging before the synopsis height is measured.
            Init();
            // Grows the popup and resets paging. It builds the clipped synopsis box with its
            // scrolling container and the WidgetForPrv detail area, then hands off on TvMode to
            // the ATV or DTV builder.
            synopsisView = new View();
            // Placed at X SynopsisViewOffset and Y 350 inside the popup. ATV mode moves it just
            // below.
            synopsisView.Position = new Position((float)OSDDefines.SynopsisViewOffset, 350, 0f);
            synopsisView.Size2D = new Size2D(OSDDefines.SynopsisViewWidth, OSDDefines.SynopsisViewHeight);
            synopsisView.PositionUsesPivotPoint = true;
            synopsisView.ParentOrigin = ParentOrigin.TopLeft;
            synopsisView.PivotPoint = PivotPoint.TopLeft;
            // The box clips its children, so scrolled-out synopsis text is not drawn outside it.
            synopsisView.ClippingMode = ClippingModeType.ClipChildren;
            // A faint dark fill marks the area of the box.
            synopsisView.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.1f);
            popupCtr.Add(synopsisView);
            //for ATV mode
 
            if (item.TvMode == "ATV")
            {
                Logger.E("ATV ATV mode");
                // In ATV mode, X is 3.125% of screen width. Example: 1920 gives 60, 1280 gives 40.
                synopsisView.Position = new Position((float)(mycontentWidth * 0.03125) , 360, 0.0f);
            } 
            // A fixed 1500-pixel container. Scrolling moves this container inside the clipped box.
            containerH = 1500;

            contentTextContainer = new View();
            // Ten pixels narrower than the box, with its top-left at the box's top-left. Scrolling
            // changes only its Y.
            contentTextContainer.Size2D = new Size2D(synopsisView.Size2D.Width - 10, containerH);
            contentTextContainer.Position = new Position(0.0f, 0.0f, 0.0f);
            contentTextContainer.PositionUsesPivotPoint = true;
            contentTextContainer.ParentOrigin = ParentOrigin.TopLeft;
            contentTextContainer.PivotPoint = PivotPoint.TopLeft;
            synopsisView.Add(contentTextContainer);
            
            // Detail area for the recorder rows. It sits at 3.125% of screen width and about 123
            // pixels down, is CommonPVRItemSizeX wide and 199 high, and SetPvrItemInfor parents
            // rows to it.
            WidgetForPrv = new SAFTextLabel();
            WidgetForPrv.ParentOrigin = ParentOrigin.TopLeft;
            WidgetForPrv.PivotPoint = PivotPoint.TopLeft;
            WidgetForPrv.Position = new Position((float)(mycontentWidth * 0.03125), 123.0004f, 0.0f);
            WidgetForPrv.Size2D = new Size2D((int)OSDDefines.CommonPVRItemSizeX, 199);
            WidgetForPrv.PointSize = bodyTextSize;
            WidgetForPrv.FontFamily = bodyTextFont;
            WidgetForPrv.VerticalAlignment = VerticalAlignment.Center;
            WidgetForPrv.HorizontalAlignment = HorizontalAlignment.Center;
            popupCtr.Add(WidgetForPrv);
            // Only "ATV" and "DTV" get details. Any other mode leaves the box empty, with no timer
            // and no speech.
            if (item.TvMode.Equals("ATV"))
            {
                Logger.E("ChannelType = 1, ATV info");
                RenderATVCommonInfor();
            }
            else if (item.TvMode.Equals("DTV"))
            {
                Logger.E("ChannelType = 2, DTV info");
                RenderDTVCommonInfor(item);
            }
        }

        /// <summary>
        /// Measures text with the body font at 30 points. One pixel is added so the natural width
        /// is not clipped.
        /// </summary>
        private int getTextWidth(string text)
        {
            // Uses a throwaway label that is never given a parent, reads its natural width and
            // disposes it. The font string and 30-point size equal the body defaults set in
            // RenderView.
            int textWidth = 0;
            Logger.E("getTextWidth >>>> text:" + text);
            TextLabel textLabel = new TextLabel();
            textLabel.FontFamily = "QuavilorOneUI_400 30px";
            textLabel.PointSize = 30;
            textLabel.Text = text;
            // Example: a natural width of 120 returns 121.
            textWidth = textLabel.NaturalSize2D.Width + 1;
            Logger.E("getTextWidth >>>> textWidth:" + textWidth);
            textLabel.Dispose();
            return textWidth;
        }


        /// <summary>
        /// Lays out one recorder line inside WidgetForPrv. o must be a TextLabel.
        /// </summary>
        public void SetPvrItemInfor(object o, float itemWidth,float itemHeight,float posX,float posY,string itemText, string itemName)
        {
            // Unlike SetItemInfor, this adds no colon and parents the label to WidgetForPrv, so
            // posX and posY are relative to that widget.
            Logger.E("InforWindow SetPvrItemInfor");
            TextLabel itemText1= o as TextLabel;
            if(itemText1 == null)
            {
                Logger.E("InforWindow SetPvrItemInfor item is null, return");
                return;
            }
            itemText1.ParentOrigin = ParentOrigin.TopLeft;
            itemText1.PivotPoint = PivotPoint.TopLeft;
            itemText1.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            itemText1.PointSize = bodyTextSize;
            itemText1.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            itemText1.FontFamily = bodyTextFont;
            itemText1.VerticalAlignment = VerticalAlignment.Center;
            if (Global.GetInstance().IsReversed)
            {
                // In the reversed layout the X works out to -10 for every row, whatever posX is
                // passed.
                itemText1.Position = new Position(OSDDefines.CommonPVRItemSizeX - 10f - OSDDefines.CommonPVRItemSizeX, posY, 0.0f);
                itemText1.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                itemText1.Position = new Position(posX, posY, 0.0f);
                // Both layouts align to the beginning; only the X differs.
                itemText1.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Logger.E("InforWindow SetPvrItemInfor itemWidth: " + itemWidth);
            Logger.E("InforWindow SetPvrItemInfor itemHeight: " + itemHeight);
            Logger.E("InforWindow SetPvrItemInfor posX: " + posX);
            Logger.E("InforWindow SetPvrItemInfor posY: " + posY);
            itemText1.Text = itemText;
            itemText1.Name = itemName;
            WidgetForPrv.Add(itemText1);
        }

        /// <summary>
        /// Counts pages: one for the first view, plus one for every 350-pixel step while the
        /// remaining height still exceeds the visible box. Example: box 300, content 800 gives
        /// 800→450→100, so maxPage is 3. Content that fits, or zero height, gives 1.
        /// </summary>
        private void CheckMaxPage()
        {
            Logger.E("InforWindow CheckMaxPage");
            maxPage = 1;
            // Uses the box height as it is when this runs.
            contentContainerHeight = synopsisView.Size2D.Height;
            Logger.E("InforWindow contentContainerHeight: " + contentContainerHeight);
            Logger.E("InforWindow contentRealHeight: " + contentRealHeight);
            Logger.E("InforWindow scrollHeightPerTime" + scrollHeightPerTime);
            float temp = contentRealHeight;
            // The loop always ends, because each pass subtracts the positive 350 step.
            while (temp > contentContainerHeight)
            {
                maxPage += 1;
                temp -= scrollHeightPerTime;
            }
            Logger.E("InforWindow CheckMaxPage maxPage = " + maxPage);
        }

        /// <summary>
        /// Must follow CheckMaxPage, because it reads maxPage both for the creation test and for
        /// the thumb size.
        /// </summary>
        private void RenderScroll()
        {
            Logger.E("InforWindow RenderScroll maxPage:" + maxPage);
            // Created once, and only when the synopsis needs more than one page. The Up/Down keys
            // do nothing while scroll is null.
            if (scroll == null && maxPage > 1)
            {
                scroll = new ScrollBar("C_ScrollBar_WhiteV");
                scroll.Size2D = new Size2D(3, synopsisView.Size2D.Height);
                // The thumb takes 1/maxPage of the track. Example: a 300-pixel track with 3 pages
                // gives a 100-pixel thumb.
                scroll.ThumbSize = new Tizen.NUI.Size(3, (float)synopsisView.Size2D.Height / maxPage, 0);
                // A 0 to 100 range onto which SetScroll maps the pages. It starts at the top.
                scroll.MaxValue = 100;
                scroll.MinValue = 0;
                scroll.CurrentValue = 0;
                // 334 is the same figure that UpdatePosition uses as the synopsis animation's end
                // time.
                scroll.Duration = 334;
                // Reversed layouts anchor the bar by its top-right corner instead of its top-left.
                scroll.ParentOrigin = Global.GetInstance().IsReversed ? ParentOrigin.TopRight : ParentOrigin.TopLeft;
                scroll.PivotPoint = Global.GetInstance().IsReversed ? PivotPoint.TopRight : PivotPoint.TopLeft;
                scroll.PositionUsesPivotPoint = true;
                // X is the popup width minus 70, and Y matches the top of the synopsis box, so the
                // bar runs beside the box.
                scroll.Position = new Position(popupCtr.SizeWidth-70, synopsisView.PositionY, 0);
                popupCtr.Add(scroll);

                // The hide timer starts at once, so the bar disappears 3 s after it first appears
                // unless a scroll restarts the timer.
                CreateScrollTimer();
            }
        }

        private void CreateScrollTimer()
        {
            Logger.E("InforWindow CreateScrollTimer");
            // Any pending hide timer is removed first, so at most one exists.
            RemoveScrollTimer();
            // Hides the scrollbar 3 s after the last scroll. It returns false, so it fires once.
            scrollTimer = new Timer(3000);
            scrollTimer.Tick += ScrollTimerTick;
            scrollTimer.Start();
        }

        /// <summary>
        /// Does nothing when no hide timer exists. Otherwise it stops the timer, unhooks the
        /// handler, disposes it and clears the field.
        /// </summary>
        private void RemoveScrollTimer()
        {
            Logger.E("InforWindow RemoveScrollTimer");
            if (scrollTimer != null)
            {
                Logger.E("InforWindow RemoveScrollTimer dispose scrollTimer");
                scrollTimer.Stop();
                scrollTimer.Tick -= ScrollTimerTick;
                scrollTimer.Dispose();
                scrollTimer = null;
            }
        }

        /// <summary>
        /// Only hides the bar. The timer object stays referenced until RemoveScrollTimer disposes
        /// it, on the next CreateScrollTimer or StopTimer.
        /// </summary>
        private bool ScrollTimerTick(object source, EventArgs e)
        {
            Logger.E("InforWindow ScrollTimerTick");
            if (scroll != null)
            {
                scroll.Hide();
            }
            return false;
        }




        /// <summary>
        /// DTV: quality, size and location in WidgetForPrv, then the synopsis with optional
        /// guidance, paging and the scrollbar, and finally the summary row.
        /// </summary>
        private void RenderDTVCommonInfor(ContentModel item)
        {
            // Expects CreateRecorderInfor to have built synopsisView, contentTextContainer and
            // WidgetForPrv, and Judge to have filled Hd, size and location.
            Logger.E("[InforWindow]RenderDTVCommonInfor");
            float temppos = 0.0f;
            Quality = new SAFTextLabel();
            // The three detail rows sit 48 pixels apart at X 10 inside WidgetForPrv, starting at
            // about 47. This leaves the top for the summary row added later.
            temppos = 47.00052f;
            // Label and value share one cell, separated by a space, so there is no colon column in
            // this layout.
            SetPvrItemInfor(Quality, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.TV_SID_QUALITY+" "+Hd, "quality");

            Size = new SAFTextLabel();
            temppos = 95.00052f;
            SetPvrItemInfor(Size, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.TV_SID_SIZE_COLON + " " + size, "size");

            Location = new SAFTextLabel();
            temppos = 143.00052f;
            SetPvrItemInfor(Location, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.COM_SID_LOCATION + ": " + location, "location");

            // A 26-pixel-high icon at Y 10 in the scrolling container, so it moves with the
            // synopsis. Reversed layouts measure its X from the container's right edge.
            ImageItem managephoto = new ImageItem(null);
            managephoto.ParentOrigin = ParentOrigin.TopLeft;
            managephoto.PivotPoint = PivotPoint.TopLeft;
            managephoto.Size2D = new Size2D(OSDDefines.ImageWidth, 26);
            if (Global.GetInstance().IsReversed)
            {
                Logger.E("HeadView title text is reversed: true");
                managephoto.Position = new Position(contentTextContainer.SizeWidth - OSDDefines.ImageOffset - managephoto.SizeWidth, 10f, 0.0f);
            }
            else
            {
                managephoto.Position = new Position(OSDDefines.ImageOffset, 10f, 0.0f);
            }
            managephoto.BackgroundImage = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_thumb_g_w.png";
            managephoto.Opacity = 1.0f;
            contentTextContainer.Add(managephoto);

            Logger.E("InforWindow RenderDTVCommonInfor item.Guidance: " + item.Guidance);
            Logger.E("InforWindow RenderDTVCommonInfor item.Synopsis: " + item.Synopsis);

            // Kept in a local variable, but voiceText reads its Text at the end, so it is built
            // before the speech text.
            SAFTextLabel SynopsisText = new SAFTextLabel();
            SynopsisText.ParentOrigin = ParentOrigin.TopLeft;
            SynopsisText.PivotPoint = PivotPoint.TopLeft;
            SynopsisText.PointSize = bodyTextSize;
            SynopsisText.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            SynopsisText.FontFamily = bodyTextFont;
            SynopsisText.VerticalAlignment = VerticalAlignment.Center;

            //only set guidance , synopsiscontent in the second line
            float itempositionX = 0;
            // itempositionX and line2Height become the synopsis start X and Y, chosen by the
            // guidance test below.
            float line2Height = 0;
            // With no guidance, the icon stays in the tree but is hidden with opacity 0, and the
            // synopsis starts at (10,10). Otherwise the guidance takes the first 48-pixel row and
            // the synopsis starts below it.
            if (item.Guidance == null || item.Guidance == "")
            {
                managephoto.Opacity = 0;
                itempositionX = 10;
                line2Height = 10;
                Logger.E("InforWindow RenderDTVCommonInfor item.Guidance is null");
            }
            else
            {
                Logger.E("InforWindow RenderDTVCommonInfor item.Guidance is not null");
                // Full container width and 48 pixels high, the same pitch that the synopsis lines
                // are given later through LineSpacing.
                guidanceContex = new SAFTextLabel();
                guidanceContex.ParentOrigin = ParentOrigin.TopLeft;
                guidanceContex.PivotPoint = PivotPoint.TopLeft;
                guidanceContex.Text = item.Guidance;
                guidanceContex.Size2D = new Size2D((int)contentTextContainer.SizeWidth, 48);
                guidanceContex.PointSize = bodyTextSize;
                guidanceContex.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
                guidanceContex.FontFamily = bodyTextFont;
                guidanceContex.VerticalAlignment = VerticalAlignment.Center;
                guidanceContex.Name = "guidanceContex";
                if (Global.GetInstance().IsReversed)
                {
                    Logger.E("HeadView title text is reversed: true");
                    // In the reversed layout, the guidance is placed from the right edge using its
                    // natural width.
                    guidanceContex.Position = new Position(contentTextContainer.SizeWidth - OSDDefines.GuidanceContexPosX - guidanceContex.NaturalSize2D.Width, 0, 0.0f);
                    guidanceContex.HorizontalAlignment = HorizontalAlignment.End;
                }
                else
                {
                    guidanceContex.Position = new Position(OSDDefines.GuidanceContexPosX, 0, 0.0f);
                    guidanceContex.HorizontalAlignment = HorizontalAlignment.Begin;
                }
                contentTextContainer.Add(guidanceContex);
                Logger.E("add guidance content in the first line of contentTextContainer");
                // The container's X is 0, so with guidance the synopsis starts 20 pixels in and
                // one 48-pixel row down.
                itempositionX = (float)(contentTextContainer.PositionX + 20);
                line2Height = 48.0f;
            }
            SynopsisText.Text = item.Synopsis;
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.NaturalSize2D.Width= "+ SynopsisText.NaturalSize2D.Width);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.NaturalSize2D.Height= "+ SynopsisText.NaturalSize2D.Height);
            Logger.E("InforWindow RenderDTVCommonInfor contentTextContainer.SizeWidth= " + contentTextContainer.SizeWidth);
            Logger.E("InforWindow RenderDTVCommonInfor contentTextContainer.SizeHeight= " + contentTextContainer.SizeHeight);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.Text= "+ SynopsisText.Text);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeWidth= "+SynopsisText.SizeWidth);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeHeight= "+SynopsisText.SizeHeight);
            float revertWidth =0 ;
            // Text wider than the container wraps to the container width. Shorter text keeps its
            // natural width, so the reversed layout can right-align it with revertWidth.
            if (SynopsisText.NaturalSize2D.Width>contentTextContainer.SizeWidth)
            {
                // Wrapping is switched on only when the text is wider than the container.
                SynopsisText.SizeWidth = contentTextContainer.SizeWidth;
                SynopsisText.MultiLine = true;
                SynopsisText.HorizontalAlignment = Global.GetInstance().IsReversed ? HorizontalAlignment.End : HorizontalAlignment.Begin;
                revertWidth = contentTextContainer.SizeWidth;
            }
            else
            {
                // Given the container width minus 20 and one 48-pixel row. The width policy then
                // switches to the natural size.
                SynopsisText.Size2D = new Size2D((int)contentTextContainer.SizeWidth-20, 48);
                Logger.E("RenderDTVCommonInfor Synopsis text width < content text container");
                revertWidth = SynopsisText.NaturalSize2D.Width;
                SynopsisText.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            }
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeWidth= "+SynopsisText.SizeWidth);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeHeight= "+SynopsisText.SizeHeight);
            Logger.E("update SynopsisText.SizeWidth= "+SynopsisText.SizeWidth);
            Logger.E("update SynopsisText.SizeHeight= "+SynopsisText.SizeHeight);
            Logger.E("RenderDTVCommonInfor revertWidth: "+revertWidth);
            if (Global.GetInstance().IsReversed)
            {
                // Reversed X is container width - itempositionX - revertWidth. Example: width 800,
                // itempositionX 20 and revertWidth 300 give 480.
                SynopsisText.Position = new Position(contentTextContainer.SizeWidth - itempositionX - revertWidth, line2Height, 0.0f);
                SynopsisText.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                SynopsisText.Position = new Position(itempositionX, line2Height, 0.0f);
                SynopsisText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            contentTextContainer.Add(SynopsisText);

            // The height is measured for the full container width, whichever width the label was
            // given above.
            float conterWidth = contentTextContainer.SizeWidth;
            float temp = 0;

            // The scroll height is the synopsis height for the container width, plus the 48-pixel
            // guidance row when guidance exists. CheckMaxPage relies on this value.
            if (string.IsNullOrEmpty(item.Guidance))
            {
                temp += SynopsisText.GetHeightForWidth(conterWidth);
            }
            else
            {
                temp += SynopsisText.GetHeightForWidth(conterWidth)+ guidanceContex.SizeHeight;
            }

            Logger.E("InforWindow RenderDTVCommonInfor contentPositionY= "+temp);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.NaturalSize2D.Height= "+SynopsisText.NaturalSize2D.Height);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeHeight= "+SynopsisText.SizeHeight);
            contentRealHeight = temp;
            Logger.E("InforWindow RenderDTVCommonInfor contentRealHeight= " + contentRealHeight);
            float lineheight = SynopsisText.NaturalSize2D.Height;
            // Sets the gap so that each wrapped line takes 48 pixels, the same pitch as the
            // guidance row. Example: a natural line height of 40 gives a spacing of 8. The height
            // used for paging was measured before this change.
            SynopsisText.LineSpacing = (float)(48.0f - lineheight);
            Logger.E("RenderDTVCommonInfor SynopsisText.LineSpacing = "+ SynopsisText.LineSpacing);


            // Order matters: CheckMaxPage needs contentRealHeight, and RenderScroll needs maxPage.
            CheckMaxPage();
            RenderScroll();


            // Summary row at (10,10) inside WidgetForPrv, above the detail rows at 47, 95 and 143.
            // The chained labels below are its children.
            WidgetForMultiItems = new SAFTextLabel();
            WidgetForMultiItems.ParentOrigin = ParentOrigin.TopLeft;
            WidgetForMultiItems.PivotPoint = PivotPoint.TopLeft;
            WidgetForMultiItems.Position = new Position(10, 10, 0.0f);
            WidgetForMultiItems.Size2D = new Size2D((int)OSDDefines.CommonPVRItemSizeX, OSDDefines.TextHeight);
            WidgetForMultiItems.PointSize = bodyTextSize;
            WidgetForMultiItems.FontFamily = bodyTextFont;
            WidgetForMultiItems.VerticalAlignment = VerticalAlignment.Center;
            WidgetForMultiItems.HorizontalAlignment = HorizontalAlignment.Center;
            WidgetForPrv.Add(WidgetForMultiItems);

            Title = new SAFTextLabel();
            Title.ParentOrigin = ParentOrigin.TopLeft;
            Title.PivotPoint = PivotPoint.TopLeft;
            // The recording's program title. The cap below keeps its width at most 250 pixels.
            Title.Text = item.ProgramTitle;

            Title.PointSize = bodyTextSize;
            Title.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            Title.FontFamily = bodyTextFont;
            Title.VerticalAlignment = VerticalAlignment.Center;
            Title.Name = "title";
            Logger.E("[InforWindow.cs]Title.Text = " + Title.Text);

            // Title, signal type, channel number and channel name are each capped at 250 pixels
            // wide, so one long value cannot push the rest of the row off the widget.
            float denominator = Title.NaturalSize2D.Width;
            Logger.E("Title width: " + denominator);
            if (denominator > 250) {
                Logger.E("Title width > 250 ");
                denominator = 250;
            }
            // Sized to the capped width, so a longer title is cut off at 250 pixels.
            Title.Size2D = new Size2D((int)denominator, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                // Reversed, it sits against the widget's right edge. Example: a CommonPVRItemSizeX
                // of 900 and a 250-pixel title give X 650.
                Title.Position = new Position(OSDDefines.CommonPVRItemSizeX - 0 - denominator, 0, 0.0f);
                Title.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                Title.Position = new Position(0, 0, 0.0f);
                Title.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            WidgetForMultiItems.Add(Title);
            Logger.I("Title.SizeWidth : " + Title.SizeWidth);
            Logger.I("Title.NaturalSize.Width : " + Title.NaturalSize2D.Width);
            // The first row is a chain: title | mode | signal | number | channel name | date. Each
            // item's X is taken from the previous one plus its width and Gap, so these must be
            // built in this order. In the reversed layout, the chain runs leftward from the right
            // edge.
            SAFTextLabel firstLineBar1 = new SAFTextLabel();
            firstLineBar1.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar1.PivotPoint = PivotPoint.TopLeft;
            firstLineBar1.Size2D = new Size2D((int)OSDDefines.LineWidth, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                // Reversed, the bar is placed Gap to the left of the title's left edge. The edge
                // is measured from the widget's right edge using the bar's natural width.
                firstLineBar1.PositionX = (float)(OSDDefines.CommonPVRItemSizeX - OSDDefines.Gap - firstLineBar1.NaturalSize2D.Width - Title.SizeWidth);
                firstLineBar1.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                // Example: a title at X 0 with width 250 and a Gap of 10 puts the bar at 260.
                firstLineBar1.PositionX = (float)(Title.PositionX + Title.SizeWidth + OSDDefines.Gap);
                Logger.I("firstLineBar1.PositionX : " + firstLineBar1.PositionX);
                firstLineBar1.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            firstLineBar1.PositionY = 0.0f;
            firstLineBar1.PointSize = bodyTextSize;
            firstLineBar1.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar1.FontFamily = bodyTextFont;
            firstLineBar1.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar1.Text = "|";
            WidgetForMultiItems.Add(firstLineBar1);



            TvMode = new SAFTextLabel();
            TvMode.ParentOrigin = ParentOrigin.TopLeft;
            TvMode.PivotPoint = PivotPoint.TopLeft;
            TvMode.Text = item.TvMode;
            // The box is 100 wide, but the next item is placed using TvMode's natural width.
            TvMode.Size2D = new Size2D((int)100, OSDDefines.TextHeight);
            
            if (Global.GetInstance().IsReversed)
            {
                TvMode.PositionX = (float)(firstLineBar1.PositionX - OSDDefines.Gap - TvMode.NaturalSize2D.Width);
                TvMode.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                TvMode.PositionX = (float)(firstLineBar1.PositionX + firstLineBar1.NaturalSize2D.Width + OSDDefines.Gap);
                TvMode.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            TvMode.PositionY = 0.0f;
            Logger.E("firstLineBar1.PositionX = " + firstLineBar1.PositionX);
            Logger.E("TvMode. TvMode.NaturalSize.Width = " + TvMode.NaturalSize2D.Width);
            Logger.E("TvMode.PositionX = " + TvMode.PositionX);
            TvMode.PointSize = bodyTextSize;
            TvMode.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            TvMode.FontFamily = bodyTextFont;
            TvMode.VerticalAlignment = VerticalAlignment.Center;
            TvMode.Name = "tvmode";
            WidgetForMultiItems.Add(TvMode);



            SAFTextLabel firstLineBar2 = new SAFTextLabel();
            firstLineBar2.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar2.PivotPoint = PivotPoint.TopLeft;
            if (Global.GetInstance().IsReversed)
            {
                firstLineBar2.PositionX = (float)(TvMode.PositionX - OSDDefines.Gap - firstLineBar2.NaturalSize2D.Width);
                firstLineBar2.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                // Placed after TvMode by its natural width plus Gap.
                firstLineBar2.PositionX = (float)(TvMode.PositionX + TvMode.NaturalSize2D.Width + OSDDefines.Gap);
                firstLineBar2.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Logger.E("left TvMode.PositionX = " + TvMode.PositionX);
            Logger.E("left firstLineBar２.PositionX = " + firstLineBar2.PositionX);
            Logger.E("left firstLineBar2.NaturalSize.Width = " + firstLineBar2.NaturalSize2D.Width);
            firstLineBar2.PositionY = 0.0f;
            firstLineBar2.Size2D = new Size2D((int)OSDDefines.LineWidth, OSDDefines.TextHeight);
            firstLineBar2.PointSize = bodyTextSize;
            firstLineBar2.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar2.FontFamily = bodyTextFont;
            firstLineBar2.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar2.Text = "|";
            WidgetForMultiItems.Add(firstLineBar2);

            CableInfo = new SAFTextLabel();
            CableInfo.ParentOrigin = ParentOrigin.TopLeft;
            CableInfo.PivotPoint = PivotPoint.TopLeft;
            CableInfo.PositionY = 0.0f;
            CableInfo.PointSize = bodyTextSize;
            CableInfo.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            CableInfo.FontFamily = bodyTextFont;
            CableInfo.VerticalAlignment = VerticalAlignment.Center;
            CableInfo.Text = item.SignalType;
            // Measured with a separate label and capped at 250. wid then sizes CableInfo and
            // spaces the next bar.
            int wid = getTextWidth(CableInfo.Text);
            if (wid > 250)
            {
                wid = 250;
            }
            CableInfo.Size2D = new Size2D((int)wid, OSDDefines.TextHeight);
            CableInfo.NaturalSize2D.Width = wid;
            Logger.E("CableInfo.Text = " + CableInfo.Text);
            Logger.E("wid = " + wid);
            Logger.E("CableInfo.NaturalSize.Width = " + CableInfo.NaturalSize2D.Width);
            if (Global.GetInstance().IsReversed)
            {
                // Reversed, its right edge sits Gap to the left of the second bar.
                CableInfo.PositionX = (float)(firstLineBar2.PositionX - OSDDefines.Gap - wid);
                CableInfo.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                CableInfo.PositionX = (float)(firstLineBar2.PositionX + firstLineBar2.NaturalSize2D.Width + OSDDefines.Gap);
                CableInfo.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Logger.E("firstLineBar2.PositionX = " + firstLineBar2.PositionX);
            Logger.E("CableInfo.NaturalSize.Width = " + CableInfo.NaturalSize2D.Width);
            Logger.E("CableInfo.PositionX = " + CableInfo.PositionX);
            CableInfo.Name = "cable";
            WidgetForMultiItems.Add(CableInfo);



            SAFTextLabel secondLineBar1 = new SAFTextLabel();
            secondLineBar1.ParentOrigin = ParentOrigin.TopLeft;
            secondLineBar1.PivotPoint = PivotPoint.TopLeft;
            secondLineBar1.PositionY = 0.0f;
            secondLineBar1.Size2D = new Size2D((int)OSDDefines.LineWidth, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                secondLineBar1.PositionX = (float)(CableInfo.PositionX - OSDDefines.Gap - secondLineBar1.NaturalSize2D.Width);
                secondLineBar1.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                // This uses the capped width wid rather than the label's natural width, so the bar
                // follows the width actually given to CableInfo.
                secondLineBar1.PositionX = (float)(CableInfo.PositionX + wid + OSDDefines.Gap);
                secondLineBar1.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            secondLineBar1.PointSize = bodyTextSize;
            secondLineBar1.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            secondLineBar1.FontFamily = bodyTextFont;
            secondLineBar1.VerticalAlignment = VerticalAlignment.Center;
            secondLineBar1.Text = "|";
            WidgetForMultiItems.Add(secondLineBar1);

            ChannelNum = new SAFTextLabel();
            ChannelNum.ParentOrigin = ParentOrigin.TopLeft;
            ChannelNum.PivotPoint = PivotPoint.TopLeft;
            ChannelNum.PositionY = 0.0f;
            ChannelNum.PointSize = bodyTextSize;
            ChannelNum.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            ChannelNum.FontFamily = bodyTextFont;
            ChannelNum.VerticalAlignment = VerticalAlignment.Center;
            ChannelNum.Text = item.ChannelNum;
            // Capped the same way. tempwid sizes ChannelNum and, when reversed, also sets its X.
            int tempwid = getTextWidth(ChannelNum.Text);
            if (tempwid > 250)
            {
                tempwid = 250;
            }
            ChannelNum.Size2D = new Size2D((int)tempwid, OSDDefines.TextHeight);
            Logger.E("InforWindow RenderDTVCommonInfor ChannelNum.Text = " + ChannelNum.Text);
            Logger.E("RenderDTVCommonInfor  wid = " + wid);
            if (Global.GetInstance().IsReversed)
            {
                ChannelNum.PositionX = (float)(secondLineBar1.PositionX - OSDDefines.Gap - tempwid);
                ChannelNum.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                ChannelNum.PositionX = (float)(secondLineBar1.PositionX + secondLineBar1.NaturalSize2D.Width + OSDDefines.Gap);
                ChannelNum.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            ChannelNum.Name = "channelnum";
            WidgetForMultiItems.Add(ChannelNum);
            Logger.E("[InforWindow.cs] ChannelNum.Text = " + ChannelNum.Text);

            SAFTextLabel secondLineBar2 = new SAFTextLabel();
            secondLineBar2.ParentOrigin = ParentOrigin.TopLeft;
            secondLineBar2.PivotPoint = PivotPoint.TopLeft;
            secondLineBar2.PositionY = 0.0f;
            secondLineBar2.Size2D = new Size2D((int)OSDDefines.LineWidth, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                secondLineBar2.PositionX = (float)(ChannelNum.PositionX - OSDDefines.Gap - secondLineBar2.NaturalSize2D.Width);
                secondLineBar2.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                // Left to right, the spacing after the channel number uses its natural width
                // rather than tempwid.
                secondLineBar2.PositionX = (float)(ChannelNum.PositionX + ChannelNum.NaturalSize2D.Width + OSDDefines.Gap);
                secondLineBar2.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            secondLineBar2.PointSize = bodyTextSize;
            secondLineBar2.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            secondLineBar2.FontFamily = bodyTextFont;
            secondLineBar2.VerticalAlignment = VerticalAlignment.Center;
            secondLineBar2.Text = "|";
            WidgetForMultiItems.Add(secondLineBar2);

            ChannelTitle = new SAFTextLabel();
            ChannelTitle.ParentOrigin = ParentOrigin.TopLeft;
            ChannelTitle.PivotPoint = PivotPoint.TopLeft;
            ChannelTitle.PositionY = 0.0f;
            ChannelTitle.PointSize = bodyTextSize;
            ChannelTitle.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            ChannelTitle.FontFamily = bodyTextFont;
            ChannelTitle.VerticalAlignment = VerticalAlignment.Center;
            // When the channel name is empty, the program title is shown in its place.
            if (!string.IsNullOrEmpty(item.ChannelName))
            {
                ChannelTitle.Text = item.ChannelName;
            }
            else
            {
                ChannelTitle.Text = item.ProgramTitle;
            }
            // wid is reused here. From this point it holds the channel title width, not the signal
            // width.
            wid = getTextWidth(ChannelTitle.Text);
            if (wid > 250)
            {
                wid = 250;
            }
            ChannelTitle.Size2D = new Size2D((int)wid, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                // Reversed, the right edge sits Gap to the left of the preceding bar, using the
                // capped width.
                ChannelTitle.PositionX = (float)(secondLineBar2.PositionX - OSDDefines.Gap - wid);
                ChannelTitle.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                ChannelTitle.PositionX = (float)(secondLineBar2.PositionX + secondLineBar2.NaturalSize2D.Width + OSDDefines.Gap);
                ChannelTitle.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            ChannelTitle.Name = "ChannelTitle";
            WidgetForMultiItems.Add(ChannelTitle);

            SAFTextLabel secondLineBar3 = new SAFTextLabel();
            secondLineBar3.ParentOrigin = ParentOrigin.TopLeft;
            secondLineBar3.PivotPoint = PivotPoint.TopLeft;
            secondLineBar3.PositionY = 0.0f;
            secondLineBar3.Size2D = new Size2D((int)OSDDefines.LineWidth, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                secondLineBar3.PositionX = (float)(ChannelTitle.PositionX - OSDDefines.Gap - secondLineBar3.NaturalSize2D.Width);
                secondLineBar3.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                // Left to right, the spacing after the channel title uses its natural width.
                secondLineBar3.PositionX = (float)(ChannelTitle.PositionX + ChannelTitle.NaturalSize2D.Width + OSDDefines.Gap);
                secondLineBar3.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            secondLineBar3.PointSize = bodyTextSize;
            secondLineBar3.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            secondLineBar3.FontFamily = bodyTextFont;
            secondLineBar3.VerticalAlignment = VerticalAlignment.Center;
            secondLineBar3.Text = "|";
            WidgetForMultiItems.Add(secondLineBar3);

            Duration = new SAFTextLabel();
            Duration.ParentOrigin = ParentOrigin.TopLeft;
            Duration.PivotPoint = PivotPoint.TopLeft;
            Duration.PositionY = 0.0f;
            // Despite the field it reuses, this label shows the recording date from ModifiedMonth,
            // in a fixed 200-pixel box.
            Duration.Size2D = new Size2D((int)200, OSDDefines.TextHeight);
            Duration.PointSize = bodyTextSize;
            Duration.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            Duration.FontFamily = bodyTextFont;
            Duration.VerticalAlignment = VerticalAlignment.Center;
            // ModifiedMonth must be exactly yyyyMMdd, for example "20240131", or ParseExact
            // throws. Nothing here catches it.
            DateTime time = DateTime.ParseExact(item.ModifiedMonth,"yyyyMMdd",CultureInfo.CurrentCulture);
            Logger.E("[InforWindow.cs@RenderDTVCommonInfor]time = " + time);
            // Formatted by the same date helper that produced strData.
            Duration.Text = Utility.GetInstance().GetDateText(time);
            Logger.E("[InforWindow.cs@RenderDTVCommonInfor]Duration.Text = " + Duration.Text);
            if (Global.GetInstance().IsReversed)
            {
                // Reversed, the date ends Gap to the left of the last bar, using its natural
                // width.
                Duration.PositionX = (float)(secondLineBar3.PositionX - OSDDefines.Gap - Duration.NaturalSize2D.Width);
                Duration.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                Duration.PositionX = (float)(secondLineBar3.PositionX + secondLineBar3.NaturalSize2D.Width + OSDDefines.Gap);
                Duration.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Duration.Name = "duration";
            WidgetForMultiItems.Add(Duration);

            //Render content
            if (String.IsNullOrEmpty(item.Synopsis))
            {
                // Without a synopsis, the speech ends with the detail rows and the button.
                // Information is the header built in CreatePopup.
                voiceText = Information.Text +", "+ Title.Text +", "+ TvMode.Text +", "+ CableInfo.Text +", "+ ChannelNum.Text +", "+ ChannelTitle.Text +", "+ Duration.Text +", "+ Quality.Text +", "+ Size.Text +", "+ Location.Text +", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else
            {
                // With a synopsis, its full text is spoken after the location and before the
                // button.
                voiceText = Information.Text + "," + Title.Text + "," + TvMode.Text + "," + CableInfo.Text + "," + ChannelNum.Text + "," + ChannelTitle.Text + "," + Duration.Text + "," + Quality.Text + "," + Size.Text + "," + Location.Text + "," + SynopsisText.Text + "," + popupCtr.GetButtonText(0) + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            // The timer and the speech start only after the whole DTV layout is built.
            StartTimer();
            Tts.Play(voiceText);


        }

        /// <summary>
        /// ATV: five fixed rows spaced about 47 pixels apart. There is no synopsis or scrolling.
        /// </summary>
        private void RenderATVCommonInfor()
        {


            // Places title, date, quality, size and location at Y 0, 47, 94, 141 and 188 in
            // WidgetForPrv. Each is one label-plus-value cell from the strings Judge filled; then
            // it builds the speech text and starts the timer.
            Logger.I("InforWindow RenderATVCommonInfor");
            Title = new SAFTextLabel();
            SetPvrItemInfor(Title, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, 0.0f, TextResources.TextResources.Resources.COM_SID_TITLE + ": " + title, "title");
            WidgetForPrv.Add(Title);

            SavedData = new SAFTextLabel();
            float temppos = 47.00052f;
            // create is the Data-derived date, or the placeholder when Data is zero.
            SetPvrItemInfor(SavedData, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.COM_SID_DATE + ": " + create, "savedata");
            WidgetForPrv.Add(SavedData);

            Quality = new SAFTextLabel();
            temppos = 94.00104f;
            SetPvrItemInfor(Quality, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.TV_SID_QUALITY + " " + Hd, "quality");
            WidgetForPrv.Add(Quality);

            Size = new SAFTextLabel();
            temppos = 141.00156f;
            SetPvrItemInfor(Size, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.TV_SID_SIZE_COLON + " " + size, "size");
            WidgetForPrv.Add(Size);

            Location = new SAFTextLabel();
            temppos = 188.00208f;
            SetPvrItemInfor(Location, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight, 10f, temppos, TextResources.TextResources.Resources.COM_SID_LOCATION+": " + location, "location");
            WidgetForPrv.Add(Location);
            // Spoken in row order after the header, ending with the button text.
            voiceText = Information.Text + ", " + Title.Text + ", " + SavedData.Text + ", " + Quality.Text + ", " + Size.Text + ", " + Location.Text + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            StartTimer();
            Tts.Play(voiceText);

        }

        /// <summary>
        /// Also removes the scrollbar hide timer, so every StartTimer call cancels a pending hide
        /// as well.
        /// </summary>
        private void StopTimer()
        {
            Logger.E("[InforWindow]StopTimer");
            // Each step is skipped when no idle timer exists, so this can run any number of times.
            if (timer != null)
            {
                Logger.E("[InforWindow] StopTimer dispose timer");
                timer.Stop();
                timer.Tick -= InforWindowTimer_Tick;
                timer.Dispose();
                timer = null;
            }
            RemoveScrollTimer();
        }

        /// <summary>
        /// The popup closes itself after 60 s without a restart. Each call replaces the previous
        /// timer, so only one close timer exists at a time.
        /// </summary>
        public void StartTimer(uint millisecond = 60000)
        {
            // Stopping first unhooks the old tick handler before the new timer exists, so an old
            // timer cannot trigger a second Back.
            StopTimer();
            Logger.E("[InforWindow]Start new timer");
            // The interval is in milliseconds. Callers in this class pass nothing, so the 60000
            // default, one minute, applies.
            timer = new Timer(millisecond);
            timer.Tick += InforWindowTimer_Tick;
            timer.Start();
        }

        /// <summary>
        /// Moves one page toward the top and does nothing at page 0. The container is shifted down
        /// by the step, then the scrollbar is updated.
        /// </summary>
        private void RollUpText()
        {
            Logger.E("[InforWindow] RollUpText");
            if (currentPage > 0)
            {
                // Pages other than the last one move by the full 350.
                float scrollHeight = scrollHeightPerTime;
                if (currentPage == maxPage - 1)
                {
                    // On the last step up, this moves by the leftover rather than a full 350,
                    // mirroring the last step down. The formula is contentRealHeight -
                    // 350*currentPage + 350. Example: real 800 at page 2 gives 800 - 700 + 350 =
                    // 450.
                    scrollHeight = (float)(contentRealHeight - scrollHeightPerTime * currentPage + 350);
                }
                // The page is decremented after the leftover height is chosen, because that choice
                // depends on the old page.
                currentPage -= 1;
                UpdatePosition(scrollHeight, "up");
                SetScroll();
            }
        }

        /// <summary>
        /// Moves one page toward the end and does nothing on the last page. Example for real height
        /// 800 and a 300 box (maxPage 3): page 0 to 1 moves 350 and page 1 to 2 moves 450;
        /// RollUpText moves back 450 and then 350.
        /// </summary>
        private void RollDownText()
        {
            Logger.E("[InforWindow] RollDownText");
            if (currentPage < maxPage - 1)
            {
                float scrollHeight = scrollHeightPerTime;
                if (currentPage == maxPage - 2)
                {
                    // The final step down moves by the leftover: contentRealHeight -
                    // 350*(currentPage+1) + 350. Example: maxPage 3, real 800, currentPage 1 gives
                    // 800 - 700 + 350 = 450, not 350.
                    scrollHeight = (float)(contentRealHeight - scrollHeightPerTime * (currentPage + 1) + 350);
                }
                // The move is computed from the page before the increment, so the increment must
                // come after the call.
                UpdatePosition(scrollHeight, "down");
                currentPage += 1;
                SetScroll();
            }
        }

        /// <summary>
        /// Shows the bar at the new position and restarts the 3 s hide timer. Does nothing when
        /// there is no bar.
        /// </summary>
        private void SetScroll()
        {
            Logger.E("[InforWindow] SetScroll");
            if (scroll != null && maxPage > 1)
            {
                // Maps the page to 0..100 on the scrollbar. Example: page 1 of 3 gives
                // ceil(1/2*100) = 50, and the last page gives 100. The maxPage > 1 guard keeps the
                // divisor non-zero.
                scroll.SetCurrentValue((uint)Math.Ceiling((double)currentPage / (maxPage - 1) * 100), true);
                scroll.Show();
                CreateScrollTimer();
            }
        }

        private void UpdatePosition(float height, string type)
        {
            // height is positive in every call from the roll methods; type alone picks the
            // direction.
            Logger.E("[InforWindow] UpdatePosition");
            // "up" moves the container down (positive Y) to reveal earlier text, and anything else
            // moves it up. The start point is the container's current Y, so Stop and Clear first.
            // This ends any running 334 ms animation, and a fast repeat press starts from wherever
            // the container is.
            float dest = this.contentTextContainer.PositionY + height;
            if(type.Equals("up"))
            {
                dest = this.contentTextContainer.PositionY + height;
            }
            else
            {
                dest = this.contentTextContainer.PositionY - height;
            }
            Logger.E("[InforWindow] UpdatePosition destPos: " + dest);
            contentAnimation.Stop();
            contentAnimation.Clear();
            // Animates the container from 0 to 334 ms, setting its X back to 0 each time.
            contentAnimation.AnimateTo(this.contentTextContainer, "Position", new Position(0.0f, dest, 0.0f), 0, 334, null);
            contentAnimation.Play();
        }


        /**
        * @brief Key input event handler which generated by pressing key at this view.
        * @param [in] sender : event sender object(normally Window)
        * @param [in] e : event data object generated on keyevent signal... This data have key pressed information
        */
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            // Consumes Up and Down when a scrollbar exists, and Back and Return always. Every
            // other key-down only restarts the idle timer.
            Logger.E("[InforWindow@OonKeyPressedEvent] e.Key.State = " + e.Key.State);
            // Key-up events are ignored and left unconsumed.
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[InforWindow@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                // Up/Down scroll only when a scrollbar exists. Otherwise they fall through and
                // just restart the idle timer.
                if (scroll != null && e.Key.KeyPressedName == "Down")
                {
                    // The bar is shown even when the page cannot move any further, and the idle
                    // timer restarts.
                    scroll.Show();
                    RollDownText();
                    StartTimer();
                    return true;
                }
                else if (scroll != null && e.Key.KeyPressedName == "Up")
                {
                    scroll.Show();
                    RollUpText();
                    StartTimer();
                    return true;
                }
                else if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Logger.E("[InforWindow@OonKeyPressedEvent]  to return back");
                    // The remote's back key closes the popup through the router and is consumed.
                    Router.GetInstance().Back();
                    return true;
                }
                else if (e.Key.KeyPressedName.Equals("Return"))
                {
                    Logger.E("onKeyPressedEvent ok button is clicked");
                    // Return acts as the focused OK button and closes the popup the same way.
                    Router.GetInstance().Back();
                    return true;
                }
                // Any other key-down restarts the 60 s idle close, but the key is not consumed
                // (false is returned).
                try
                {
                    Logger.E("[InforWindow@OonKeyPressedEvent] reset timer");
                    StartTimer();
                }
                catch(Exception exception)
                {
                    Logger.E("start timer ??????  error: " + exception.Message);
                }
            }
            return false;
        }

        /**
        * @brief Default local view show function
        * @param [in] ViewInfo info : The view info
        */
        public void ShowView(ViewInfo viewInfo = null)
        {
            // Shows the dim layer and the popup inside it. Does nothing if the popup was never
            // built.
            Logger.E("[InforWindow]ShowView");
            if (bgView != null)
            {
                bgView.Show();
            }
        }

        /**
        * @brief Default local view resume function
        * @param [in] ViewInfo info : The view info
        */
        public void ResumeView(ViewInfo viewInfo = null)
        {
            // Only logs. Resuming neither restarts the idle timer nor replays the speech.
            Logger.E("[InforWindow]ResumeView");
        }

        /**
        * @brief Default local view pause function
        */
        public void PauseView(ViewInfo viewInfo = null)
        {
            // Only logs. The idle and scrollbar timers keep running.
            Logger.E("[InforWindow]PauseView");
        }

        /**
        * @brief Default local view hide function
        * @param [in] ViewInfo info : The view info
        */
        public void HideView(ViewInfo viewInfo = null)
        {
            // Hides the dim layer and the popup with it. Does nothing if the popup was never
            // built.
            Logger.E("[InforWindow]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }

        /**
        * @brief Default local view destroy function
        * @param [in] ViewInfo info : The view info
        */
        public void DestroyView(ViewInfo viewInfo = null)
        {
            // Undoes RenderView: removes the HidePopup handler added there, stops the idle and
            // scrollbar timers, then detaches and disposes the dim layer.
            Logger.E("[InforWindow]DestroyView");
            EventMediator.Remove("HidePopup", onHidePopup);
            StopTimer();
            if (bgView != null)
            {
                // parentView is the view that CreateBG added bgView to, so this removal matches
                // that add.
                parentView.Remove(bgView);
                bgView.Dispose();
            }
        }
    }
}
