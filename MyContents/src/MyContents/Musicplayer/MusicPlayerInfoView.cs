/*
 * Shows a modal information popup for a music item over a dimmed full-screen layer, filling nine
 * label/value rows from a JSON parameter and from the browsing path. RenderView must run first: it
 * takes the parent view and the JsonData parameter, picks the text colors, then calls CreateBG and
 * CreateInfoBox in that order, because the popup is added to the background layer. CreateInfoBox
 * lays out each row through SetItemInfor, asks getLocation for the path, which also fills
 * strInforTextWdg, and places those segment labels with SetLocationInfor before speaking the whole
 * popup through Tts. The OK button, the Back key, the "HidePopup" event and a 30-second timer each
 * leave the view through Router Back, and DestroyView tears down the timer, the subscription, the
 * popup and the layer.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using MyContents.Common;
using LitJson;

namespace MyContents.Musicplayer
{
    /// <summary>
    /// Widgets are kept in fields so DestroyView, ShowView and HideView can reach them after
    /// RenderView has built them; the constructor only subscribes to the hide event.
    /// </summary>
    internal class MusicPlayerInfoView : IBaseView
    {
        #region Attributes
        /// <summary>
        /// Container supplied by RenderView; bgView is added to it and removed from it again in
        /// DestroyView, so it must still be set whenever bgView exists.
        /// </summary>
        View parentView = null;
        View bgView = null;
        /// <summary>
        /// Created in CreateInfoBox; every row label, colon and location segment is added to it, so
        /// SetItemInfor and SetLocationInfor need it to exist before they are called.
        /// </summary>
        Popup popupCtr = null;
        /// <summary>
        /// Auto-close timer started by RenderView; it is set back to null once stopped, so
        /// StopTimer and the tick handler do not dispose it twice.
        /// </summary>
        Timer timer = null;

        /// <summary>
        /// Refers only to the colon created by the latest SetItemInfor call that asked for one;
        /// earlier colons remain reachable only as children of the popup.
        /// </summary>
        SAFTextLabel Colon = null;
        SAFTextLabel strTitle = null;
        SAFTextLabel strTitleText = null;
        SAFTextLabel strArtist = null;
        SAFTextLabel strArtistText = null;
        SAFTextLabel strAlbum = null;
        SAFTextLabel strAlbumText = null;
        SAFTextLabel strGenre = null;
        SAFTextLabel strGenreText = null;
        SAFTextLabel strDuration = null;
        SAFTextLabel strDurationText = null;
        SAFTextLabel strLastSaved = null;
        SAFTextLabel strLastSavedText = null;
        SAFTextLabel strFormat = null;
        SAFTextLabel strFormatText = null;
        SAFTextLabel strSize = null;
        SAFTextLabel strSizeText = null;
        SAFTextLabel strLocation = null;
        SAFTextLabel strLocationText = null;

        /// <summary>
        /// Filled by getLocation with 2 * depth + 1 labels: index 0 holds the device name, then
        /// each path level adds a separator label followed by a folder-name label.
        /// </summary>
        SAFTextLabel[] strInforTextWdg = null;

        string titleText;
        string artistText;
        string albumText;
        string genreText;
        string durationText;
        string sizeText;
        string locationText;

        /// <summary>
        /// RGBA components used for every row label; RenderView replaces them with values from
        /// MusicPlayerUtility before any label is built.
        /// </summary>
        private float[] bodyTextColor = new float[4];
        private float[] titleTextColor = new float[4];
        private int bodyTextSize = 0;
        private string bodyTextFont = "";

        /// <summary>
        /// Y offset of the row being built, measured from the popup top as TitleHeight + GapHeight
        /// + ItemHeight * rowIndex.
        /// </summary>
        float tempPosY = 0;
        #endregion

        public MusicPlayerInfoView()
        {
            // Subscribed before RenderView runs so a "HidePopup" event can dismiss the popup at
            // any time; DestroyView removes the same handler.
            EventMediator.On("HidePopup", HidePopup);
        }
        private void CreateBG()
        {
            Logger.E($"[MusicPlayInfoView]  CreateBG ");
            // Builds the layer only once; a second call keeps the existing one.
            if (bgView == null)
            {
                // A 1920x1080 view at the origin with 40% alpha dims the whole screen behind the
                // popup.
                bgView = new View()
                {
                    // background color
                    Size2D = new Size2D(1920, 1080),
                    Position = new Position(0, 0, 0),
                    ParentOrigin = ParentOrigin.TopLeft,
                    PivotPoint = PivotPoint.TopLeft,
                    BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.4f),
                };
                parentView.Add(bgView);
                // Raised so the dimming layer draws above the other children of the parent view.
                bgView.RaiseToTop();
            }
        }

        /// <summary>
        /// Styles a label as one row cell, positions it, adds it to popupCtr and, when withColon is
        /// true, adds a centered colon label at the fixed ColonPosX on the same row. popupCtr must
        /// already exist.
        /// </summary>
        public void SetItemInfor(object o, float itemWidth, float itemHeight, float posX, float posY, string itemText, string itemName, bool withColon)
        {
            Logger.E("MusicPlayerInfoView SetItemInfor");

            // Anything that is not a SAFTextLabel is ignored with only a log line.
            SAFTextLabel item = o as SAFTextLabel;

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
            item.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            item.FontFamily = bodyTextFont;
            item.VerticalAlignment = VerticalAlignment.Center;
            // In right-to-left layout the x offset is mirrored across the popup width: with a
            // popup 1000 wide, an item 200 wide at posX 50 starts at 1000 - 200 - 50 = 750, so its
            // right edge sits 50 from the right side.
            if (Global.GetInstance().IsReversed == true)
            {
                item.Position = new Position(OSDDefines.PopupWidth - itemWidth - posX, posY, 0.0f);
            }
            else
            {
                item.Position = new Position(posX, posY, 0.0f);

            }
            Logger.E("MusicPlayInfoView SetItemInfor itemWidth: " + itemWidth);
            Logger.E("MusicPlayInfoView SetItemInfor itemHeight: " + itemHeight);
            Logger.E("MusicPlayInfoView SetItemInfor posX: " + posX);
            Logger.E("MusicPlayInfoView SetItemInfor posY: " + posY);

            item.Text = itemText;
            item.Name = itemName;
            popupCtr.Add(item);

            if (withColon == true)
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
                if (Global.GetInstance().IsReversed == true)
                {
                    // Mirrored the same way as the item; in both layouts the colon sits 2 units
                    // higher than the row it belongs to.
                    Colon.Position = new Position(OSDDefines.PopupWidth - OSDDefines.ColonWidth - OSDDefines.ColonPosX, posY - 2, 0.0f);
                }
                else
                {
                    Colon.Position = new Position(OSDDefines.ColonPosX, posY - 2, 0.0f);
                }
                Logger.E("SetItemInfor colonPosX: " + Colon.PositionX);
                Logger.E("SetItemInfor colonPosY: " + posY);
                Colon.Text = TextResources.TextResources.Resources.COM_SID_COLON;
                Colon.Name = "colon";
                popupCtr.Add(Colon);
            }


        }

        /// <summary>
        /// Same styling and mirroring as SetItemInfor but with no colon and no name; CreateInfoBox
        /// uses it for the location path segments, whose widths and x offsets it computes. Unlike
        /// SetItemInfor it leaves PositionUsesPivotPoint unchanged.
        /// </summary>
        public void SetLocationInfor(object o, float itemWidth, float itemHeight, float posX, float posY, string itemText)
        {
            Logger.E("InforWindow SetLocationInfor");

            SAFTextLabel item = o as SAFTextLabel;

            if (item == null)
            {
                Logger.E("InforWindow SetItemInfor item is null, return");
                return;
            }
            item.ParentOrigin = ParentOrigin.TopLeft;
            item.PivotPoint = PivotPoint.TopLeft;
            item.Size2D = new Size2D((int)itemWidth, (int)itemHeight);
            item.PointSize = bodyTextSize;
            item.TextColor = new Color(bodyTextColor[0], bodyTextColor[1], bodyTextColor[2], bodyTextColor[3]);
            item.FontFamily = bodyTextFont;
            item.VerticalAlignment = VerticalAlignment.Center;

            if (Global.GetInstance().IsReversed == true)
            {
                item.Position = new Position(OSDDefines.PopupWidth - itemWidth - posX, posY, 0.0f);
            }
            else
            {
                item.Position = new Position(posX, posY, 0.0f);
            }
            Logger.E("InforWindow SetItemInfor itemWidth: " + itemWidth);
            Logger.E("InforWindow SetItemInfor itemHeight: " + itemHeight);
            Logger.E("InforWindow SetItemInfor posX: " + posX);
            Logger.E("InforWindow SetItemInfor posY: " + posY);

            item.Text = itemText;

            popupCtr.Add(item);
        }

        /// <summary>
        /// Builds the popup and all rows; it needs bgView from CreateBG and the text style fields
        /// set by RenderView. The values are read from content by the keys Title, Artist, Album,
        /// Genre, Duration, LastSaved, Format and Size.
        /// </summary>
        private void CreateInfoBox(JsonData content)
        {
            Logger.E($"[MusicPlayerInfoView]  CreateInfoBox ");

            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.PositionUsesPivotPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.TopLeft;
            popupCtr.Size2D = new Size2D((int)OSDDefines.PopupWidth, (int)OSDDefines.PopupHeight);
            popupCtr.Position = new Position(OSDDefines.PopupPosX, OSDDefines.PopupPosY, 0);

            //Popup Title
            popupCtr.TitleText = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;

            // A single OK button at index 0, the index KeyEventHandler reacts to.
            popupCtr.ButtonCount = 1;
            popupCtr.FocusedButtonIndex = 0;

            popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_OK);

            // PopupEvent reports button clicks, while KeyEvent sees remote keys directly.
            popupCtr.PopupEvent += KeyEventHandler;
            popupCtr.KeyEvent += onKeyPressedEvent;
            popupCtr.EnlargeType = EnlargeType.All;
            bgView.Add(popupCtr);


            // Row 0 starts below the title and a gap; each later row adds one ItemHeight, so row k
            // sits at TitleHeight + GapHeight + ItemHeight * k and the location row (k = 8) lies
            // eight item heights below the title row.
            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight;
            strTitle = new SAFTextLabel();
            // Header labels sit at ItemPosX and get a colon; value labels sit at ItemInforPosX
            // without one.
            SetItemInfor(strTitle, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_TITLE, " ", true);

            // An empty value is shown as " - " so the row never looks blank.
            if (string.IsNullOrEmpty(content["Title"].ToString()))
            {
                titleText = " - ";
            }
            else
            {
                titleText = content["Title"].ToString();
            }
            strTitleText = new SAFTextLabel();
            SetItemInfor(strTitleText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, titleText, " ", false);
            strTitleText.MultiLine = true;

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight;
            strArtist = new SAFTextLabel();
            SetItemInfor(strArtist, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_ARTIST, " ", true);
            if (string.IsNullOrEmpty(content["Artist"].ToString()))
            {
                artistText = " - ";
            }
            else
            {
                artistText = content["Artist"].ToString();
            }
            strArtistText = new SAFTextLabel();
            SetItemInfor(strArtistText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, artistText, " ", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 2;
            strAlbum = new SAFTextLabel();
            SetItemInfor(strAlbum, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_ALBUM, " ", true);
            if (string.IsNullOrEmpty(content["Album"].ToString()))
            {
                albumText = " - ";
            }
            else
            {
                albumText = content["Album"].ToString();
            }
            strAlbumText = new SAFTextLabel();
            SetItemInfor(strAlbumText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, albumText, " ", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 3;
            strGenre = new SAFTextLabel();
            SetItemInfor(strGenre, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_GENRE, " ", true);

            if (string.IsNullOrEmpty(content["Genre"].ToString()))
            {
                genreText = " - ";
            }
            else
            {
                genreText = content["Genre"].ToString();
            }

            strGenreText = new SAFTextLabel();
            SetItemInfor(strGenreText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, genreText, " ", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 4;
            strDuration = new SAFTextLabel();
            SetItemInfor(strDuration, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_DURATION, " ", true);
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
            SetItemInfor(strDurationText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, durationText, " ", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 5;
            strLastSaved = new SAFTextLabel();
            SetItemInfor(strLastSaved, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.TV_SID_LAST_SAVED_NOT, " ", true);
            strLastSaved.MultiLine = true;

            // The last-saved and format values pass through durationText, which is overwritten
            // each time; each label already holds its own text, so earlier rows keep their values.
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
            SetItemInfor(strLastSavedText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, durationText, " ", false);

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 6;
            strFormat = new SAFTextLabel();
            SetItemInfor(strFormat, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_SID_FORMAT, " ", true);
            strFormat.MultiLine = true;

            if (string.IsNullOrEmpty(content["Format"].ToString()))
            {
                durationText = " - ";
            }
            else
            {
                durationText = content["Format"].ToString();
            }
            strFormatText = new SAFTextLabel();
            SetItemInfor(strFormatText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, durationText, " ", false);
            strFormatText.MultiLine = true;

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 7;
            strSize = new SAFTextLabel();
            SetItemInfor(strSize, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.COM_BDP_SID_HTS_SPKR_SIZE_TEXT, " ", true);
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
            SetItemInfor(strSizeText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, sizeText, " ", false);
            strSizeText.MultiLine = true;

            tempPosY = OSDDefines.TitleHeight + OSDDefines.GapHeight + OSDDefines.ItemHeight * 8;
            strLocation = new SAFTextLabel();
            SetItemInfor(strLocation, OSDDefines.ItemWidth, OSDDefines.ItemHeight, OSDDefines.ItemPosX, tempPosY, TextResources.TextResources.Resources.SID_LOCATION_GUIDE, " ", true);
            strLocation.MultiLine = true;

            // getLocation must run before the location branch below, because it allocates and
            // fills strInforTextWdg, which the last branch iterates.
            string location = getLocation();

            if (string.IsNullOrEmpty(location))
            {
                locationText = " - ";
            }
            else
            {
                locationText = location;
            }
            // Three cases: when called by dmr_service_app the value is "-", for DLNA devices it is
            // only the device name, and for other sources it is the device name followed by path
            // segments.
            if ((LaunchParamters.GetInstance().CalledApp == "dmr_service_app"))
            {
                strLocationText = new SAFTextLabel();
                SetItemInfor(strLocationText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, "-", " ", false);
                strLocationText.MultiLine = true;
            }
            else if ((LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA))
            {
                strLocationText = new SAFTextLabel();
                SetItemInfor(strLocationText, OSDDefines.ItemInforWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, LaunchParamters.GetInstance().DeviceName, " ", false);
                strLocationText.MultiLine = true;
            }
            else
            {
                // Lays the segments out left to right in a strip that starts at ItemInforPosX and
                // is about 650 wide; tempPos is the next x and finalWidth the width used so far.
                // In this branch getLocation has created every entry of strInforTextWdg.
                int tempWidth = 0;
                int tempPos = 0;
                int finalWidth = 0;
                for (int i = 0; i < strInforTextWdg.Length; i++)
                {
                    Logger.E("InforWindow CreatInfoLocation i " + i);
                    Logger.E("InforWindow CreatInfoLocation text " + strInforTextWdg[i].Text);
                    Logger.E("InforWindow CreatInfoLocation finalWidth " + finalWidth);

                    if (i == 0)
                    {
                        // The device name is measured at size 30, the same size RenderView gives
                        // the body text, and capped at 350.
                        tempWidth = MyContentsUtility.GetInstance().GetTextWidth(strInforTextWdg[i].Text, 30);

                        if (tempWidth >= 350)
                        {
                            tempWidth = 350;
                        }
                        SetLocationInfor(strInforTextWdg[i], tempWidth, OSDDefines.ItemHeight, OSDDefines.ItemInforPosX, tempPosY, strInforTextWdg[i].Text);

                        if (Global.GetInstance().IsReversed == true)
                        {
                            tempPos = (int)OSDDefines.ItemInforPosX + tempWidth;
                        }
                        else
                        {
                            tempPos = (int)OSDDefines.ItemInforPosX + tempWidth;
                        }
                        finalWidth = tempWidth;
                    }
                    else
                    {
                        // Later segments are measured the same way; one 350 or wider is cut to
                        // 345.
                        tempWidth = MyContentsUtility.GetInstance().GetTextWidth(strInforTextWdg[i].Text, 30);
                        if (tempWidth >= 350)
                        {
                            tempWidth = 345;
                        }
                        // Example: after a 200-wide device name and a 20-wide separator finalWidth
                        // is 220; a 345 folder fits (565), another separator makes 585, and a 100
                        // folder would reach 685, so it gets the remaining 65 and the loop stops,
                        // leaving later segments unplaced.
                        if ((finalWidth + tempWidth) >= 650)
                        {
                            // When less than 35 remains, for example with finalWidth 630, the last
                            // segment still gets a width of 35, which runs past 650.
                            if ((650 - finalWidth) < 35)
                            {
                                SetLocationInfor(strInforTextWdg[i], 35, OSDDefines.ItemHeight, tempPos, tempPosY, strInforTextWdg[i].Text);
                            }
                            else
                            {
                                SetLocationInfor(strInforTextWdg[i], 650 - finalWidth, OSDDefines.ItemHeight, tempPos, tempPosY, strInforTextWdg[i].Text);
                            }
                            break;
                        }
                        else
                        {
                            if (Global.GetInstance().IsReversed == true)
                            {
                                SetLocationInfor(strInforTextWdg[i], tempWidth, OSDDefines.ItemHeight, tempPos, tempPosY, strInforTextWdg[i].Text);
                            }
                            else
                            {
                                SetLocationInfor(strInforTextWdg[i], tempWidth, OSDDefines.ItemHeight, tempPos, tempPosY, strInforTextWdg[i].Text);
                            }
                            // Advances the next x and the used width by the segment just placed.
                            tempPos += tempWidth;

                            finalWidth += tempWidth;
                        }
                    }
                }
            }

            // Raised and focused so remote keys reach onKeyPressedEvent and the popup buttons.
            popupCtr.RaiseToTop();
            FocusManager.Instance.SetCurrentFocusView(popupCtr);

            //The text will be played when display the panel
            string pin_ok = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P + "," + strTitle.Text + "," + strTitleText.Text + "," + strArtist.Text + "," + strArtistText.Text + "," + strAlbum.Text + "," + strAlbumText.Text +
         "," + strGenre.Text + "," + strGenreText.Text + "," + strDuration.Text + "," + strDurationText.Text + "," + strLastSaved.Text + "," + strLastSavedText.Text + "," + strFormat.Text + "," + strFormatText.Text +
         "," + strSize.Text + "," + strSizeText.Text + "," + strLocation.Text + "," + location + "," + popupCtr.GetButtonText(0) + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;

            // The spoken string joins the popup title, each label and value, the full location
            // string from getLocation rather than the width-limited segments, the button text and
            // a button word, separated by commas.
            Tts.Play(pin_ok);
        }
        /// <summary>
        /// Only a click on button 0, the OK button, acts, leaving through Router Back; other popup
        /// events are logged and ignored.
        /// </summary>
        private void KeyEventHandler(object sender, Popup.PopupEventArgs e)
        {
            Logger.E("[MusicPlayInfoView] KeyEventHandler e.ButtonIndex[" + e.ButtonIndex + "]");

            if (e.PopupEventType == Popup.EventType.ButtonClicked)
            {
                if (e.ButtonIndex == 0)
                {
                    Logger.E("-----button 1 clicked");
                    Router.GetInstance().Back();
                }
            }
        }
        /// <summary>
        /// parentView is cleared first, so with a null viewInfo nothing is attached and ShowView,
        /// HideView and DestroyView find bgView null. A Parameter that is not JsonData navigates
        /// back without building anything.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            parentView = null;
            if (viewInfo != null)
            {
                parentView = viewInfo.navigateViewInfo.ParentView;
                Logger.E($"[MusicPlayInfoView]  RenderView ");
                LitJson.JsonData messageParamData = viewInfo.navigateViewInfo.Parameter as LitJson.JsonData;

                if (messageParamData != null)
                {
                    Logger.E("-----message Param: " + messageParamData.ToString());
                    bodyTextSize = 30;
                    bodyTextFont = "QuavilorOneUI_400 30px";

                    // High contrast uses white text; otherwise dark grey text, with body text at
                    // alpha 230 and the title at 255.
                    if (MusicPlayerUtility.Instance.Gethightcontrast())
                    {
                        bodyTextColor = MusicPlayerUtility.Instance.GetColor("#ffffff", 255);
                        titleTextColor = MusicPlayerUtility.Instance.GetColor("#ffffff", 255);
                    }
                    else
                    {
                        bodyTextColor = MusicPlayerUtility.Instance.GetColor("#262626", 230);
                        titleTextColor = MusicPlayerUtility.Instance.GetColor("#262626", 255);
                    }

                    // Order matters: CreateBG needs parentView, and CreateInfoBox adds the popup
                    // to bgView.
                    CreateBG();
                    CreateInfoBox(messageParamData);
                    Logger.E($"[InfoView]  add timer");
                    // 30000 ms, so the view closes itself after 30 seconds unless it is left
                    // earlier.
                    timer = new Timer(30000);
                    timer.Tick += infoViewTimer_Tick;
                    timer.Start();
                }
                else
                {
                    Logger.E("-----error messageParameter = null");
                    Router.GetInstance().Back();
                }
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }
        /// <summary>
        /// One-shot: the timer is unsubscribed, disposed and cleared before Router Back, so if
        /// leaving runs DestroyView, StopTimer finds it null. Returning false tells NUI not to fire
        /// the tick again.
        /// </summary>
        private bool infoViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E($"[MusicPlayInfoView] timer Callback InfoViewTimer_Tick");
            timer.Stop();
            timer.Tick -= infoViewTimer_Tick;
            timer.Dispose();
            timer = null;
            Router.GetInstance().Back();
            return false;
        }
        /// <summary>
        /// Does nothing when the timer is already null, so it may be called more than once.
        /// </summary>
        private void StopTimer()
        {
            Logger.E($"[MusicPlayInfoView]StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= infoViewTimer_Tick;
                timer.Dispose();
                timer = null;
            }
        }
        /// <summary>
        /// Undoes RenderView: stops the timer, drops the event subscription, then removes and
        /// disposes the popup before removing the background from parentView and disposing it.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E($"[MusicPlayInfoView]DestroyView");
            StopTimer();
            EventMediator.Remove("HidePopup", HidePopup);

            if (popupCtr != null)
            {
                popupCtr.PopupEvent -= KeyEventHandler;
                bgView.Remove(popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
            }
            if (bgView != null)
            {
                parentView.Remove(bgView);
                bgView.Dispose();
                bgView = null;
            }
        }
        /// <summary>
        /// Hiding the background also hides the popup it carries; before RenderView has built it
        /// this does nothing.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E($"[MusicPlayInfoView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }
        /// <summary>
        /// Pause and resume only log; the auto-close timer keeps running.
        /// </summary>
        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E($"[MusicPlayInfoView]PauseView");
        }
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E($"[MusicPlayInfoView]ResumeView");
        }
        /// <summary>
        /// Shows the background and its popup again; does nothing if RenderView never built them.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E($"[MusicPlayInfoView]ShowView");
            if (bgView != null)
            {
                bgView.Show();
            }
        }
        /// <summary>
        /// Only key-down events are handled. Back leaves the view, Info is consumed with no action
        /// so it goes no further, and every other key returns false so the popup's own focus and
        /// button handling still runs.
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
                else if (e.Key.KeyPressedName == "XF86Info")
                {
                    Logger.E("OnKeyPressed XF86Info not handle");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the location string and fills strInforTextWdg. For DLNA sources it returns
        /// DeviceName and creates no labels, for dmr_service_app it returns "-", and otherwise it
        /// creates labels and returns a '&gt;'-joined path, shortened while longer than 789
        /// characters.
        /// </summary>
        private string getLocation()
        {
            Stack<string> m_strLocation = new Stack<string>();

            int j = 1;

            // Sized for the device name plus a separator and a name for each path level: a depth
            // of 3 gives 7 labels.
            strInforTextWdg = new SAFTextLabel[2 * Global.GetInstance().GetPathStackDepth() + 1];

            string strMediaLocationlabel = LaunchParamters.GetInstance().DeviceName;
            string[] LocationArray = new string[Global.GetInstance().GetPathStackDepth()];

            m_strLocation = Global.GetInstance().GetPathStack();

            // Stack CopyTo writes in pop order, so index 0 holds the top of the stack; the loop
            // below walks from the last index down, visiting entries from the bottom of the stack
            // to the top.
            m_strLocation.CopyTo(LocationArray, 0);

            if (LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_DLNA)
            {
                if (LaunchParamters.GetInstance().CalledApp == "dmr_service_app")
                {
                    strMediaLocationlabel = "-";
                }
                else
                {
                    strInforTextWdg[0] = new SAFTextLabel();
                    if (string.IsNullOrEmpty(LaunchParamters.GetInstance().DeviceName))
                    {
                        strInforTextWdg[0].Text = " - ";
                        strMediaLocationlabel = " - ";
                    }
                    else
                    {
                        strInforTextWdg[0].Text = LaunchParamters.GetInstance().DeviceName;
                        strMediaLocationlabel = LaunchParamters.GetInstance().DeviceName;
                    }
                    // If A was pushed before B, the array is [B, A] and the loop visits A then B,
                    // producing the labels Device, " > ", A, " > ", B and the string "Device / A /
                    // B".
                    for (int i = LocationArray.Length - 1; i >= 0; i--)
                    {
                        Logger.E("InforWindow : depth[ " + i + "] " + LocationArray[i]);
                        strInforTextWdg[j] = new SAFTextLabel();
                        if (Global.GetInstance().IsReversed == true)
                        {
                            // The right-to-left layout uses " < " as the separator instead of " >
                            // ".
                            strInforTextWdg[j].Text = " < ";
                        }
                        else
                        {
                            strInforTextWdg[j].Text = " > ";
                        }
                        j++;
                        strInforTextWdg[j] = new SAFTextLabel();
                        strInforTextWdg[j].Text = LocationArray[i];
                        j++;

                        strMediaLocationlabel += " / ";
                        strMediaLocationlabel += LocationArray[i];
                    }

                    // Turns each run of slashes into '>' after trimming, so "Device / A / B"
                    // becomes "Device > A > B"; a slash inside a folder name also becomes '>'.
                    strMediaLocationlabel = replaceAll(strMediaLocationlabel, "/", ">");
                    int length = strMediaLocationlabel.Length;
                    // Splitting "Device > A > B" gives ["Device ", " A ", " B"]; a single part
                    // means there is no path to shorten.
                    string[] strArr = strMediaLocationlabel.Split('>');

                    if (strArr.Length != 1)
                    {
                        int n = 0;
                        // While longer than 789 characters, every occurrence of the n-th part is
                        // replaced by "..." and, from the second pass on, an earlier "...>"
                        // collapses to a space; the loop ends when n reaches strArr.Length - 1, so
                        // the last part is never replaced. The first pass turns "Device > A > B"
                        // into "...> A > B".
                        while (length > 789)
                        {
                            if (n > 0)
                            {
                                strMediaLocationlabel = strMediaLocationlabel.Replace("...>", " ");
                            }
                            strMediaLocationlabel = strMediaLocationlabel.Replace(strArr[n], "...");
                            n++;

                            length = strMediaLocationlabel.Length;
                            if (n == strArr.Length - 1)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return strMediaLocationlabel;
        }

        /// <summary>
        /// Returns " " for null; otherwise trims the string and, through a regex, replaces each run
        /// of one or more '/' with s2.
        /// </summary>
        private string replaceAll(string s, string s1, string s2)
        {
            if (s == null)
            {
                return " ";
            }
            else
                return Regex.Replace(s.Trim(), @"\/+", s2);
        }
        /// <summary>
        /// Acts only once CreateInfoBox has built the popup; an earlier "HidePopup" event is logged
        /// and ignored.
        /// </summary>
        private void HidePopup(object o)
        {
            Logger.E("[MusicPlayInfoView]HidePopup");
            if ( popupCtr != null)
            {
                Router.GetInstance().Back();
            }
        }
    }
}
