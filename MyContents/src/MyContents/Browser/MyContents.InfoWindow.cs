/*
 * Shows a modal information popup for one media item and reads it aloud. RenderView takes the item
 * from the navigation parameter and formats its fields into strings with Judge. It then adds a
 * dimmed background and a popup and fills in rows for a photo, music track, video or TV recording.
 * All strings, labels, timers and scroll state are shared instance fields, so Judge must run
 * before any builder and CreatePopup must run before any row is added. The window closes through
 * Router Back after 60 idle seconds, on OK or Back, or on a HidePopup event. DestroyView removes
 * and disposes what was built.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MyContents.Common;
using MyContents.Mainview;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    /// <summary>
    /// Implements the IBaseView lifecycle for the information popup. RenderView builds everything
    /// in one pass. ShowView and HideView only toggle the background layer, and DestroyView tears
    /// the tree down in reverse order.
    /// </summary>
    public class InforWindow : IBaseView
    {
        /// <summary>
        /// Layer the background is attached to. RenderView takes it from the main view before
        /// CreateBG runs, and DestroyView removes the background from it.
        /// </summary>
        private View parentView;
        private MainView mainView;
        /// <summary>
        /// Popup that holds the title and every row label. onKeyPressedEvent is attached to it, and
        /// it gets focus so that it receives remote-control keys.
        /// </summary>
        private Popup popupCtr;
        /// <summary>
        /// Stays null until CreateBG runs. ShowView, HideView and onHidePopup use that null check
        /// to do nothing when no popup was built.
        /// </summary>
        private View bgView = null;
        /// <summary>
        /// Display strings that Judge fills from the item. A missing value becomes " - " so that
        /// every row always has text to show and to speak.
        /// </summary>
        private string title, format, location, artist, album, genre,
                        create, size, resolution, duration, channel;
        /// <summary>
        /// Row labels are replaced on each build. Colon is overwritten by every SetItemInfor call
        /// that asks for a colon, so it only refers to the most recent colon label.
        /// </summary>
        private SAFTextLabel Widget, WidgetForPrv, Information, Colon, Title, TitleInfor, Create,
                        CreateInfor, Format, FormatInfor, Size, SizeInfor,
                        Resolution, ResolutionInfor, Location, LocationInfor, Artist, ArtistInfor, Album, AlbumInfor,
                        Genre, GenreInfor, Duration, DurationInfor, SavedData, SavedDataInfor,
                        Quality, TvMode, CableInfo, ChannelNum, ChannelTitle;
        /// <summary>
        /// Holds the location as separate labels: slot 0 is the device name, and each folder adds a
        /// separator slot and a name slot. It stays null when the item has no file path, which
        /// CreatInfoLocation checks.
        /// </summary>
        private SAFTextLabel[] inforTextWdg;

        private Stack<string> InfopathStack = new Stack<string>();
        /// <summary>
        /// Sized once from the path stack depth when the window is constructed. Judge copies the
        /// stack into it and walks every slot.
        /// </summary>
        private string[] FolderPathArray = new string[Global.GetInstance().GetPathStackDepth()];
        /// <summary>
        /// Window size read at construction. RenderView later sets the height from the width.
        /// </summary>
        private int mycontentWidth = Window.Instance.Size.Width;
        private int mycontentHeight = Window.Instance.Size.Height;
        /// <summary>
        /// Text passed to Tts.Play. Each builder assembles it from the label texts in display
        /// order.
        /// </summary>
        private string voiceText = "";
        private float titleTextSize = 0.0f;
        private float bodyTextSize = 0.0f;
        private string titleTextFont = "";
        private string bodyTextFont = "";
        /// <summary>
        /// RGBA components in the 0 to 1 range, returned by GetColor and copied into each label's
        /// Color.
        /// </summary>
        private float[] titleTextColor = new float[4];
        private float[] bodyTextColor = new float[4];

        /// <summary>
        /// Formatted creation date. RenderView sets it before Judge, because Judge copies it into
        /// create.
        /// </summary>
        private string strData;
        /// <summary>
        /// One-shot auto-close timer. StartTimer replaces it, and InforWindowTimer_Tick or
        /// StopTimer disposes it.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// Y offset of the row being laid out. CreatInfoTitle advances it to the second row, and
        /// the builders then set it explicitly for each later row.
        /// </summary>
        private float tempPosY;
        /// <summary>
        /// Clipped box that shows a window onto the taller contentTextContainer. Scrolling moves
        /// the container inside this box.
        /// </summary>
        private View synopsisView;
        private View contentTextContainer;
        /// <summary>
        /// Measured height of the guidance and synopsis text. CheckMaxPage and the roll methods
        /// compare it with contentContainerHeight to work out pages and step sizes.
        /// </summary>
        private float contentRealHeight;
        private int containerH;
        private float contentContainerHeight;
        /// <summary>
        /// Pixels moved per Up or Down press. Init sets it to 350, and only the step onto or off
        /// the last page is shorter.
        /// </summary>
        private float scrollHeightPerTime;
        /// <summary>
        /// Zero-based index of the visible page, kept between 0 and maxPage - 1 by RollUpText and
        /// RollDownText.
        /// </summary>
        private int currentPage;
        private int maxPage;
        private ScrollBar scroll = null;
        /// <summary>
        /// Hides the scroll bar three seconds after it was last shown or moved.
        /// </summary>
        private Timer scrollTimer = null;
        /// <summary>
        /// Quality code taken from the item. Judge maps 0, 1 and 2 to three icons, and any other
        /// value leaves hdIconPath empty.
        /// </summary>
        private int hdValue;
        private string hdIconPath = "";
        private ImageView hdIcon;
        /// <summary>
        /// Single animation reused for every scroll step. Each step stops and clears it before
        /// animating, so only one move runs at a time.
        /// </summary>
        private Animation contentAnimation = new Animation();
        private SAFTextLabel guidanceContex;

        /// <summary>
        /// Create background
        /// </summary>
        public void CreateBG()
        {
            Logger.E("[PopupView]  CreateBG  mycontentWidth: " + mycontentWidth);
            if (bgView == null)
            {
                bgView = new View();
                bgView.Position = new Position(0, 0, 0);
                bgView.Size2D = new Size2D(1920, 1080);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = new Color(0, 0.1f, 0.1f, 0.4f);
                parentView.Add(bgView);
                bgView.RaiseToTop();
            }
        }

        /// <summary>
        /// Entry point called by the router. It loads colours and fonts, reads the item from
        /// viewInfo and runs the build steps in a fixed order. If viewInfo is null, it only logs
        /// and nothing is shown. If the parameter is not a ContentBaseModel, it navigates back
        /// straight away.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("InforWindow Render");
            Logger.E("InforWindow Render mycontentWidth: " + mycontentWidth);
            Logger.E("InforWindow Render mycontentHeight: " + mycontentHeight);

            // DestroyView removes this same handler, so another part of the app can close the
            // popup by raising HidePopup.
            EventMediator.On("HidePopup", onHidePopup);

            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetBgView();

            // Only a width of exactly 1280 gives a height of 720; any other width gives 1080.
            if (mycontentWidth == 1280)
            {
                mycontentHeight = 720;
            }
            else
            {
                mycontentHeight = 1080;
            }

            titleTextSize = 46;
            titleTextFont = "QuavilorOneUI_400 46px";
            titleTextColor = MyContentsUtility.GetInstance().GetColor("#262626", 255);

            bodyTextSize = 30;
            bodyTextFont = "QuavilorOneUI_400 30px";
            bodyTextColor = MyContentsUtility.GetInstance().GetColor("#262626", 230);
            // In high-contrast mode both title and body text switch to white at full alpha. If the
            // setting cannot be read, the exception is logged and the dark colours set above stay
            // in place.
            try
            {
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    bodyTextColor = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                    titleTextColor = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                }
            }
            catch (Exception e)
            {
                Logger.E("[InforWindow]RenderView set highContrast error: " + e.Message);
            }


            if (viewInfo != null)
            {
                ContentBaseModel m = viewInfo.navigateViewInfo.Parameter as ContentBaseModel;

                if (m != null)
                {
                    ContentModel item = m.ItemData;
                    double unixTimeStamp = item.Date;
                    // The item date is a count of seconds since 1 January 1970 UTC, added to that
                    // epoch before it is shifted to local time. For example, a Date of 86400
                    // gives one day after the epoch.
                    DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    dtDateTime = dtDateTime.AddSeconds(unixTimeStamp);
                    // Shifting after the seconds are added takes the zone offset in force on the
                    // item's date. GetDateText then formats that local value.
                    dtDateTime = dtDateTime.ToLocalTime();
                    strData = MyContentsUtility.GetInstance().GetDateText(dtDateTime);

                    // The order matters. CreateBG must run before CreatePopup, because the popup
                    // is added to bgView. Judge must run before the builders, because they read
                    // its strings. CreatePopup must run before the builders, because rows are
                    // added to popupCtr and the voice text reads Information.
                    CreateBG();
                    Judge(item);
                    CreatePopup();
                    // Chooses a layout from the media type. Photo and 360 photo share one layout;
                    // video, 360 video and UHD video share another. Any other type gets only the
                    // empty popup with its title and OK button, and no timer or speech is started
                    // for it.
                    if (item.MediaItemType == ContentItemType.eItem360Photo || item.MediaItemType == ContentItemType.eItemPhoto)
                    {
                        CreatePhotoInfor(item);
                    }
                    else if (item.MediaItemType == ContentItemType.eItemMusic)
                    {
                        CreateMusicInfor(item);
                    }
                    else if (item.MediaItemType == ContentItemType.eItemVideo || item.MediaItemType == ContentItemType.eItem360Video)
                    {
                        CreateVideoInfor(item);
                    }
                    else if (item.MediaItemType == ContentItemType.eItemUHDVideo)
                    {
                        Logger.E("Show UHD infor window, some infor is null");
                        CreateVideoInfor(item);
                    }
                    else if (item.MediaItemType == ContentItemType.eItemPvr)
                    {
                        CreateRecorderInfor(item);
                    }
                }
                else
                {
                    Router.GetInstance().Back();
                }
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }

        /// <summary>
        /// Handler for the HidePopup event. It acts only when the background was built, and it
        /// stops both timers before navigating back so that neither fires after the view is gone.
        /// </summary>
        void onHidePopup(object o)
        {
            Logger.E("[InforWindow]onHidePopup");
            if (bgView != null)
            {
                StopTimer();
                Router.GetInstance().Back();
                Logger.End("[InforWindow]hide popup");
            }
        }

        /// <summary>
        /// Fires once after the idle period. It clears the timer field before calling Back, so a
        /// second tick cannot navigate twice. It returns false so the timer does not repeat.
        /// </summary>
        private bool InforWindowTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[InforWindow] timer Callback InforWindowTimer_Tick");
            if (timer != null)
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
        /// Turns the item's raw fields into display strings and picks the quality icon path. Empty
        /// or zero values become " - ", except size, which becomes "0B". It also builds the
        /// location text and its per-segment labels, and shortens the text when it is very long.
        /// </summary>
        private void Judge(ContentModel item)
        {
            if (string.IsNullOrEmpty(item.DisplayName))
            {
                title = " - ";
            }
            else
            {
                title = item.DisplayName;
            }

            if (string.IsNullOrEmpty(item.Artist))
            {
                artist = " - ";
            }
            else
            {
                artist = item.Artist;
            }

            if (string.IsNullOrEmpty(item.Album))
            {
                album = " - ";
            }
            else
            {
                album = item.Album;
            }

            // A Date of 0 is treated as unknown. Any other value uses strData, which RenderView
            // has already formatted from the same Date.
            if (item.Date != 0)
            {
                create = strData;
            }
            else
            {
                create = " - ";
            }

            if (string.IsNullOrEmpty(item.Format))
            {
                format = " - ";
            }
            else
            {
                format = item.Format;
            }

            if (item.Size != 0)
            {
                size = MyContentsUtility.GetInstance().ConvertSizeToText(item.Size);
            }
            else
            {
                size = "0B";
            }

            // Only non-zero height and width give a value, written width first with an X between
            // them. For example, Width 1920 and Height 1080 give "1920X1080". If either is 0, the
            // result is " - ".
            resolution = (item.Height * item.Width).ToString();
            if ((resolution != null) && (item.Height != 0 && item.Width != 0))
            {
                resolution = item.Width.ToString() + "X" + item.Height.ToString();
            }
            else
            {
                resolution = " - ";
            }

            if (item.Duration != 0)
            {
                duration = MyContentsUtility.GetInstance().GetTimeString(item.Duration, false);
            }
            else
            {
                duration = " - ";
            }

            if (string.IsNullOrEmpty(item.ChannelNum))
            {
                channel = " - ";
            }
            else
            {
                channel = item.ChannelNum;
            }

            hdValue = item.Hd;

            Logger.E("[InforWindow] Judge hdValue = " + hdValue);

            // An empty hdIconPath tells both PVR renderers to show the quality row as a dash with
            // no icon.
            if (hdValue == 0)
            {
                hdIconPath = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_hd.png";
            }
            else if (1 == hdValue)
            {
                hdIconPath = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_sd.png";
            }
            else if (2 == hdValue)
            {
                hdIconPath = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_uhd.png";
            }
            else
            {
                hdIconPath = "";
            }

            if (string.IsNullOrEmpty(item.Genre))
            {
                genre = " - ";
            }
            else
            {
                genre = item.Genre.ToString();
            }

            // Location labels are built only when the item has a file path. Without one, location
            // is " - " and inforTextWdg stays null.
            if (string.IsNullOrEmpty(item.FilePath) == false)
            {
                int locationIndex = 1;
                // Needs one slot for the device name plus two per folder level. A depth of 3, for
                // example, gives 7 slots.
                inforTextWdg = new SAFTextLabel[2 * Global.GetInstance().GetPathStackDepth() + 1];

                InfopathStack = Global.GetInstance().GetPathStack();
                // Stack CopyTo writes the top of the stack at index 0. The loop below walks the
                // array from the end, so the element pushed earliest is shown first.
                InfopathStack.CopyTo(FolderPathArray, 0);
                // For DLNA devices, location is not set here; CreatInfoLocation sets it to the
                // device name instead.
                if (LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_DLNA)
                {
                    inforTextWdg[0] = new SAFTextLabel();
                    if (string.IsNullOrEmpty(LaunchParamters.GetInstance().DeviceName))
                    {
                        inforTextWdg[0].Text = " - ";
                        location = " - ";
                    }
                    else
                    {
                        inforTextWdg[0].Text = LaunchParamters.GetInstance().DeviceName;
                        location = LaunchParamters.GetInstance().DeviceName;
                    }
                    for (int depth = FolderPathArray.Length - 1; depth >= 0; depth--)
                    {
                        Logger.E("InforWindow : depth[ " + depth + "] " + FolderPathArray[depth]);
                        inforTextWdg[locationIndex] = new SAFTextLabel();
                        // Right-to-left layouts use " < " between segments and left-to-right
                        // layouts use " > ", so that the arrows point along the reading direction.
                        if (Global.GetInstance().IsReversed)
                        {
                            inforTextWdg[locationIndex].Text = " < ";
                        }
                        else
                        {
                            inforTextWdg[locationIndex].Text = " > ";
                        }

                        locationIndex++;

                        inforTextWdg[locationIndex] = new SAFTextLabel();
                        inforTextWdg[locationIndex].Text = FolderPathArray[depth];
                        locationIndex++;
                        location = location + " / ";
                        location = location + FolderPathArray[depth];
                    }

                    // Segments are first joined with " / " and then turned into arrows. For
                    // example, "USB / Movies / Kids" becomes "USB > Movies > Kids".
                    if (Global.GetInstance().IsReversed)
                    {
                        location = replaceAll(location, "/", "<");
                    }
                    else
                    {
                        location = replaceAll(location, "/", ">");
                    }

                    Logger.E("InforWindow location = " + location);

                    // finalWidth counts characters, not pixels. While the text is longer than 789
                    // characters, leading segments are replaced with "..." one at a time. After
                    // the first pass, the "..." arrow left by the previous pass collapses to a
                    // space.
                    int finalWidth = location.Length;
                    string[] splitWords;
                    if (Global.GetInstance().IsReversed)
                    {
                        splitWords = location.Split('<');
                    }
                    else
                    {
                        splitWords = location.Split('>');
                    }

                    // A single segment, meaning only the device name, is never shortened.
                    if (splitWords.Length != 1)
                    {
                        int i = 0;
                        while (finalWidth > 789)
                        {
                            if (i > 0)
                            {
                                if (Global.GetInstance().IsReversed)
                                {
                                    location = location.Replace("...<", " ");
                                }
                                else
                                {
                                    location = location.Replace("...>", " ");
                                }
                            }

                            // string.Replace swaps every occurrence of the segment text, not just
                            // the first one.
                            location = location.Replace(splitWords[i], "...");
                            i++;
                            finalWidth = location.Length;

                            // Stops before the last segment, so the innermost folder name always
                            // remains in full even if the text is still over the limit.
                            if (i == splitWords.Length - 1)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                location = " - ";
            }
        }

        /// <summary>
        /// Trims the input and replaces each run of one or more '/' characters with s2, so "a//b"
        /// with "&gt;" gives "a&gt;b". A null input returns a single space.
        /// </summary>
        private string replaceAll(string s, string s1, string s2)
        {
            if (s == null)
            {
                return " ";
            }

            return Regex.Replace(s.Trim(), @"\/+", s2);
        }

        /// <summary>
        /// Creates the popup inside bgView with one OK button as the focused button. It adds a
        /// full-size background label and the centred title at y 22, then takes focus so that
        /// onKeyPressedEvent receives keys. bgView must already exist.
        /// </summary>
        public void CreatePopup()
        {
            Logger.E("InforWindow CreatePopup");

            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.PositionUsesPivotPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.TopLeft;
            popupCtr.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.PopupHeight);
            popupCtr.Position = new Position(OSDDefines.PopupPosX, OSDDefines.PopupPosY, 0);
            // Every key that reaches the popup goes through onKeyPressedEvent, which handles
            // scrolling, closing and restarting the idle timer.
            popupCtr.KeyEvent += onKeyPressedEvent;
            popupCtr.ButtonCount = 1;
            popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_OK);
            popupCtr.FocusedButtonIndex = 0;
            popupCtr.EnlargeType = EnlargeType.All;
            popupCtr.Focusable = true;
            Widget = new SAFTextLabel();
            Widget.ParentOrigin = ParentOrigin.TopLeft;
            Widget.PivotPoint = PivotPoint.TopLeft;
            Widget.Position = new Position(0, 0, 0);
            Widget.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.PopupHeight);
            Widget.PointSize = bodyTextSize;
            Widget.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            Widget.FontFamily = bodyTextFont;
            Widget.VerticalAlignment = VerticalAlignment.Center;
            Widget.HorizontalAlignment = HorizontalAlignment.Center;
            Widget.Name = "widget";
            popupCtr.Add(Widget);
            Logger.E("popupCtr.SizeWidth: " + popupCtr.SizeWidth + "popupCtr.SizeHeight: " + popupCtr.SizeHeight);

            //Information			
            Information = new SAFTextLabel();
            Information.ParentOrigin = ParentOrigin.TopLeft;
            Information.PivotPoint = PivotPoint.TopLeft;
            Information.Position = new Position(0, 22, 0);
            Information.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.TitleHeight);
            Information.PointSize = titleTextSize;
            Information.TextColor = new Color(titleTextColor[0], titleTextColor[1], titleTextColor[2], titleTextColor[3]);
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

            // Raising the popup and setting focus last means the view receives keys only once it
            // is fully built.
            popupCtr.RaiseToTop();
            FocusManager.Instance.SetCurrentFocusView(popupCtr);
        }

        /// <summary>
        /// Styles a body-text label, places it in the popup and optionally adds a colon label on
        /// the same row. Anything that is not an SAFTextLabel, including null, is ignored.
        /// </summary>
        public void SetItemInfor(object o, float itemWidth, float itemHeight, float posX, float posY,
                                 string itemText, string itemName, bool withColon)
        {
            Logger.E("InforWindow SetItemInfor");

            if (!(o is SAFTextLabel))
            {
                Logger.E("InforWindow SetItemInfor item is null, return");
                return;
            }

            SAFTextLabel item = (SAFTextLabel)o;

            item.ParentOrigin = ParentOrigin.TopLeft;
            item.PivotPoint = PivotPoint.TopLeft;
            item.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            item.PointSize = bodyTextSize;
            item.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            item.FontFamily = bodyTextFont;
            item.VerticalAlignment = VerticalAlignment.Center;
            // Right-to-left mirrors X inside the popup as PopupWidth - itemWidth - posX. For
            // example, in a 1000-wide popup, a 200-wide label at posX 50 lands at x 750.
            if (Global.GetInstance().IsReversed)
            {
                item.Position = new Position(OSDDefines.PopupWidth - itemWidth - posX, posY, 0);
            }
            else
            {
                item.Position = new Position(posX, posY, 0);
            }
            Logger.E("InforWindow SetItemInfor itemWidth: " + itemWidth);
            Logger.E("InforWindow SetItemInfor itemHeight: " + itemHeight);
            Logger.E("InforWindow SetItemInfor posX: " + posX);
            Logger.E("InforWindow SetItemInfor posY: " + posY);
            item.Text = itemText;
            item.Name = itemName;
            popupCtr.Add(item);

            // Each colon is a new label placed at the fixed colon column, 2 pixels higher than its
            // row. Only the last one stays referenced by the Colon field.
            if (withColon)
            {
                Colon = new SAFTextLabel();
                Colon.ParentOrigin = ParentOrigin.TopLeft;
                Colon.PivotPoint = PivotPoint.TopLeft;
                Colon.Size2D = new Size2D((int)OSDDefines.ColonWidth, (int)itemHeight);
                Colon.PointSize = bodyTextSize;
                Colon.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
                Colon.FontFamily = bodyTextFont;
                Colon.VerticalAlignment = VerticalAlignment.Center;
                Colon.HorizontalAlignment = HorizontalAlignment.Center;
                if (Global.GetInstance().IsReversed)
                {
                    Colon.Position = new Position(OSDDefines.PopupWidth - OSDDefines.ColonWidth - OSDDefines.ColonPosX, posY - 2, 0);
                }
                else
                {
                    Colon.Position = new Position(OSDDefines.ColonPosX, posY - 2, 0);
                }
                Logger.E("SetItemInfor colonPosX: " + Colon.PositionX);
                Logger.E("SetItemInfor colonPosY: " + posY);
                Colon.Text = TextResources.TextResources.Resources.COM_SID_COLON;
                Colon.Name = "colon";
                popupCtr.Add(Colon);
            }
        }

        /// <summary>
        /// Same placement and styling as SetItemInfor, but it sets no name and adds no colon.
        /// CreatInfoLocation uses it to place each location segment label.
        /// </summary>
        public void SetLocationInfor(object o, float itemWidth, float itemHeight, float posX, float posY, string itemText)
        {
            Logger.E("InforWindow SetLocationInfor");

            if (!(o is SAFTextLabel))
            {
                Logger.E("InforWindow SetItemInfor item is null, return");
                return;
            }

            SAFTextLabel item = (SAFTextLabel)o;

            item.ParentOrigin = ParentOrigin.TopLeft;
            item.PivotPoint = PivotPoint.TopLeft;
            item.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            item.PointSize = bodyTextSize;
            item.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            item.FontFamily = bodyTextFont;
            item.VerticalAlignment = VerticalAlignment.Center;
            if (Global.GetInstance().IsReversed)
            {
                item.Position = new Position(OSDDefines.PopupWidth - itemWidth - posX, posY, 0);
            }
            else
            {
                item.Position = new Position(posX, posY, 0);
            }

            Logger.E("InforWindow SetItemInfor itemWidth: " + itemWidth);
            Logger.E("InforWindow SetItemInfor itemHeight: " + itemHeight);
            Logger.E("InforWindow SetItemInfor posX: " + posX);
            Logger.E("InforWindow SetItemInfor posY: " + posY);
            item.Text = itemText;
            popupCtr.Add(item);
        }

        /// <summary>
        /// Builds the photo layout: title, created date, format, size, resolution and location,
        /// each on its own row. The row index n gives y = TitleHeight + GapHeight + ItemHeight * n.
        /// After building, it assembles the spoken text, starts the 60-second close timer and
        /// speaks.
        /// </summary>
        public void CreatePhotoInfor(ContentModel item)
        {
            Logger.E("[InforWindow] CreatePhotoInfor");

            // Sets row 0 and leaves tempPosY at row 1, which the created-date row below uses.
            CreatInfoTitle();

            Create = new SAFTextLabel();
            SetItemInfor(Create, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX,
                         tempPosY, TextResources.TextResources.Resources.TV_SID_CREATED, "create", true);
            CreateInfor = new SAFTextLabel();
            SetItemInfor(CreateInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, create, "CreateInfor", false);

            // Each row's Y is recomputed from the row index rather than added to the previous
            // value, so rows stay aligned even if a row is removed.
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            Format = new SAFTextLabel();
            SetItemInfor(Format, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, "format", true);
            FormatInfor = new SAFTextLabel();
            SetItemInfor(FormatInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, format, "FormatInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            Size = new SAFTextLabel();
            SetItemInfor(Size, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, "size", true);
            SizeInfor = new SAFTextLabel();
            SetItemInfor(SizeInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, size, "SizeInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            Resolution = new SAFTextLabel();
            SetItemInfor(Resolution, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_RESOLUTION, "resolution", true);
            ResolutionInfor = new SAFTextLabel();
            SetItemInfor(ResolutionInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, resolution, "ResolutionInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            // Location is always the last row. It shows a single label or a chain of segment
            // labels depending on the device type.
            CreatInfoLocation(tempPosY);

            // The spoken text uses the location string, which may be shortened with "...", rather
            // than the segment labels. It ends with the button text and the word for button.
            voiceText = Information.Text + ", " + Title.Text + ", " + TitleInfor.Text + ", " +
                        Create.Text + ", " + CreateInfor.Text + ", " + Format.Text + ", " + FormatInfor.Text + ", " +
                        Size.Text + ", " + SizeInfor.Text + ", " + Resolution.Text + ", " + ResolutionInfor.Text + ", " +
                        Location.Text + ", " + location + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            StartTimer(60000);

            Tts.Play(voiceText);
        }

        /// <summary>
        /// Builds the music layout in nine rows: title, artist, album, genre, duration, saved date,
        /// format, size and location. It then starts the close timer and speaks the rows in the
        /// same order.
        /// </summary>
        public void CreateMusicInfor(ContentModel item)
        {
            Logger.E("InforWindow CreateMusicInfor");

            CreatInfoTitle();

            Artist = new SAFTextLabel();
            SetItemInfor(Artist, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_ARTIST, "artist", true);
            ArtistInfor = new SAFTextLabel();
            SetItemInfor(ArtistInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, artist, "ArtistInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            Album = new SAFTextLabel();
            SetItemInfor(Album, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_ALBUM, "album", true);
            AlbumInfor = new SAFTextLabel();
            SetItemInfor(AlbumInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, album, "AlbumInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            Genre = new SAFTextLabel();
            SetItemInfor(Genre, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_GENRE, "genre", true);
            GenreInfor = new SAFTextLabel();
            SetItemInfor(GenreInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, genre, "GenreInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            Duration = new SAFTextLabel();
            SetItemInfor(Duration, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_DURATION, "duration", true);
            DurationInfor = new SAFTextLabel();
            SetItemInfor(DurationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, duration, "DurationInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            SavedData = new SAFTextLabel();
            SetItemInfor(SavedData, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.TV_SID_LAST_SAVED_NOT, "savedata", true);
            // The saved-date row shows create, which comes from the item's Date, the same value
            // the photo layout labels as created.
            SavedDataInfor = new SAFTextLabel();
            SetItemInfor(SavedDataInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, create, "savedataInformation", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 6;
            Format = new SAFTextLabel();
            SetItemInfor(Format, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, "format", true);
            FormatInfor = new SAFTextLabel();
            SetItemInfor(FormatInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, format, "FormatInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 7;
            Size = new SAFTextLabel();
            SetItemInfor(Size, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, "size", true);
            SizeInfor = new SAFTextLabel();
            SetItemInfor(SizeInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, size, "SizeInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 8;
            CreatInfoLocation(tempPosY);

            voiceText = Information.Text + ", " + Title.Text + ", " + TitleInfor.Text + ", " + Artist.Text + ", " +
                        ArtistInfor.Text + ", " + Album.Text + ", " + AlbumInfor.Text + ", " + Genre.Text + ", " + GenreInfor.Text + ", " +
                        Duration.Text + ", " + DurationInfor.Text + ", " +
                        SavedData.Text + ", " + SavedDataInfor.Text + ", " + Format.Text + ", " + FormatInfor.Text + ", " + Size.Text + ", " +
                        SizeInfor.Text + ", " + Location.Text + ", " + location + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            StartTimer(60000);

            Tts.Play(voiceText);
        }

        /// <summary>
        /// Builds the video layout in seven rows: title, duration, saved date, format, size,
        /// resolution and location. It is also used for 360 and UHD video.
        /// </summary>
        public void CreateVideoInfor(ContentModel item)
        {
            Logger.E("CreateVideoInfor");

            CreatInfoTitle();

            Duration = new SAFTextLabel();
            SetItemInfor(Duration, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_DURATION, "duration", true);
            DurationInfor = new SAFTextLabel();
            SetItemInfor(DurationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, duration, "durationInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            SavedData = new SAFTextLabel();
            SetItemInfor(SavedData, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.TV_SID_LAST_SAVED_NOT, "savedDate", true);
            SavedDataInfor = new SAFTextLabel();
            SetItemInfor(SavedDataInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, create, "savedDateInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            Format = new SAFTextLabel();
            SetItemInfor(Format, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, "format", true);
            FormatInfor = new SAFTextLabel();
            SetItemInfor(FormatInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, format, "formatInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            Size = new SAFTextLabel();
            SetItemInfor(Size, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, "size", true);
            SizeInfor = new SAFTextLabel();
            SetItemInfor(SizeInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, size, "sizeInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            Resolution = new SAFTextLabel();
            SetItemInfor(Resolution, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_RESOLUTION, "resolution", true);
            ResolutionInfor = new SAFTextLabel();
            SetItemInfor(ResolutionInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, resolution, "resolutionInfor", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 6;
            CreatInfoLocation(tempPosY);

            voiceText = Information.Text + ", " + Title.Text + ", " + TitleInfor.Text + ", " +
                        Duration.Text + ", " + DurationInfor.Text + ", " +
                        SavedData.Text + ", " + SavedDataInfor.Text + ", " + Format.Text + ", " + FormatInfor.Text + ", " + Size.Text + ", " +
                        SizeInfor.Text + ", " + Resolution.Text + ", " + ResolutionInfor.Text + ", " +
                        Location.Text + ", " + location + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            StartTimer(60000);

            Tts.Play(voiceText);
        }

        /// <summary>
        /// Places the title row at row 0 and moves tempPosY on to row 1. The photo, music and video
        /// builders depend on that starting position.
        /// </summary>
        private void CreatInfoTitle()
        {
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight;
            Title = new SAFTextLabel();
            SetItemInfor(Title, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_TITLE, "title", true);
            TitleInfor = new SAFTextLabel();
            SetItemInfor(TitleInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemInforPosX, tempPosY, title, "TitleInfor", false);
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight;
        }

        /// <summary>
        /// The parameter hides the tempPosY field, so this method does not change the shared row
        /// position. For DLNA devices, it shows the device name and also overwrites location with
        /// it for the spoken text.
        /// </summary>
        private void CreatInfoLocation(float tempPosY)
        {
            Location = new SAFTextLabel();
            SetItemInfor(Location, OSDDefines.ItemWidth, OSDDefines.ItemHeight,
                         OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.SID_LOCATION_GUIDE, "location", true);
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
            {
                location = LaunchParamters.GetInstance().DeviceName;
                LocationInfor = new SAFTextLabel();
                SetItemInfor(LocationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                             OSDDefines.ItemInforPosX, tempPosY, LaunchParamters.GetInstance().DeviceName, "LocationInfor", false);
            }
            else
            {
                int itemWidth = 0;
                int posX = 0;
                int finalWidth = 0;
                // With no segment labels, for example when the item has no file path, it shows the
                // whole location string as one label.
                if (inforTextWdg == null)
                {
                    LocationInfor = new SAFTextLabel();
                    SetItemInfor(LocationInfor, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight,
                                 OSDDefines.ItemInforPosX, tempPosY, location, "LocationInfor", false);
                    return;
                }
                // Lays segments out in a row. Slot 0, the device name, starts at the info column
                // and is capped at 350 px. Each later slot follows at the running posX, and text
                // width is measured at size 30.
                for (int i = 0; i < inforTextWdg.Length; i++)
                {
                    Logger.E("InforWindow CreatInfoLocation i " + i);
                    Logger.E("InforWindow CreatInfoLocation text " + inforTextWdg[i].Text);
                    Logger.E("InforWindow CreatInfoLocation finalWidth " + finalWidth);
                    if (i == 0)
                    {
                        itemWidth = MyContentsUtility.GetInstance().GetTextWidth(inforTextWdg[i].Text, 30);

                        if (itemWidth >= 350)
                        {
                            itemWidth = 350;
                        }
                        SetLocationInfor(inforTextWdg[i], itemWidth, OSDDefines.ItemHeight,
                                         OSDDefines.ItemInforPosX, tempPosY, inforTextWdg[i].Text);
                        if (Global.GetInstance().IsReversed)
                        {
                            posX = (int)OSDDefines.ItemInforPosX + itemWidth;
                        }
                        else
                        {
                            posX = (int)OSDDefines.ItemInforPosX + itemWidth;
                        }

                        finalWidth = itemWidth;
                    }
                    else
                    {
                        itemWidth = MyContentsUtility.GetInstance().GetTextWidth(inforTextWdg[i].Text, 30);
                        // Later segments wider than 350 px are reduced to 345 px.
                        if (itemWidth >= 350)
                        {
                            itemWidth = 345;
                        }

                        // The row is limited to 650 px. The segment that would reach it gets the
                        // remaining space, but never less than 35 px, and no further segments are
                        // shown. For example, finalWidth 600 plus 80 leaves 50; finalWidth 630
                        // leaves 20, so 35 is used.
                        if (finalWidth + itemWidth >= 650)
                        {
                            if (650 - finalWidth < 35)
                            {
                                SetLocationInfor(inforTextWdg[i], 35, OSDDefines.ItemHeight, posX, tempPosY, inforTextWdg[i].Text);
                            }
                            else
                            {
                                SetLocationInfor(inforTextWdg[i], 650 - finalWidth, OSDDefines.ItemHeight, posX, tempPosY, inforTextWdg[i].Text);
                            }
                            break;
                        }

                        if (Global.GetInstance().IsReversed)
                        {
                            SetLocationInfor(inforTextWdg[i], itemWidth, OSDDefines.ItemHeight,
                                         posX, tempPosY, inforTextWdg[i].Text);
                        }
                        else
                        {
                            SetLocationInfor(inforTextWdg[i], itemWidth, OSDDefines.ItemHeight,
                                         posX, tempPosY, inforTextWdg[i].Text);
                        }

                        posX += itemWidth;
                        finalWidth += itemWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Resets paging before the synopsis is measured: a single page, the first page showing,
        /// 350 px per step and zero content height.
        /// </summary>
        private void Init()
        {
            Logger.E("InforWindow Init");
            maxPage = 0;
            currentPage = 0;
            scrollHeightPerTime = 350;
            contentRealHeight = 0;
        }

        /// <summary>
        /// Builds the recorded-TV layout. The popup grows 70 px taller, a clipped synopsis box and
        /// its 1500 px scrolling container are added, and WidgetForPrv holds the info rows. It then
        /// calls the ATV or DTV renderer based on TvMode. The Equals calls require TvMode to be
        /// non-null.
        /// </summary>
        public void CreateRecorderInfor(ContentModel item)
        {
            popupCtr.SizeHeight = OSDDefines.PopupHeight + 70;

            Init();
            synopsisView = new View();
            // The box sits at y 350 in the popup. For ATV it moves to an x of 3.125% of the window
            // width and to y 360.
            synopsisView.Position = new Position(OSDDefines.SynopsisViewOffset, 350, 0);
            synopsisView.Size2D = new Size2D(OSDDefines.SynopsisViewWidth, OSDDefines.SynopsisViewHeight);
            synopsisView.PositionUsesPivotPoint = true;
            synopsisView.ParentOrigin = ParentOrigin.TopLeft;
            synopsisView.PivotPoint = PivotPoint.TopLeft;
            synopsisView.ClippingMode = ClippingModeType.ClipToBoundingBox;
            synopsisView.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.1f);
            popupCtr.Add(synopsisView);
            if (item.TvMode == "ATV")
            {
                Logger.E("ATV ATV mode");
                synopsisView.Position = new Position((int)(mycontentWidth * 0.03125), 360, 0);
            }

            containerH = 1500;
            contentTextContainer = new View();
            // The container is 10 px narrower than the box and much taller than it. Scrolling
            // changes only its Y inside the clipped box.
            contentTextContainer.Size2D = new Size2D(synopsisView.Size2D.Width - 10, containerH);
            contentTextContainer.Position = new Position(0, 0, 0);
            contentTextContainer.PositionUsesPivotPoint = true;
            contentTextContainer.ParentOrigin = ParentOrigin.TopLeft;
            contentTextContainer.PivotPoint = PivotPoint.TopLeft;
            synopsisView.Add(contentTextContainer);

            //render PVR, TV widget
            WidgetForPrv = new SAFTextLabel();
            WidgetForPrv.ParentOrigin = ParentOrigin.TopLeft;
            WidgetForPrv.PivotPoint = PivotPoint.TopLeft;
            // x is 3.125% of the window width, which is 60 px on a 1920-wide window.
            WidgetForPrv.Position = new Position((float)(mycontentWidth * 0.03125), 123.0004f, 0);
            WidgetForPrv.Size2D = new Size2D((int)OSDDefines.CommonPVRItemSizeX, 199);
            WidgetForPrv.PointSize = bodyTextSize;
            WidgetForPrv.FontFamily = bodyTextFont;
            WidgetForPrv.VerticalAlignment = VerticalAlignment.Center;
            WidgetForPrv.HorizontalAlignment = HorizontalAlignment.Center;
            popupCtr.Add(WidgetForPrv);

            // A TvMode other than ATV or DTV leaves the popup with empty containers, and no timer
            // or speech is started.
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
        /// Styles a body-text label and adds it to WidgetForPrv instead of the popup. No colon is
        /// added, unlike SetItemInfor. Anything that is not an SAFTextLabel is ignored.
        /// </summary>
        public void SetPvrItemInfor(object o, float itemWidth, float itemHeight, float posX, float posY,
                                    string itemText, string itemName)
        {
            Logger.E("InforWindow SetPvrItemInfor");

            if (!(o is SAFTextLabel))
            {
                Logger.E("InforWindow SetPvrItemInfor item is null, return");
                return;
            }

            SAFTextLabel item = (SAFTextLabel)o;

            item.ParentOrigin = ParentOrigin.TopLeft;
            item.PivotPoint = PivotPoint.TopLeft;
            item.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            item.PointSize = bodyTextSize;
            item.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            item.FontFamily = bodyTextFont;
            item.VerticalAlignment = VerticalAlignment.Center;
            if (Global.GetInstance().IsReversed)
            {
                item.Position = new Position(OSDDefines.CommonPVRItemSizeX - 10 - OSDDefines.CommonPVRItemSizeX, posY, 0);
            }
            else
            {
                item.Position = new Position(posX, posY, 0);
            }
            Logger.E("InforWindow SetPvrItemInfor itemWidth: " + itemWidth);
            Logger.E("InforWindow SetPvrItemInfor itemHeight: " + itemHeight);
            Logger.E("InforWindow SetPvrItemInfor posX: " + posX);
            Logger.E("InforWindow SetPvrItemInfor posY: " + posY);
            item.Text = itemText;
            item.Name = itemName;
            WidgetForPrv.Add(item);
        }

        /// <summary>
        /// Counts how many 350 px steps it takes to bring the content height within the box height.
        /// The page count is one more than that number. For example, with a 300 px box and 900 px
        /// of text, y goes 900, 550, 200, which gives maxPage 3.
        /// </summary>
        private void CheckMaxPage()
        {
            Logger.E("InforWindow CheckMaxPage");
            maxPage = 1;
            contentContainerHeight = synopsisView.Size2D.Height;
            Logger.E("InforWindow contentContainerHeight: " + contentContainerHeight);
            Logger.E("InforWindow contentRealHeight: " + contentRealHeight);
            Logger.E("InforWindow scrollHeightPerTime" + scrollHeightPerTime);
            float y = contentRealHeight;
            while (y > contentContainerHeight)
            {
                maxPage++;
                y -= scrollHeightPerTime;
            }
            Logger.E("InforWindow CheckMaxPage maxPage = " + maxPage);
        }

        /// <summary>
        /// Creates the vertical scroll bar once, and only when there is more than one page. The
        /// thumb height is the box height divided by maxPage. The bar sits 70 px from the popup's
        /// right side at the box's Y and is anchored to the right edge in right-to-left layouts.
        /// </summary>
        private void RenderScroll()
        {
            Logger.E("InforWindow RenderScroll maxPage:" + maxPage);
            if (scroll == null && maxPage > 1)
            {
                scroll = new ScrollBar("C_ScrollBar_WhiteV");
                scroll.Size2D = new Size2D(3, synopsisView.Size2D.Height);
                scroll.ThumbSize = new Size(3, (float)synopsisView.Size2D.Height / (float)maxPage, 0);
                scroll.MaxValue = 100;
                scroll.MinValue = 0;
                scroll.CurrentValue = 0;
                scroll.Duration = 334;
                scroll.ParentOrigin = Global.GetInstance().IsReversed ? ParentOrigin.TopRight : ParentOrigin.TopLeft;
                scroll.PivotPoint = Global.GetInstance().IsReversed ? PivotPoint.TopRight : PivotPoint.TopLeft;
                scroll.PositionUsesPivotPoint = true;
                scroll.Position = new Position(popupCtr.SizeWidth - 70, synopsisView.PositionY, 0);
                popupCtr.Add(scroll);
                // Starting the hide timer right away means the bar appears briefly and then hides
                // until the user scrolls.
                CreateScrollTimer();
            }
        }

        /// <summary>
        /// Replaces any pending hide with a fresh three-second countdown, so repeated scrolling
        /// keeps the bar visible.
        /// </summary>
        private void CreateScrollTimer()
        {
            Logger.E("InforWindow CreateScrollTimer");
            RemoveScrollTimer();
            scrollTimer = new Timer(3000);
            scrollTimer.Tick += ScrollTimerTick;
            scrollTimer.Start();
        }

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
        /// Hides the bar when the countdown ends. Returning false stops the timer after this single
        /// tick.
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
        /// Renders the DTV recording. It adds rows at y 47, 95 and 143 for quality, size and
        /// location. It then adds an optional guidance line, a thumbnail icon and the synopsis in
        /// the scrolling container. Last comes a header line at y 0 with title, mode, signal type,
        /// channel number, channel name and date, separated by bars. It finishes by setting up
        /// paging, starting the timer and speaking.
        /// </summary>
        private void RenderDTVCommonInfor(ContentModel item)
        {
            Logger.E("[InforWindow]RenderDTVCommonInfor");
            float hPosition = 0;
            Quality = new SAFTextLabel();
            hPosition = 47.00052f;
            Logger.E("[InforWindow]RenderDTVCommonInfor hdValue = " + hdValue);
            Logger.E("[InforWindow]RenderDTVCommonInfor hdIconPath = " + hdIconPath);

            if (string.IsNullOrEmpty(hdIconPath))
            {
                Logger.E("[InforWindow]RenderDTVCommonInfor hdIconPath is null");
                SetPvrItemInfor(Quality, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                                10, hPosition, TextResources.TextResources.Resources.TV_SID_QUALITY + " -", "quality");
            }
            else
            {
                SetPvrItemInfor(Quality, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                                10, hPosition, TextResources.TextResources.Resources.TV_SID_QUALITY, "quality");
                hdIcon = new ImageView(hdIconPath);
                hdIcon.Size2D = new Size2D(OSDDefines.HdIconWidth, OSDDefines.HdIconHeight);
                Logger.E("[InforWindow]RenderDTVCommonInfor Quality.SizeWidth = " + Quality.SizeWidth);
                Logger.E("[InforWindow]RenderDTVCommonInfor Quality.NaturalSize2D.Width = " + Quality.NaturalSize2D.Width);
                // The icon goes just after the quality text's natural width plus a gap.
                // Right-to-left mirrors it from CommonPVRItemSizeX - 10. It is lowered by
                // HdIntervalHeight + 1 to line up with the text.
                float hdIconPosX = Quality.PositionX + Quality.NaturalSize2D.Width + OSDDefines.HdIntervalWidth;
                float hdIconPosY = hPosition + OSDDefines.HdIntervalHeight + 1;
                if (Global.GetInstance().IsReversed)
                {
                    hdIconPosX = OSDDefines.CommonPVRItemSizeX - 10 - Quality.NaturalSize2D.Width - OSDDefines.HdIntervalWidth - OSDDefines.HdIconWidth;
                }
                hdIcon.Position = new Position(hdIconPosX, hdIconPosY, 0);
                hdIcon.PivotPoint = PivotPoint.TopLeft;
                hdIcon.ParentOrigin = PivotPoint.TopLeft;
                hdIcon.CellVerticalAlignment = VerticalAlignmentType.Bottom;
                WidgetForPrv.Add(hdIcon);
            }

            Size = new SAFTextLabel();
            hPosition = 95.00052f;
            SetPvrItemInfor(Size, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                            10, hPosition, TextResources.TextResources.Resources.TV_SID_SIZE_COLON + " " + size, "size");
            Location = new SAFTextLabel();
            hPosition = 143.00052f;
            SetPvrItemInfor(Location, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                            10, hPosition, TextResources.TextResources.Resources.COM_SID_LOCATION + ": " + location, "location");

            // Thumbnail icon at the top of the container. When there is no guidance line, its
            // opacity is set to 0 so it is hidden.
            ImageItem i = new ImageItem();
            i.ParentOrigin = ParentOrigin.TopLeft;
            i.PivotPoint = PivotPoint.TopLeft;
            i.Size2D = new Size2D(OSDDefines.ImageWidth, 26);
            if (Global.GetInstance().IsReversed)
            {
                Logger.E("HeadView title text is reversed: true");
                i.Position = new Position(contentTextContainer.SizeWidth - OSDDefines.ImageOffset - i.SizeWidth, 10, 0);
            }
            else
            {
                i.Position = new Position(OSDDefines.ImageOffset, 10, 0);
            }
            i.BackgroundImage = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_thumb_g_w.png";
            i.Opacity = 1;
            contentTextContainer.Add(i);
            Logger.E("InforWindow RenderDTVCommonInfor item.Guidance: " + item.Guidance);
            Logger.E("InforWindow RenderDTVCommonInfor item.Synopsis: " + item.Synopsis);
            SAFTextLabel SynopsisText = new SAFTextLabel();
            SynopsisText.ParentOrigin = ParentOrigin.TopLeft;
            SynopsisText.PivotPoint = PivotPoint.TopLeft;
            SynopsisText.PointSize = bodyTextSize;
            SynopsisText.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            SynopsisText.FontFamily = bodyTextFont;
            SynopsisText.VerticalAlignment = VerticalAlignment.Center;

            float tempPositionPosY = 0;
            float contentPositionY = 0;
            // With guidance, that line takes the first 48 px and the synopsis starts below it.
            // Without guidance, the synopsis starts at 10,10.
            if ((item.Guidance != null) && item.Guidance != "")
            {
                Logger.E("InforWindow RenderDTVCommonInfor item.Guidance is not null");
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
                    guidanceContex.Position = new Position(contentTextContainer.SizeWidth - OSDDefines.GuidanceContexPosX - guidanceContex.NaturalSize2D.Width, 0, 0);
                }
                else
                {
                    guidanceContex.Position = new Position(OSDDefines.GuidanceContexPosX, 0, 0);
                }
                contentTextContainer.Add(guidanceContex);

                Logger.E("add guidance content in the first line of contentTextContainer");
                // The container's X is 0, so this puts the synopsis 20 px from the left edge.
                tempPositionPosY = contentTextContainer.PositionX + 20;
                contentPositionY = 48;
            }
            else
            {
                Logger.E("InforWindow RenderDTVCommonInfor item.Guidance is null");
                i.Opacity = 0;
                tempPositionPosY = 10;
                contentPositionY = 10;
            }

            SynopsisText.Text = item.Synopsis;
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.NaturalSize2D.Width= " + SynopsisText.NaturalSize2D.Width);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.NaturalSize2D.Height= " + SynopsisText.NaturalSize2D.Height);
            Logger.E("InforWindow RenderDTVCommonInfor contentTextContainer.SizeWidth= " + contentTextContainer.SizeWidth);
            Logger.E("InforWindow RenderDTVCommonInfor contentTextContainer.SizeHeight= " + contentTextContainer.SizeHeight);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.Text= " + SynopsisText.Text);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeWidth= " + SynopsisText.SizeWidth);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeHeight= " + SynopsisText.SizeHeight);

            float revertWidth = 0;
            // Text wider than the container wraps at the container width. Shorter text stays on
            // one line at its natural width, and that width is kept in revertWidth to mirror its
            // position in right-to-left layouts.
            if (SynopsisText.NaturalSize2D.Width > contentTextContainer.SizeWidth)
            {
                SynopsisText.SizeWidth = contentTextContainer.SizeWidth;
                SynopsisText.MultiLine = true;
                revertWidth = contentTextContainer.SizeWidth;
            }
            else
            {
                SynopsisText.Size2D = new Size2D((int)contentTextContainer.SizeWidth - 20, 48);
                Logger.E("RenderDTVCommonInfor Synopsis text width < content text container");
                revertWidth = SynopsisText.NaturalSize2D.Width;
                SynopsisText.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            }

            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeWidth= " + SynopsisText.SizeWidth);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeHeight= " + SynopsisText.SizeHeight);
            Logger.E("update SynopsisText.SizeWidth= " + SynopsisText.SizeWidth);
            Logger.E("update SynopsisText.SizeHeight= " + SynopsisText.SizeHeight);
            Logger.E("RenderDTVCommonInfor revertWidth: " + revertWidth);
            if (Global.GetInstance().IsReversed)
            {
                SynopsisText.Position = new Position(contentTextContainer.SizeWidth - tempPositionPosY - revertWidth, contentPositionY, 0);
            }
            else
            {
                SynopsisText.Position = new Position(tempPositionPosY, contentPositionY, 0);
            }

            contentTextContainer.Add(SynopsisText);

            // The scrollable height is the synopsis height when wrapped at the container width,
            // plus the 48 px guidance line when present. CheckMaxPage and the roll steps depend on
            // this value.
            float containerWidth = contentTextContainer.SizeWidth;
            float tempcontentPositionY = 0;
            if (string.IsNullOrEmpty(item.Guidance))
            {
                tempcontentPositionY += SynopsisText.GetHeightForWidth(containerWidth);
            }
            else
            {
                tempcontentPositionY += SynopsisText.GetHeightForWidth(containerWidth) + guidanceContex.SizeHeight;
            }

            Logger.E("InforWindow RenderDTVCommonInfor contentPositionY= " + tempcontentPositionY);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.NaturalSize2D.Height= " + SynopsisText.NaturalSize2D.Height);
            Logger.E("InforWindow RenderDTVCommonInfor SynopsisText.SizeHeight= " + SynopsisText.SizeHeight);
            contentRealHeight = tempcontentPositionY;
            Logger.E("InforWindow RenderDTVCommonInfor contentRealHeight= " + contentRealHeight);
            float descenderHeight = SynopsisText.NaturalSize2D.Height;
            // Sets line spacing so that each line takes about 48 px. For example, a natural height
            // of 40 gives a spacing of 8.
            SynopsisText.LineSpacing = 48 - descenderHeight;
            Logger.E("RenderDTVCommonInfor SynopsisText.LineSpacing = " + SynopsisText.LineSpacing);

            // CheckMaxPage needs contentRealHeight and the box size, and RenderScroll needs
            // maxPage, so these two calls must come after the measurement.
            CheckMaxPage();
            RenderScroll();

            Title = new SAFTextLabel();
            Title.ParentOrigin = ParentOrigin.TopLeft;
            Title.PivotPoint = PivotPoint.TopLeft;
            Title.Text = item.ProgramTitle;
            Title.PointSize = bodyTextSize;
            Title.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            Title.FontFamily = bodyTextFont;
            Title.VerticalAlignment = VerticalAlignment.Center;
            Title.Name = "title";
            // Each header field is measured at size 30 and capped at 250 px. Each bar and field is
            // then placed after the previous one with a Gap between them, going leftwards in
            // right-to-left layouts.
            int widthTitle = MyContentsUtility.GetInstance().GetTextWidth(Title.Text, 30);
            if (widthTitle > 250)
            {
                widthTitle = 250;
            }

            Title.Size2D = new Size2D(widthTitle, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                Title.Position = new Position(OSDDefines.CommonPVRItemSizeX - 10 - widthTitle, 0, 0);
            }
            else
            {
                Title.Position = new Position(10, 0, 0);
            }

            Logger.E("[InforWindow.cs]Title.Text = " + Title.Text);
            Logger.E("Title width: " + widthTitle);
            Logger.E("Title.SizeWidth : " + Title.SizeWidth);
            WidgetForPrv.Add(Title);

            SAFTextLabel firstLineBar1 = new SAFTextLabel();
            firstLineBar1.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar1.PivotPoint = PivotPoint.TopLeft;
            firstLineBar1.Size2D = new Size2D(OSDDefines.LineWidth, OSDDefines.TextHeight);
            firstLineBar1.PositionY = 0;
            firstLineBar1.PointSize = bodyTextSize;
            firstLineBar1.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar1.FontFamily = bodyTextFont;
            firstLineBar1.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar1.Text = "|";
            if (Global.GetInstance().IsReversed)
            {
                firstLineBar1.PositionX = Title.PositionX - OSDDefines.Gap - firstLineBar1.NaturalSize2D.Width;
            }
            else
            {
                firstLineBar1.PositionX = Title.PositionX + widthTitle + OSDDefines.Gap;
                Logger.I("firstLineBar1.PositionX : " + firstLineBar1.PositionX);
            }
            WidgetForPrv.Add(firstLineBar1);

            TvMode = new SAFTextLabel();
            TvMode.ParentOrigin = ParentOrigin.TopLeft;
            TvMode.PivotPoint = PivotPoint.TopLeft;
            TvMode.Text = item.TvMode;
            TvMode.PositionY = 0;
            TvMode.PointSize = bodyTextSize;
            TvMode.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            TvMode.FontFamily = bodyTextFont;
            TvMode.VerticalAlignment = VerticalAlignment.Center;
            TvMode.Name = "tvmode";
            int widthTvMode = MyContentsUtility.GetInstance().GetTextWidth(TvMode.Text, 30);
            if (widthTvMode > 250)
            {
                widthTvMode = 250;
            }

            TvMode.Size2D = new Size2D(widthTvMode, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                TvMode.PositionX = firstLineBar1.PositionX - OSDDefines.Gap - widthTvMode;
            }
            else
            {
                TvMode.PositionX = firstLineBar1.PositionX + firstLineBar1.NaturalSize2D.Width + OSDDefines.Gap;
            }

            Logger.E("firstLineBar1.PositionX = " + firstLineBar1.PositionX);
            Logger.E("TvMode. TvMode.NaturalSize.Width = " + TvMode.NaturalSize2D.Width);
            Logger.E("TvMode.PositionX = " + TvMode.PositionX);
            WidgetForPrv.Add(TvMode);

            SAFTextLabel firstLineBar2 = new SAFTextLabel();
            firstLineBar2.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar2.PivotPoint = PivotPoint.TopLeft;
            firstLineBar2.PositionY = 0;
            firstLineBar2.Size2D = new Size2D(OSDDefines.LineWidth, OSDDefines.TextHeight);
            firstLineBar2.PointSize = bodyTextSize;
            firstLineBar2.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar2.FontFamily = bodyTextFont;
            firstLineBar2.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar2.Text = "|";
            if (Global.GetInstance().IsReversed)
            {
                firstLineBar2.PositionX = TvMode.PositionX - OSDDefines.Gap - firstLineBar2.NaturalSize2D.Width;
            }
            else
            {
                firstLineBar2.PositionX = TvMode.PositionX + widthTvMode + OSDDefines.Gap;
            }

            Logger.E("left TvMode.PositionX = " + TvMode.PositionX);
            Logger.E("left firstLineBar２.PositionX = " + firstLineBar2.PositionX);
            Logger.E("left firstLineBar2.NaturalSize.Width = " + firstLineBar2.NaturalSize2D.Width);
            WidgetForPrv.Add(firstLineBar2);

            CableInfo = new SAFTextLabel();
            CableInfo.ParentOrigin = ParentOrigin.TopLeft;
            CableInfo.PivotPoint = PivotPoint.TopLeft;
            CableInfo.PositionY = 0;
            CableInfo.PointSize = bodyTextSize;
            CableInfo.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            CableInfo.FontFamily = bodyTextFont;
            CableInfo.VerticalAlignment = VerticalAlignment.Center;
            CableInfo.Name = "cable";
            CableInfo.Text = item.SignalType;
            int widthCableInfo = MyContentsUtility.GetInstance().GetTextWidth(CableInfo.Text, 30);
            if (widthCableInfo > 250)
            {
                widthCableInfo = 250;
            }

            CableInfo.Size2D = new Size2D(widthCableInfo, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                CableInfo.PositionX = firstLineBar2.PositionX - OSDDefines.Gap - widthCableInfo;
            }
            else
            {
                CableInfo.PositionX = firstLineBar2.PositionX + firstLineBar2.NaturalSize2D.Width + OSDDefines.Gap;
            }

            Logger.E("firstLineBar2.PositionX = " + firstLineBar2.PositionX);
            Logger.E("CableInfo.NaturalSize.Width = " + CableInfo.NaturalSize2D.Width);
            Logger.E("CableInfo.PositionX = " + CableInfo.PositionX);
            WidgetForPrv.Add(CableInfo);

            SAFTextLabel firstLineBar3 = new SAFTextLabel();
            firstLineBar3.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar3.PivotPoint = PivotPoint.TopLeft;
            firstLineBar3.PositionY = 0;
            firstLineBar3.Size2D = new Size2D(OSDDefines.LineWidth, OSDDefines.TextHeight);
            firstLineBar3.PointSize = bodyTextSize;
            firstLineBar3.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar3.FontFamily = bodyTextFont;
            firstLineBar3.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar3.Text = "|";
            if (Global.GetInstance().IsReversed)
            {
                firstLineBar3.PositionX = CableInfo.PositionX - OSDDefines.Gap - firstLineBar3.NaturalSize2D.Width;
            }
            else
            {
                firstLineBar3.PositionX = CableInfo.PositionX + widthCableInfo + OSDDefines.Gap;
            }

            WidgetForPrv.Add(firstLineBar3);

            ChannelNum = new SAFTextLabel();
            ChannelNum.ParentOrigin = ParentOrigin.TopLeft;
            ChannelNum.PivotPoint = PivotPoint.TopLeft;
            ChannelNum.PositionY = 0;
            ChannelNum.PointSize = bodyTextSize;
            ChannelNum.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            ChannelNum.FontFamily = bodyTextFont;
            ChannelNum.VerticalAlignment = VerticalAlignment.Center;
            ChannelNum.Name = "channelnum";
            ChannelNum.Text = item.ChannelNum;
            int widthChannelNum = MyContentsUtility.GetInstance().GetTextWidth(ChannelNum.Text, 30);
            if (widthChannelNum > 250)
            {
                widthChannelNum = 250;
            }

            ChannelNum.Size2D = new Size2D(widthChannelNum, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                ChannelNum.PositionX = firstLineBar3.PositionX - OSDDefines.Gap - widthChannelNum;
            }
            else
            {
                ChannelNum.PositionX = firstLineBar3.PositionX + firstLineBar3.NaturalSize2D.Width + OSDDefines.Gap;
            }

            Logger.E("InforWindow RenderDTVCommonInfor ChannelNum.Text = " + ChannelNum.Text);
            Logger.E("RenderDTVCommonInfor  wid = " + widthChannelNum);
            WidgetForPrv.Add(ChannelNum);

            SAFTextLabel firstLineBar4 = new SAFTextLabel();
            firstLineBar4.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar4.PivotPoint = PivotPoint.TopLeft;
            firstLineBar4.PositionY = 0;
            firstLineBar4.Size2D = new Size2D(OSDDefines.LineWidth, OSDDefines.TextHeight);
            firstLineBar4.PointSize = bodyTextSize;
            firstLineBar4.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar4.FontFamily = bodyTextFont;
            firstLineBar4.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar4.Text = "|";
            if (Global.GetInstance().IsReversed)
            {
                firstLineBar4.PositionX = ChannelNum.PositionX - OSDDefines.Gap - firstLineBar4.NaturalSize2D.Width;
            }
            else
            {
                firstLineBar4.PositionX = ChannelNum.PositionX + widthChannelNum + OSDDefines.Gap;
            }

            WidgetForPrv.Add(firstLineBar4);

            ChannelTitle = new SAFTextLabel();
            ChannelTitle.ParentOrigin = ParentOrigin.TopLeft;
            ChannelTitle.PivotPoint = PivotPoint.TopLeft;
            ChannelTitle.PositionY = 0;
            ChannelTitle.PointSize = bodyTextSize;
            ChannelTitle.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            ChannelTitle.FontFamily = bodyTextFont;
            ChannelTitle.VerticalAlignment = VerticalAlignment.Center;
            ChannelTitle.Name = "ChannelTitle";
            // Falls back to the programme title when the channel name is empty.
            if (!string.IsNullOrEmpty(item.ChannelName))
            {
                ChannelTitle.Text = item.ChannelName;
            }
            else
            {
                ChannelTitle.Text = item.ProgramTitle;
            }

            int widthChannelTitle = MyContentsUtility.GetInstance().GetTextWidth(ChannelTitle.Text, 30);
            if (widthChannelTitle > 250)
            {
                widthChannelTitle = 250;
            }

            ChannelTitle.Size2D = new Size2D(widthChannelTitle, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                ChannelTitle.PositionX = firstLineBar4.PositionX - OSDDefines.Gap - widthChannelTitle;
            }
            else
            {
                ChannelTitle.PositionX = firstLineBar4.PositionX + firstLineBar4.NaturalSize2D.Width + OSDDefines.Gap;
            }
            WidgetForPrv.Add(ChannelTitle);

            SAFTextLabel firstLineBar5 = new SAFTextLabel();
            firstLineBar5.ParentOrigin = ParentOrigin.TopLeft;
            firstLineBar5.PivotPoint = PivotPoint.TopLeft;
            firstLineBar5.PositionY = 0;
            firstLineBar5.Size2D = new Size2D(OSDDefines.LineWidth, OSDDefines.TextHeight);
            firstLineBar5.PointSize = bodyTextSize;
            firstLineBar5.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            firstLineBar5.FontFamily = bodyTextFont;
            firstLineBar5.VerticalAlignment = VerticalAlignment.Center;
            firstLineBar5.Text = "|";
            if (Global.GetInstance().IsReversed)
            {
                firstLineBar5.PositionX = ChannelTitle.PositionX - OSDDefines.Gap - firstLineBar5.NaturalSize2D.Width;
            }
            else
            {
                firstLineBar5.PositionX = ChannelTitle.PositionX + widthChannelTitle + OSDDefines.Gap;
            }

            WidgetForPrv.Add(firstLineBar5);

            Duration = new SAFTextLabel();
            Duration.ParentOrigin = ParentOrigin.TopLeft;
            Duration.PivotPoint = PivotPoint.TopLeft;
            Duration.PositionY = 0;
            Duration.Size2D = new Size2D(200, OSDDefines.TextHeight);
            Duration.PointSize = bodyTextSize;
            Duration.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            Duration.FontFamily = bodyTextFont;
            Duration.VerticalAlignment = VerticalAlignment.Center;
            // ModifiedMonth must be exactly eight digits in yyyyMMdd form. ParseExact throws a
            // FormatException for anything else, which would stop the build at this point.
            DateTime time = DateTime.ParseExact(item.ModifiedMonth, "yyyyMMdd",
                                            System.Globalization.CultureInfo.CurrentCulture);
            Duration.Name = "duration";
            Duration.Text = MyContentsUtility.GetInstance().GetDateText(time);
            int widthDuration = MyContentsUtility.GetInstance().GetTextWidth(Duration.Text, 30);
            if (widthDuration > 250)
            {
                widthDuration = 250;
            }

            Duration.Size2D = new Size2D(widthDuration, OSDDefines.TextHeight);
            if (Global.GetInstance().IsReversed)
            {
                Duration.PositionX = firstLineBar5.PositionX - OSDDefines.Gap - widthDuration;
            }
            else
            {
                Duration.PositionX = firstLineBar5.PositionX + firstLineBar5.NaturalSize2D.Width + OSDDefines.Gap;
            }

            Logger.E("[InforWindow.cs@RenderDTVCommonInfor]time = " + time);
            Logger.E("[InforWindow.cs@RenderDTVCommonInfor]Duration.Text = " + Duration.Text);
            WidgetForPrv.Add(Duration);

            // The synopsis is spoken only when present. The two versions also differ in
            // separators: ", " in one and "," in the other.
            if (string.IsNullOrEmpty(item.Synopsis))
            {
                voiceText = Information.Text + ", " + Title.Text + ", " + TvMode.Text + ", " + CableInfo.Text + ", " +
                            ChannelNum.Text + ", " + ChannelTitle.Text + ", " + Duration.Text + ", " + Quality.Text + ", " +
                            Size.Text + ", " + Location.Text + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else
            {
                voiceText = Information.Text + "," + Title.Text + "," + TvMode.Text + "," + CableInfo.Text + "," +
                            ChannelNum.Text + "," + ChannelTitle.Text + "," +
                            Duration.Text + "," + Quality.Text + "," + Size.Text + "," + Location.Text + "," +
                            SynopsisText.Text + "," + popupCtr.GetButtonText(0) + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }

            StartTimer(60000);

            Tts.Play(voiceText);
        }

        /// <summary>
        /// Renders the ATV recording as five rows in WidgetForPrv about 47 px apart: title, date,
        /// quality with an optional icon, size and location. It then starts the close timer and
        /// speaks the rows.
        /// </summary>
        private void RenderATVCommonInfor()
        {
            Logger.I("InforWindow RenderATVCommonInfor");
            Title = new SAFTextLabel();
            SetPvrItemInfor(Title, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                            10, 0, TextResources.TextResources.Resources.COM_SID_TITLE + ": " + title, "title");
            WidgetForPrv.Add(Title);
            SavedData = new SAFTextLabel();
            float posY = 47.00052f;
            SetPvrItemInfor(SavedData, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                            10, posY, TextResources.TextResources.Resources.COM_SID_DATE + ": " + create, "savedata");
            WidgetForPrv.Add(SavedData);

            Quality = new SAFTextLabel();
            posY = 94.00104f;

            Logger.E("[InforWindow]RenderATVCommonInfor hdValue = " + hdValue);
            Logger.E("[InforWindow]RenderATVCommonInfor hdIconPath = " + hdIconPath);

            if (string.IsNullOrEmpty(hdIconPath))
            {
                Logger.E("[InforWindow]RenderATVCommonInfor hdIconPath is null");
                SetPvrItemInfor(Quality, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                                10, posY, TextResources.TextResources.Resources.TV_SID_QUALITY + " -", "quality");
            }
            else
            {
                SetPvrItemInfor(Quality, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                                10, posY, TextResources.TextResources.Resources.TV_SID_QUALITY, "quality");
                hdIcon = new ImageView(hdIconPath);
                hdIcon.Size2D = new Size2D(OSDDefines.HdIconWidth, OSDDefines.HdIconHeight);
                Logger.E("[InforWindow]RenderATVCommonInfor Quality.SizeWidth = " + Quality.SizeWidth);
                Logger.E("[InforWindow]RenderATVCommonInfor Quality.NaturalSize2D.Width = " + Quality.NaturalSize2D.Width);
                float hdIconPosX = Quality.PositionX + Quality.NaturalSize2D.Width + OSDDefines.HdIntervalWidth;
                float hdIconPosY = posY + OSDDefines.HdIntervalHeight + 1;

                if (Global.GetInstance().IsReversed)
                {
                    hdIconPosX = OSDDefines.CommonPVRItemSizeX - 10 - Quality.NaturalSize2D.Width - OSDDefines.HdIntervalWidth - OSDDefines.HdIconWidth;
                }
                hdIcon.Position = new Position(hdIconPosX, hdIconPosY, 0);
                hdIcon.PivotPoint = PivotPoint.TopLeft;
                hdIcon.ParentOrigin = PivotPoint.TopLeft;
                hdIcon.CellVerticalAlignment = VerticalAlignmentType.Bottom;
                WidgetForPrv.Add(hdIcon);
            }

            Size = new SAFTextLabel();
            posY = 141.00156f;
            SetPvrItemInfor(Size, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                            10, posY, TextResources.TextResources.Resources.TV_SID_SIZE_COLON + " " + size, "size");
            WidgetForPrv.Add(Size);

            Location = new SAFTextLabel();
            posY = 188.00208f;
            SetPvrItemInfor(Location, OSDDefines.CommonPVRItemSizeX, OSDDefines.ItemHeight,
                            10, posY, TextResources.TextResources.Resources.COM_SID_LOCATION + ": " + location, "location");
            WidgetForPrv.Add(Location);

            voiceText = Information.Text + ", " + Title.Text + ", " + SavedData.Text + ", " + Quality.Text + ", " +
                        Size.Text + ", " + Location.Text + ", " + popupCtr.GetButtonText(0) + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            StartTimer(60000);

            Tts.Play(voiceText);
        }

        /// <summary>
        /// Stops both the auto-close timer and the scroll-bar hide timer. It is safe to call when
        /// neither exists.
        /// </summary>
        private void StopTimer()
        {
            Logger.E("[InforWindow]StopTimer");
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
        /// Replaces any running close timer with a new one, 60 seconds by default. Because
        /// StopTimer also removes the scroll-bar timer, each restart cancels a pending scroll-bar
        /// hide as well.
        /// </summary>
        public void StartTimer(uint millisecond = 60000)
        {
            StopTimer();
            Logger.E("[InforWindow]Start new timer");
            timer = new Timer(millisecond);
            timer.Tick += InforWindowTimer_Tick;
            timer.Start();
        }

        /// <summary>
        /// Moves the text back one page by shifting the container down. Nothing happens on the
        /// first page.
        /// </summary>
        private void RollUpText()
        {
            Logger.E("[InforWindow] RollUpText");
            if (currentPage > 0)
            {
                float heightTemp = scrollHeightPerTime;
                if (currentPage == maxPage - 1)
                {
                    // The final step is contentRealHeight - boxHeight - 350 * (currentPage - 1),
                    // so only the remaining text is moved and the last page does not scroll into
                    // empty space.
                    heightTemp = contentRealHeight - contentContainerHeight - scrollHeightPerTime * (currentPage - 1);
                }

                // The step size is worked out from the page before the decrement, which is why the
                // decrement comes after that calculation.
                currentPage--;
                UpdatePosition(heightTemp, "up");
                SetScroll();
            }
        }

        /// <summary>
        /// Moves the text forward one page. With a 300 px box, 900 px of text and maxPage 3, the
        /// first step is 350. On page 1 the step is 900 - 300 - 350 = 250, so the container ends at
        /// -600 and shows the last 300 px.
        /// </summary>
        private void RollDownText()
        {
            Logger.E("[InforWindow] RollDownText");
            if (currentPage < maxPage - 1)
            {
                float heightTemp = scrollHeightPerTime;
                if (currentPage == maxPage - 2)
                {
                    heightTemp = contentRealHeight - contentContainerHeight - scrollHeightPerTime * currentPage;
                }

                UpdatePosition(heightTemp, "down");
                currentPage++;
                SetScroll();
            }
        }

        /// <summary>
        /// The bar value is the page's share of the last page index, rounded up. For example, page
        /// 1 of 3 pages gives ceil(1 / 2 * 100) = 50. The bar is shown and its hide countdown
        /// restarts.
        /// </summary>
        private void SetScroll()
        {
            Logger.E("[InforWindow] SetScroll");
            if (scroll != null && maxPage > 1)
            {
                scroll.SetCurrentValue((uint)Math.Ceiling((double)currentPage / (maxPage - 1) * 100), true);
                scroll.Show();
                CreateScrollTimer();
            }
        }

        /// <summary>
        /// Animates the container to its current Y plus the height for "up", or minus the height
        /// for any other type, over 334 ms. Any move still running is stopped first, and the target
        /// is worked from wherever the container is at that moment.
        /// </summary>
        private void UpdatePosition(float height, string type)
        {
            Logger.E("[InforWindow] UpdatePosition");
            float destPos = type.Equals("up") ? contentTextContainer.PositionY + height : contentTextContainer.PositionY - height;
            Logger.E("[InforWindow] UpdatePosition destPos: " + destPos);

            contentAnimation.Stop();
            contentAnimation.Clear();
            contentAnimation.AnimateTo(contentTextContainer, "Position", new Position(0, destPos, 0),
                                       0,
                                       334, null);
            contentAnimation.Play();
        }

        /// <summary>
        /// Handles only key-down events. Up and Down scroll when a scroll bar exists. Back and
        /// Return close the popup. Every handled key returns true; any other key restarts the
        /// 60-second timer and returns false so it can go on to other handlers.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            Logger.E("[InforWindow@OonKeyPressedEvent] e.Key.State = " + e.Key.State);
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[InforWindow@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                // Without a scroll bar, Up and Down fall through to the timer restart at the end
                // of this method instead of scrolling.
                if ((scroll != null) && (e.Key.KeyPressedName == "Down"))
                {
                    scroll.Show();
                    RollDownText();
                    StartTimer();
                    return true;
                }
                else if ((scroll != null) && (e.Key.KeyPressedName == "Up"))
                {
                    scroll.Show();
                    RollUpText();
                    StartTimer();
                    return true;
                }
                else if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Logger.E("[InforWindow@OonKeyPressedEvent]  to return back");
                    Router.GetInstance().Back();
                    return true;
                }
                else if (e.Key.KeyPressedName.Equals("Return"))
                {
                    Logger.E("onKeyPressedEvent ok button is clicked");
                    Router.GetInstance().Back();
                    return true;
                }

                try
                {
                    Logger.E("[InforWindow@OonKeyPressedEvent] reset timer");
                    StartTimer(60000);//60seconds
                }
                catch (Exception tE)
                {
                    Logger.E("start timer ??????  error: " + tE.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Only shows the background layer, which carries the popup with it. Nothing is rebuilt.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[InforWindow]ShowView");
            if (bgView != null)
            {
                bgView.Show();
            }
        }

        /// <summary>
        /// Lifecycle hook that only logs. Paging and timers are left unchanged.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[InforWindow]ResumeView");
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[InforWindow]PauseView");
        }

        /// <summary>
        /// Hides the background layer and everything on it. The timers keep running.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[InforWindow]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }

        /// <summary>
        /// Tears down in order. It unsubscribes from HidePopup, disposes the scroll animation and
        /// the scroll bar, and removes and disposes the tracked labels. It stops both timers, then
        /// removes and disposes the popup and finally the background layer.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[InforWindow]DestroyView");
            EventMediator.Remove("HidePopup", onHidePopup);

            if (contentAnimation != null)
            {
                contentAnimation.Dispose();
                contentAnimation = null;
            }

            // The bar is removed from the popup before being disposed, while the popup still
            // exists.
            if (scroll != null)
            {
                if (popupCtr != null)
                {
                    popupCtr.Remove(scroll);
                }
                scroll.Dispose();
                scroll = null;
            }

            disposeTextLabel(Information);
            disposeTextLabel(Colon);
            disposeTextLabel(Title);
            disposeTextLabel(TitleInfor);
            disposeTextLabel(Create);
            disposeTextLabel(CreateInfor);
            disposeTextLabel(Format);
            disposeTextLabel(FormatInfor);
            disposeTextLabel(Size);
            disposeTextLabel(SizeInfor);
            disposeTextLabel(Resolution);
            disposeTextLabel(ResolutionInfor);
            disposeTextLabel(Location);
            disposeTextLabel(LocationInfor);
            disposeTextLabel(Artist);
            disposeTextLabel(ArtistInfor);
            disposeTextLabel(Album);
            disposeTextLabel(AlbumInfor);
            disposeTextLabel(Genre);
            disposeTextLabel(GenreInfor);
            disposeTextLabel(Duration);
            disposeTextLabel(DurationInfor);
            disposeTextLabel(SavedData);
            disposeTextLabel(SavedDataInfor);
            disposeTextLabel(Quality);
            disposeTextLabel(TvMode);
            disposeTextLabel(CableInfo);
            disposeTextLabel(ChannelNum);
            disposeTextLabel(ChannelTitle);

            // Timers are stopped before the views they would act on are disposed.
            StopTimer();

            if (popupCtr != null)
            {
                bgView.Remove(popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
            }

            if (bgView != null)
            {
                parentView?.Remove(bgView);
                bgView.Dispose();
            }
        }

        /// <summary>
        /// Removes a label from the popup while the popup still exists, then disposes it. A null
        /// label is skipped, so rows that a layout never created are ignored.
        /// </summary>
        private void disposeTextLabel(SAFTextLabel text)
        {
            if (text != null)
            {
                if (popupCtr != null)
                {
                    popupCtr.Remove(text);
                }
                text.Dispose();
                text = null;
            }
        }
    }
}
