/*
 * Shows a modal information popup for a music track over a dimmed full-screen layer, fills it from
 * a JsonData parameter, and reads the popup's text aloud. RenderView picks the text style, creates
 * the dim layer, builds the popup and starts a 30-second auto-close timer, in that order. The OK
 * button, the Back key, the timer and a "HidePopup" event all close it through Router.Back.
 * DestroyView stops the timer, drops the event subscription and disposes the popup and the dim
 * layer. SetItemInfor places each label and mirrors its X position when the layout is
 * right-to-left.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using LitJson;

using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using org.tizen.mycontents;
using static org.tizen.mycontents.OSDDefines;

namespace org.tizen.musicplayer
{
    class MusicPlayerInfoView : IBaseView
    {
        /// <summary>
        /// Container given by the navigation parameters in RenderView; bgView is added to it and
        /// removed from it again in DestroyView.
        /// </summary>
        private View parentView;
        /// <summary>
        /// Full-screen translucent layer that holds the popup; it is created once per instance, and
        /// ShowView and HideView only toggle it.
        /// </summary>
        private View bgView;
        private Popup popupCtr;
        private Timer timer;
        /// <summary>
        /// Replaced in RenderView before any label exists; SetItemInfor reads the four entries as
        /// RGBA for every label and colon.
        /// </summary>
        private float[] bodyTextColor = new float[4];
        private float[] titleTextColor = new float[4];
        private int bodyTextSize = 0;
        private string bodyTextFont = "";
        /// <summary>
        /// Holds only the colon made by the latest SetItemInfor call; earlier colons stay on the
        /// popup as children and are disposed with it.
        /// </summary>
        SAFTextLabel Colon;
        SAFTextLabel strTitle;
        SAFTextLabel strTitleText;
        SAFTextLabel strArtist;
        SAFTextLabel strArtistText;
        SAFTextLabel strAlbum;
        SAFTextLabel strAlbumText;
        SAFTextLabel strGenre;
        SAFTextLabel strGenreText;
        SAFTextLabel strDuration;
        SAFTextLabel strDurationText;
        SAFTextLabel strLastSaved;
        SAFTextLabel strLastSavedText;
        SAFTextLabel strFormat;
        SAFTextLabel strFormatText;
        SAFTextLabel strSize;
        SAFTextLabel strSizeText;
        SAFTextLabel strLocation;
        SAFTextLabel strLocationText;
        private string titleText;
        private string artistText;
        private string albumText;
        private string genreText;
        private string durationText;
        private string sizeText;
        private string locationText;
        /// <summary>
        /// Y offset of the row being laid out; CreateInfoBox recomputes it for each row as
        /// TitleHeight + GapHeight + ItemHeight * row.
        /// </summary>
        private float tempPosY;

        public MusicPlayerInfoView()
        {
            // Registered for the lifetime of the instance and removed in DestroyView, so a
            // "HidePopup" event can close the popup from elsewhere.
            EventMediator.On("HidePopup", HidePopup);
        }

        private void CreateBG()
        {
            Logger.E("[MusicPlayInfoView]  CreateBG ");
            // The null check keeps a repeated render from stacking a second dim layer on
            // parentView.
            if (bgView == null)
            {
                bgView = new View()
                {
                    Size2D = new Size2D(1920, 1080),
                    Position = new Position(0.0f, 0.0f, 0.0f),
                    ParentOrigin = ParentOrigin.TopLeft,
                    PivotPoint = PivotPoint.TopLeft,
                    BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.4f)
                };
                parentView.Add(bgView);
                // Raising the layer keeps the popup above views already in parentView.
                bgView.RaiseToTop();
            }
        }

        /// <summary>
        /// Sets up a TextLabel as one cell of the info grid and adds it to popupCtr, which must
        /// already exist. With withColon true it also adds a colon label at ColonPosX on the same
        /// row. Objects that are not TextLabels are logged and ignored.
        /// </summary>
        public void SetItemInfor(object o, float itemWidth, float itemHeight, float posX, float posY, string itemText, string itemName, bool withColon)
        {
            Logger.E("MusicPlayerInfoView SetItemInfor");
            TextLabel item = o as TextLabel;
            if (item == null)
            {
                Logger.E("MusicPlayerInfoView SetItemInfor item is null, return");
                return;
            }
            item.PositionUsesPivotPoint = true;
            item.ParentOrigin = ParentOrigin.TopLeft;
            item.PivotPoint = PivotPoint.TopLeft;
            item.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            item.PointSize = bodyTextSize;
            item.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);//body text color
            item.FontFamily = bodyTextFont;
            item.VerticalAlignment = VerticalAlignment.Center;
            // In a right-to-left layout the X offset is measured from the popup's right edge: with
            // PopupWidth 1000, itemWidth 200 and posX 50 the label lands at 1000 - 200 - 50 = 750.
            if (Global.GetInstance().IsReversed)
            {
                item.Position = new Position(PopupWidth - itemWidth - posX, posY, 0.0f);
                // Value cells are aligned to End so their text hugs the mirrored edge; label cells
                // with a colon keep the alignment the language already reverses.
                if (!withColon)
                {
                    item.HorizontalAlignment = HorizontalAlignment.End;
                }
                else
                {
                    Logger.E("language has reverse it, no need to set");
                }
            }
            else
            {
                item.Position = new Position(posX, posY, 0.0f);
                item.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Logger.E("MusicPlayInfoView SetItemInfor itemWidth: " + itemWidth);
            Logger.E("MusicPlayInfoView SetItemInfor itemHeight: " + itemHeight);
            Logger.E("MusicPlayInfoView SetItemInfor posX: " + posX);
            Logger.E("MusicPlayInfoView SetItemInfor posY: " + posY);
            item.Text = itemText;
            item.Name = itemName;
            popupCtr.Add(item);

            // Colons use the fixed ColonWidth and ColonPosX, so every row's colon lines up in one
            // column whatever the label width.
            if (withColon)
            {
                Colon = new SAFTextLabel();
                Colon.ParentOrigin = ParentOrigin.TopLeft;
                Colon.PivotPoint = PivotPoint.TopLeft;
                Colon.Size2D = new Size2D((int)ColonWidth, (int)itemHeight);
                Colon.PointSize = bodyTextSize;
                Colon.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);//body text color
                Colon.FontFamily = bodyTextFont;
                Colon.VerticalAlignment = VerticalAlignment.Center;
                if (Global.GetInstance().IsReversed)
                {
                    Colon.Position = new Position(PopupWidth - ColonWidth - ColonPosX, posY - 2.0f, 0.0f);
                    Colon.HorizontalAlignment = HorizontalAlignment.Center;
                }
                else
                {
                    Colon.Position = new Position(ColonPosX, posY - 2.0f, 0.0f);
                    Colon.HorizontalAlignment = HorizontalAlignment.Center;
                }
                Logger.E("SetItemInfor colonPosX: " + Colon.PositionX);
                Logger.E("SetItemInfor colonPosY: " + posY);//As colon's height is higher than item's, so move 2px upwards to make alignment
                Colon.Text = TextResources.Resources.COM_SID_COLON;
                Colon.Name = "colon";
                popupCtr.Add(Colon);
            }
        }

        /// <summary>
        /// Builds the popup and nine label/value rows, then moves focus to it and speaks its
        /// contents. The keys Title, Artist, Album, Genre, Duration, LastSaved, Format and Size are
        /// read from content without a presence check, and an empty value shows as " - ". The
        /// location row comes from getLocation instead of content.
        /// </summary>
        private void CreateInfoBox(JsonData content)
        {
            Logger.E("[MusicPlayerInfoView]  CreateInfoBox ");
            //create popup
            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.PositionUsesPivotPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.TopLeft;
            // Size and position come from the layout constants, so the rows below have to fit into
            // PopupHeight.
            popupCtr.Size2D = new Size2D((int)PopupWidth, (int)PopupHeight);
            popupCtr.Position = new Position(PopupPosX, PopupPosY, 0.0f);
            popupCtr.TitleText = TextResources.Resources.COM_TEXT_INFORMATION_P;
            popupCtr.ButtonCount = 1;
            popupCtr.FocusedButtonIndex = 0;
            popupCtr.SetButtonText(0, TextResources.Resources.COM_SID_OK);//Only one button
            // PopupEvent handles the OK button and KeyEvent handles remote keys; both end in
            // Router.Back.
            popupCtr.PopupEvent += this.KeyEventHandler;
            popupCtr.KeyEvent += onKeyPressedEvent;
            popupCtr.EnlargeType = EnlargeType.WidthAndHeight;
            bgView.Add(popupCtr);
            // Row 0 starts just below the popup title and the gap after it; each later row adds
            // one ItemHeight.
            tempPosY = TitleHeight + GapHeight;
            strTitle = new SAFTextLabel();
            SetItemInfor(strTitle, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_SID_TITLE, " ", true);
            if (string.IsNullOrEmpty(content["Title"].ToString()))
            {
                titleText = " - ";
            }
            else
            {
                titleText = content["Title"].ToString();
            }
            strTitleText = new SAFTextLabel();
            SetItemInfor(strTitleText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, titleText, " ", false);
            strTitleText.MultiLine = true;
            tempPosY = TitleHeight + GapHeight + ItemHeight;
            strArtist= new SAFTextLabel();
            SetItemInfor(strArtist, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_SID_ARTIST, " ", true);
            if (string.IsNullOrEmpty(content["Artist"].ToString()))
            {
                artistText = " - ";
            }
            else
            {
                artistText = content["Artist"].ToString();
            }
            strArtistText = new SAFTextLabel();
            SetItemInfor(strArtistText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, artistText, " ", false);
            tempPosY = TitleHeight + GapHeight + ItemHeight * 2;
            strAlbum = new SAFTextLabel();
            SetItemInfor(strAlbum, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_SID_ALBUM, " ", true);
            if (string.IsNullOrEmpty(content["Album"].ToString()))
            {
                albumText = " - ";
            }
            else
            {
                albumText = content["Album"].ToString();
            }
            strAlbumText = new SAFTextLabel();
            SetItemInfor(strAlbumText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, albumText, " ", false);
            tempPosY = TitleHeight + GapHeight + ItemHeight * 3;
            strGenre = new SAFTextLabel();
            SetItemInfor(strGenre, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_SID_GENRE, " ", true);
            if (string.IsNullOrEmpty(content["Genre"].ToString()))
            {
                genreText = " - ";
            }
            else
            {
                genreText = content["Genre"].ToString();
            }
            strGenreText = new SAFTextLabel();
            SetItemInfor(strGenreText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, genreText, " ", false);
            tempPosY = TitleHeight + GapHeight + ItemHeight * 4;
            strDuration = new SAFTextLabel();
            SetItemInfor(strDuration, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_SID_DURATION, " ", true);
            strDuration.MultiLine = true;
            if (string.IsNullOrEmpty(content["Duration"].ToString()))
            {
                durationText = " - ";
            }
            else
            {
                durationText = content["Duration"].ToString();
            }
            strDurationText = new SAFTextLabel();
            SetItemInfor(strDurationText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, durationText, " ", false);
            tempPosY = TitleHeight + GapHeight + ItemHeight * 5;
            strLastSaved = new SAFTextLabel();
            SetItemInfor(strLastSaved, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.TV_SID_LAST_SAVED_NOT, " ", true);
            strLastSaved.MultiLine = true;
            // The durationText field carries the LastSaved value for this row.
            if (string.IsNullOrEmpty(content["LastSaved"].ToString()))
            {
                durationText = " - ";
            }
            else
            {
                durationText = content["LastSaved"].ToString();
            }
            Logger.E("[MusicPlayerInforView] durationText = " + durationText);
            strLastSavedText = new SAFTextLabel();
            SetItemInfor(strLastSavedText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, durationText, " ", false);
            tempPosY = TitleHeight + GapHeight + ItemHeight * 6;
            strFormat = new SAFTextLabel();
            SetItemInfor(strFormat, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_SID_FORMAT, " ", true);
            strFormat.MultiLine = true;
            // The durationText field carries the Format value for this row.
            if (string.IsNullOrEmpty(content["Format"].ToString()))
            {
                durationText = " - ";
            }
            else
            {
                durationText = content["Format"].ToString();
            }
            strFormatText = new SAFTextLabel();
            SetItemInfor(strFormatText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, durationText, " ", false);
            strFormatText.MultiLine = true;
            tempPosY = TitleHeight + GapHeight + ItemHeight * 7;
            strSize = new SAFTextLabel();
            SetItemInfor(strSize, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, " ", true);
            strSize.MultiLine = true;
            if (string.IsNullOrEmpty(content["Size"].ToString()))
            {
                sizeText = " - ";
            }
            else
            {
                sizeText = content["Size"].ToString();
            }
            strSizeText = new SAFTextLabel();
            SetItemInfor(strSizeText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, sizeText, " ", false);
            strSizeText.MultiLine = true;
            tempPosY = TitleHeight + GapHeight + ItemHeight * 8;
            strLocation = new SAFTextLabel();
            SetItemInfor(strLocation, ItemWidth, ItemHeight, ItemPosX, tempPosY, TextResources.Resources.SID_LOCATION_GUIDE, " ", true);
            strLocation.MultiLine = true;
            // getLocation builds the path from the launch parameters and the folder stack; an
            // empty result is shown as " - " like the other rows.
            string location = getLocation();
            if (string.IsNullOrEmpty(location))
            {
                locationText = " - ";
            }
            else
            {
                locationText = location;
            }
            strLocationText = new SAFTextLabel();
            SetItemInfor(strLocationText, ItemInforWidth, ItemHeight, ItemInforPosX, tempPosY, locationText, " ", false);
            strLocationText.MultiLine = true;
            popupCtr.RaiseToTop();
            // Focus must be on the popup for its KeyEvent and button events to reach this view.
            FocusManager.Instance.SetCurrentFocusView(popupCtr);
            // The spoken text follows the on-screen order: popup title, each label and its value,
            // the button text and the button word, all joined by commas.
            string speakstring = TextResources.Resources.COM_TEXT_INFORMATION_P + ","
                               + strTitle.Text + ","
                               + strTitleText.Text + ","
                               + strArtist.Text + ","
                               + strArtistText.Text + ","
                               + strAlbum.Text + ","
                               + strAlbumText.Text + ","
                               + strGenre.Text + ","
                               + strGenreText.Text + ","
                               + strDuration.Text + ","
                               + strDurationText.Text + ","
                               + strLastSaved.Text + ","
                               + strLastSavedText.Text + ","
                               + strFormat.Text + ","
                               + strFormatText.Text + ","
                               + strSize.Text + ","
                               + strSizeText.Text + ","
                               + strLocation.Text + ","
                               + strLocationText.Text + ","
                               + popupCtr.GetButtonText(0) + ","
                               + TextResources.Resources.TV_SID_BUTTON;
            Tts.Play(speakstring);
        }

        /// <summary>
        /// Only a click on button 0, the single OK button, closes the view; other popup events are
        /// logged and ignored.
        /// </summary>
        private void KeyEventHandler(object sender, Popup.PopupEventArgs e)
        {
            Logger.E("[MusicPlayInfoView] KeyEventHandler e.ButtonIndex[" + e.ButtonIndex + "]");
            if (e.PopupEventType == Popup.EventType.Clicked)
            {
                if (e.ButtonIndex == 0)
                {
                    Logger.E("-----button 1 clicked");
                    Router.GetInstance().Back();
                }
            }
        }

        /// <summary>
        /// Entry point for the view. Without a JsonData parameter it navigates back at once, and
        /// without viewInfo it does nothing at all.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            parentView = null;
            if (viewInfo != null)
            {
                parentView = viewInfo.navigateViewInfo.ParentView;
                Logger.E("[MusicPlayInfoView]  RenderView ");
                var messageParameter = viewInfo.navigateViewInfo.Parameter as JsonData;
                if (messageParameter != null)
                {
                    Logger.E("-----message Param: " + messageParameter.ToString());
                    // Text style has to be set before CreateBG and CreateInfoBox, because
                    // SetItemInfor copies these values into each label as it is created.
                    bodyTextSize = 30;
                    bodyTextFont = "QuavilorOneUI_400 30px";
                    // High-contrast mode uses opaque white text; otherwise the body text is dark
                    // grey with alpha 230 and the title text uses the same grey at alpha 255.
                    if (FunctionUtil.Instance.Gethightcontrast())
                    {
                        bodyTextColor = FunctionUtil.Instance.GetColor("#ffffff", 255);
                        titleTextColor = FunctionUtil.Instance.GetColor("#ffffff", 255);
                    }
                    else
                    {
                        bodyTextColor = FunctionUtil.Instance.GetColor("#262626", 230);
                        titleTextColor = FunctionUtil.Instance.GetColor("#262626", 255);
                    }
                    CreateBG();
                    CreateInfoBox(messageParameter); //JsonData
                    Logger.E("[InfoView]  add timer");
                    // The interval is in milliseconds, so the popup closes by itself after 30
                    // seconds unless it is closed sooner.
                    timer = new Timer(30000);
                    timer.Tick += infoViewTimer_Tick;
                    timer.Start();
                }
                else
                {
                    Logger.E("-----error messageParameter = null");
                    Router.GetInstance().Back();
                }
            } else
            {
                Logger.E("viewInfo is null");
            }
        }

        /// <summary>
        /// Runs once: it tears down the timer, navigates back, and returns false, which stops the
        /// NUI timer from firing again.
        /// </summary>
        private bool infoViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[MusicPlayInfoView] timer Callback InfoViewTimer_Tick");
            timer.Stop();
            timer.Tick -= infoViewTimer_Tick;
            timer.Dispose();
            timer = null;
            Router.GetInstance().Back();
            return false;
        }
        /// <summary>
        /// Safe to call repeatedly; once timer is null it does nothing, so it also covers the case
        /// where the tick has already run.
        /// </summary>
        private void StopTimer()
        {
            Logger.E("[MusicPlayInfoView]StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= infoViewTimer_Tick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// The timer is stopped first so a late tick cannot call Router.Back during or after
        /// teardown. The popup is removed before bgView, its parent, is removed and disposed.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayInfoView]DestroyView");
            StopTimer();
            EventMediator.Remove("HidePopup", HidePopup);

            if (popupCtr != null)
            {

                popupCtr.PopupEvent -= this.KeyEventHandler;
                bgView.Remove(popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
            }

            if (bgView != null)
            {
                // parentView is the container stored by RenderView, which added bgView to it.
                parentView.Remove(bgView);
                bgView.Dispose();
                bgView = null;
            }
        }

        /// <summary>
        /// Hides only the dim layer; the popup, as its child, goes with it and the timer keeps
        /// running.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayInfoView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayInfoView]PauseView");
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayInfoView]ResumeView");
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayInfoView]ShowView");
            if (bgView != null)
            {
                bgView.Show();
            }
        }

        /// <summary>
        /// Acts only on key-down. Back closes the view, Info is consumed so it does nothing here,
        /// and any other key returns false so it passes on.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[MusicPlayInfoView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    Logger.E("OnKeyPressed exit infoview");
                    Router.GetInstance().Back();
                    return true;
                }
                if (e.Key.KeyPressedName == "XF86Info")
                {
                    Logger.E("OnKeyPressed XF86Info not handle");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Builds a display path: the device name followed by each folder from the navigation
        /// stack. The stack is copied into an array in pop order, top entry first, so the loop
        /// walks it from the last element to the first to get root-to-current order. With
        /// DeviceName "USB" and pushes "Music" then "Rock", buf is ["Rock", "Music"], the loop
        /// gives "USB/Music/Rock" and replaceAll turns it into "USB&gt;Music&gt;Rock".
        /// </summary>
        private string getLocation()
        {
            Stack<string> storyStack = new Stack<string>();
            string fullpath = LaunchParamters.GetInstance().DeviceName;
            // The array is sized from GetPathStackDepth; CopyTo throws if the stack holds more
            // entries than this.
            string[] buf = new string[Global.GetInstance().GetPathStackDepth()];
            storyStack = Global.GetInstance().GetPathStack();
            storyStack.CopyTo(buf, 0);
            // When DeviceType is 4 the device name is returned alone, with no folder path.
            if (LaunchParamters.GetInstance().DeviceType != 4)
            {
                // When launched by "dmr_service_app" the location is shown as "-".
                if (LaunchParamters.GetInstance().CalledApp == "dmr_service_app")
                {
                    fullpath = "-";
                }
                else
                {
                    for (int depth = buf.Length - 1; depth >= 0; depth--)
                    {
                        Logger.E("InforWindow : depth[ " + depth + "] " + buf[depth]);
                        fullpath += "/";
                        fullpath += buf[depth];
                    }
                    fullpath = replaceAll(fullpath, "/", ">");
                    int length = fullpath.Length;
                    string[] result = fullpath.Split('>');
                    // A single segment, with no '>' separator, is never shortened.
                    if (result.Length != 1)
                    {
                        int i = 0;
                        // While the path is longer than 789 characters, segments are replaced with
                        // "..." from the front. String.Replace changes every occurrence of the
                        // segment text, not only the first. From the second pass on, a "...>" left
                        // by the earlier pass is first collapsed to a space. The loop stops before
                        // the last segment, so the current folder name always survives, and the
                        // result may still be over the limit.
                        while (length > 789)
                        {
                            if (i > 0)
                            {
                                fullpath = fullpath.Replace("...>", " ");
                            }
                            fullpath = fullpath.Replace(result[i], "...");
                            i++;
                            length = fullpath.Length;
                            if (i == result.Length - 1)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return fullpath;
        }
        /// <summary>
        /// Trims s and collapses each run of one or more slashes into a single s2, so "A//B/C" with
        /// "&gt;" gives "A&gt;B&gt;C". A null string yields " ".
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
        /// Handler for the "HidePopup" event; it navigates back only while the popup exists, so an
        /// event that arrives before CreateInfoBox or after DestroyView has no effect.
        /// </summary>
        private void HidePopup(object o)
        {
            Logger.E("[MusicPlayInfoView]HidePopup");
            if (popupCtr != null)
            {
                Router.GetInstance().Back();
            }
        }
    }
}
