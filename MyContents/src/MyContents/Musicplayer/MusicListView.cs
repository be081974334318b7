/*
 * Shows the music player's playlist as a scrollable list of rows, each built from a
 * ContentBaseModel entry. MusicListView builds a container holding a background image and a
 * ListView, and hands the same data list to a MusicListBridge that builds, refreshes and unloads
 * the TextItem rows. Both classes share the playing-row state through each item's ItemData flags:
 * the view writes Available and Isplaying, and the bridge reads them to grey out rows and to
 * attach its single shared equalizer animation. Other screens talk to both classes only through
 * named EventMediator events. The constructor registers the handlers, createList must run before
 * those events or keys arrive, and DestroyView unregisters them and disposes the views.
 */
using MyContents.Browser;
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.NUI.Binding;
using TextResources;
using Tizen.TV.System;
using MyContents.Common;
using Tizen.TV.Service.SAF;
using LitJson;
using Tizen.TV.Service.Settings;

namespace MyContents.Musicplayer
{
    /// <summary>
    /// The list is not added to this View itself: createList mounts its container on the parent
    /// passed to the constructor, and DestroyView takes it off again.
    /// </summary>
    public class MusicListView : View
    {
        /// <summary>
        /// The host view that receives musiclistView in createList and gives it up in DestroyView.
        /// </summary>
        private View parent;
        private View musiclistView;
        /// <summary>
        /// Created by createList and set to null by DestroyView; SetFocus and onProcessVoiceNavCmd
        /// check for null so they do nothing before creation or after destruction.
        /// </summary>
        public ListView listView;
        private ScrollBar scrollVS;
        /// <summary>
        /// The same list object the adapter is built from, so an index here is a row index in the
        /// ListView; every entry is cast to ContentBaseModel when read.
        /// </summary>
        private List<object> Collection;
        private ListBridge adapter;

        /// <summary>
        /// Row whose item is treated as playing; it is changed by createList, the Return key,
        /// UpdatePlayingItem and SetPlayingIndex.
        /// </summary>
        private int playingIndex = 0;
        private ImageView bgImage;
        /// <summary>
        /// While true, the next focus gain speaks the playlist summary and ItemFocused events are
        /// not spoken; it turns false after that announcement and becomes true again when Left
        /// leaves the list.
        /// </summary>
        private bool firstEnter = true;

        /// <summary>
        /// The five handlers registered here are the ones DestroyView removes. Those that use
        /// listView or bgImage without a null check expect createList to have run already.
        /// </summary>
        public MusicListView(View parent)
        {
            this.parent = parent;
            EventMediator.On("UpdatePlayingItem", UpdatePlayingItem);
            EventMediator.On("SetGridListViewIndex", SetFocus);
            EventMediator.On("EventTypeHighcontrastChange", new _EventHandler(onHighContrast));
            EventMediator.On("UpdateListIcon", UpdateListIcon);
            EventMediator.On("MusicListVoiceNaviCmd", onProcessVoiceNavCmd);
        }

        /// <summary>
        /// Event adapter: the payload is ignored and the current setting is read again from vconf.
        /// </summary>
        public void onHighContrast(object o)
        {
            HighContrast();
        }

        /// <summary>
        /// Reads the accessibility high-contrast setting. Any nonzero value hides the background
        /// image and gives the list an opaque dark background (alpha argument 0xff). Zero shows the
        /// image again and passes alpha 0x00. GetHighContrast's four floats are used as the R, G, B
        /// and A components, in that order.
        /// </summary>
        public void HighContrast()
        {
            float[] highCon = new float[4];
            int highConValueSet;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highConValueSet);

            Logger.E("MusicList View AppFrameWork highContrast = " + highConValueSet);

            if (highConValueSet != 0)
            {
                bgImage.Opacity = 0.0f;
                highCon = MusicPlayerUtility.Instance.GetHighContrast("#161616", 0xff);
                listView.BackgroundColor = new Color(highCon[0], highCon[1], highCon[2], highCon[3]);
            }
            else
            {
                highCon = MusicPlayerUtility.Instance.GetHighContrast("#000000", 0x00);
                bgImage.Opacity = 1.0f;
                listView.BackgroundColor = new Color(highCon[0], highCon[1], highCon[2], highCon[3]);
            }
        }
        /// <summary>
        /// Builds the view tree: an 820x1080 container holding bgImage first and listView second,
        /// so the list draws over the image. index is both the first playing row and the first
        /// focused row. createList must run once before the key, focus and mediator handlers can
        /// touch listView or bgImage.
        /// </summary>
        public void createList(List<object> dataList, int index)
        {
            Logger.E("[MusicListView]RenderView!");
            Collection = dataList;
            playingIndex = index;

            // create background
            musiclistView = new View();
            musiclistView.Name = "MusicGridList";
            musiclistView.Size2D = new Size2D(820, 1080);
            musiclistView.Position = new Position(0, 0, 0);
            musiclistView.PivotPoint = PivotPoint.TopLeft;
            // The mirrored background is chosen for a reversed layout. The lite check below runs
            // afterwards and replaces either choice, so a lite device that is also reversed gets
            // the lite image.
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "player_music_list_bg_Reversed.png");
            }
            else
            {
                bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "player_music_list_bg.png");
            }

            if (MyContents.Common.MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "lite/player_music_list_bg.png");
            }
            // The image is 1100 tall inside a 1080-tall container, so it reaches 20 pixels past
            // the container's bottom edge.
            bgImage.Size2D = new Size2D(820, 1100);
            bgImage.Position = new Position(0, 0, 0);
            bgImage.PivotPoint = PivotPoint.TopLeft;

            musiclistView.Add(bgImage);
            parent.Add(musiclistView);

            Logger.E("[MusicListView]ListView start!!!!!!!!!!!!!");
            listView = new ListView("C_ListBasic_White");
            listView.Name = "ListView";
            // With clipping disabled, row content is not cut off at the list's bounds.
            listView.ClippingMode = ClippingModeType.Disabled;
            listView.Size2D = new Size2D(820, 1080);
            listView.Margin = new Vector4(40, 48, 40, 16);
            listView.PivotPoint = PivotPoint.TopLeft;
            listView.ParentOrigin = ParentOrigin.TopLeft;
            listView.Position = new Position(0, 0, 0);
            musiclistView.Add(listView);
            Logger.E("[MusicListView]ListView end!!!!!!!!!!!!!");

            // The handlers are attached before FocusItemIndex is set below, so the first focus
            // change already reaches OnListEvent.
            listView.ListEvent += OnListEvent;
            // The bridge gets the same list and playing index, so data flags changed through
            // adapter.GetData are also seen through Collection.
            adapter = new MusicListBridge(dataList, index);

            listView.SetBridge(adapter);
            listView.KeyEvent += OnKeyPressed;
            listView.FocusGained += ListView_FocusGained;
            listView.Focusable = true;
            listView.FakeFocusEnable = false;

            scrollVS = new ScrollBar("C_ScrollBar_BlackV");
            scrollVS.Size2D = new Size2D(4, 1080);
            // The 4-pixel bar sits at x 1 in a reversed layout and at x 815 otherwise, which puts
            // its right edge at 819, inside the 820-wide list.
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                scrollVS.Position = new Position(1,0,0);
            }
            else
            {
                scrollVS.Position = new Position(815,0,0);
            }
            scrollVS.ThumbSize = new Size(4, 100, 0);
            scrollVS.PivotPoint = PivotPoint.TopLeft;
            scrollVS.PositionUsesPivotPoint = true;

            listView.AttachScrollBar(scrollVS);

            Logger.E("[MusicListView]test FocusItemIndex!");
            // Focus starts on the playing row, so the list opens scrolled to it rather than to row
            // 0.
            listView.FocusItemIndex = playingIndex;

            Loading.Attributes attrs = new Loading.Attributes();
            attrs.FPS = 60;
            string[] images = new string[15];
            for (int i = 0; i < 15; i++)
            {
                images[i] = ResourceController.GetMusicPlayerImagePath() + "equalizer/p_music_playnow_" + string.Format("{0:00}", i + 1) + ".png";
            }

            // Applies the current high-contrast setting once, now that bgImage and listView exist;
            // later changes arrive through onHighContrast.
            HighContrast();
        }

        /// <summary>
        /// Speaks the focused row's title. On the first entry it prefixes the playlist label and
        /// the item count. Example: with 12 items the spoken text is SID_PLAYLIST, then "12," plus
        /// the plural items resource, then the title, joined by commas. A count of 1 uses the
        /// singular resource instead.
        /// </summary>
        private void ListView_FocusGained(object sender, EventArgs e)
        {
            Logger.E("[MusicListView]focus gain " + listView.FocusItemIndex);
            ContentBaseModel itemBase = (ContentBaseModel)Collection[listView.FocusItemIndex];
            ContentModel item = itemBase.ItemData;
            string ttsString = item.ContentTitle;
            string itemCountMsg = "";

            if (firstEnter)
            {
                if (Collection.Count > 1)
                {
                    itemCountMsg = Collection.Count.ToString() + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS;
                }
                else
                {
                    itemCountMsg = Collection.Count.ToString() + "," + TextResources.TextResources.Resources.COM_ITEM;
                }

                ttsString = TextResources.TextResources.Resources.SID_PLAYLIST + "," + itemCountMsg + "," + ttsString;
                firstEnter = false;
            }
            Tts.Play(ttsString);
        }

        /// <summary>
        /// param[0] is the old focused row and param[1] the new one. Loaded and unloaded events are
        /// only logged.
        /// </summary>
        private void OnListEvent(object o, ListView.ListEventArgs e)
        {
            switch (e.EventType)
            {
                case ListView.ListEventType.ItemFocused:
                    {
                        Logger.E("[MusicListView]focus changed from item " + e.param[0] + " to item " + e.param[1]);
                        // While firstEnter is set, ListView_FocusGained does the speaking, so
                        // returning here keeps the title from being read twice.
                        if (firstEnter) return;
                        // A focus event that stays on the same row is not spoken again.
                        if (e.param[0] == e.param[1]) return;
                        ContentBaseModel itemBase = (ContentBaseModel)Collection[e.param[1]];
                        ContentModel item = itemBase.ItemData;
                        string ttsString = item.ContentTitle;
                        Tts.Play(ttsString);
                        break;
                    }
                case ListView.ListEventType.ItemLoaded:
                    {
                        Logger.E("[MusicListView]+++++++++item " + e.param[0] + " is loaded+++++++++");
                        break;
                    }
                case ListView.ListEventType.ItemUnloaded:
                    {
                        Logger.E("[MusicListView]---------item " + e.param[0] + " is unloaded----------");
                        break;
                    }
            }
        }

        /// <summary>
        /// Only key-down events are handled; key-up events reach the final return true and are
        /// consumed. Returning false lets the key go on to other handlers, and this happens only
        /// for Left and for keys not listed here.
        /// </summary>
        private bool OnKeyPressed(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[MusicListView]@@@@@@@@@@@@!!!!!!!!!!!!!");
                Logger.E("[MusicListView] OnKeyPressed keyEventHandler:" + e.Key.KeyPressedName + "OnKeyPressed KeyCode:" + e.Key.KeyCode);

                // Return plays the focused row. If focus has moved off the playing row, the old
                // row is marked available and not playing and redrawn, then playingIndex takes the
                // focused index. The new index is announced through UpdateThumbnail. If the item's
                // data is not loaded yet, it is requested by its IndexInList, and the item is
                // marked Played.
                if (e.Key.KeyPressedName == "Return")
                {
                    string evtScreen = "MP_SELECT_MUSIC";
                    string evtId = "EV307";
                    string extra = "";
                    KpiLogger.Instance.Send(evtScreen, evtId, extra);

                    if(playingIndex != listView.FocusItemIndex)
                    {
                        // Available is set to true here whatever it was before, because ItemUpdate
                        // writes both flags.
                        ItemUpdate(playingIndex, true, false);
                        playingIndex = listView.FocusItemIndex;
                    }

                    Logger.E("[MusicListView] OnKeyPressed focused item index:" + playingIndex);
                    EventMediator.Trigger("UpdateThumbnail", playingIndex);

                    // The bounds check guards the Collection lookup; UpdateThumbnail has already
                    // been triggered above even when it fails.
                    if (Collection.Count > playingIndex)
                    {
                        ContentBaseModel itemBase = (ContentBaseModel)Collection[playingIndex];

                        if (itemBase.DataFlag == false)
                        {
                            Logger.E("[MusicListView] OnKeyPressed item.DataFlag == false");
                            EventMediator.Trigger("MusicPlayerGetItem", itemBase.IndexInList);
                        }

                        ContentModel item = itemBase.ItemData;
                        itemBase.Played = true;
                    }

                    return true;
                }
                else if (e.Key.KeyPressedName == "Up")
                {
                    // Up and Down move the list explicitly and consume the key.
                    listView.Move("Up");
                    return true;
                }
                else if (e.Key.KeyPressedName == "Down")
                {
                    listView.Move("Down");
                    return true;
                }
                else if (e.Key.KeyPressedName == "Left")
                {
                    Logger.E("[MusicListView]left key pressed");
                    // Left leaves the list without consuming the key, and the summary is armed
                    // again for the next time focus returns.
                    firstEnter = true;
                    return false;
                }
                else if (e.Key.KeyPressedName == "XF86Info")
                {
                    int itemId = listView.FocusItemIndex;
                    ContentBaseModel itemBase = (ContentBaseModel)Collection[itemId];
                    ContentModel model = itemBase.ItemData;
                    if (model != null)
                    {
                        JsonData infoData = new JsonData();
                        infoData["Title"] = model.ContentTitle;
                        infoData["Artist"] = model.Artist;
                        infoData["Album"] = model.Album;
                        infoData["Genre"] = model.Genre;
                        infoData["Duration"] = MusicPlayerUtility.Instance.GetTimeString(model.Duration);
                        infoData["LastSaved"] = MusicPlayerUtility.Instance.GetDateString(model.Lastsaved);
                        infoData["Format"] = model.Format;
                        infoData["Size"] = MusicPlayerUtility.Instance.convertSizeToText(model.Size);

                        MusicPlayerUtility.Instance.ShowInfoPopup(MusicPlayerUtility.Instance.BgViewInstance, "MusicGridList", infoData);
                    }
                    else
                    {
                        Logger.E("[MusicListView]OnKeyPressed itemView is null!");
                    }
                }
                else
                {
                    Logger.E("[MusicListView]OnKeyPressed not handle key!");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The payload is the new playing row as an int. The old row's data loses Isplaying and
        /// that row is redrawn; then playingIndex and focus move to the new row. This handler does
        /// not set Isplaying on the new row.
        /// </summary>
        private void UpdatePlayingItem(object o)
        {
            int index = (int)o;
            // The view is looked up before playingIndex changes, so it belongs to the old row. It
            // can be null when that row is unloaded, and the bridge's UpdateItem then skips the
            // view changes.
            TextItem item = listView.GetLoadedItemView(playingIndex) as TextItem;

            Logger.E("[MusicListView] UpdatePlayingItem playingIndex: " + playingIndex);

            object dataObject = adapter.GetData(playingIndex);
            ContentBaseModel itemBase = dataObject as ContentBaseModel;

            if (itemBase == null)
            {
                Logger.E("[MusicListView]UpdatePlayingItem itemBase is null, return");
                return;
            }

            ContentModel itemData = itemBase.ItemData;
            itemData.Isplaying = false;

            //refreah listview item
            adapter.UpdateItem(playingIndex, item);

            //update playing index
            Logger.E("[MusicListView] UpdatePlayingItem index:" + index);
            playingIndex = index;
            listView.FocusItemIndex = playingIndex; //start not from item 0
        }

        /// <summary>
        /// Moves focus to a row near the bottom of the visible page. It starts from the top row and
        /// probes rows top+12 and top+13; each probe first sets focus to the row just before it,
        /// and the loop stops once the probed row's Y is past 971. Example: top 0 with row 12 at Y
        /// 980 gives focus 11. If row 12 is at Y 900, the loop goes on and gives 12. When 12 rows
        /// or fewer follow the top row, focus goes to the last row; for example 10 rows gives 9.
        /// </summary>
        private void SetFocus(object o)
        {
            Logger.E("[MusicListView] SetFocus");
            if (listView == null)
            {
                Logger.E("[MusicListView] listView == null");
                return;
            }

            int renderIndex = listView.TopItemIndex;
            int focusIndex = 0;
            int startIndex = 12;
            int endIndex = 14;

            if (renderIndex + 12 < listView.NumOfItem)
            {
                for (int itemInd = startIndex; itemInd < endIndex; itemInd++)
                {
                    // This value is kept even when no screen position is returned, so the result
                    // is always top+11 or top+12 in this branch.
                    focusIndex = renderIndex + itemInd - 1;
                    if(listView.GetItemScreenPosition(renderIndex + itemInd)!=null)
                    {
                        Position2D pos = listView.GetItemScreenPosition(renderIndex + itemInd);
                        int posY = 0;
                        if (pos != null)
                        {
                            posY = pos.Y;
                        }
                        if (posY - 971 > 0)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                focusIndex = listView.NumOfItem - 1;
            }
            listView.FocusItemIndex = focusIndex;
            Logger.E("[MusicListView] SetFocusIndex " + focusIndex);
        }

        /// <summary>
        /// Returns the stored index only; the rows' Isplaying flags are not consulted.
        /// </summary>
        public int GetPlayingIndex()
        {
            return playingIndex;
        }

        /// <summary>
        /// Only the field changes; no row is redrawn and no flag is written.
        /// </summary>
        public void SetPlayingIndex(int index)
        {
            playingIndex = index;
        }

        /// <summary>
        /// Writes both flags onto the item's data, then redraws the row if it is loaded. If it is
        /// unloaded, only the data changes, and GetItemView applies the flags when the row is built
        /// again. Nothing happens when the index has no ContentBaseModel.
        /// </summary>
        public void ItemUpdate(int index, bool available, bool isplaying)
        {
            Logger.E("[MusicListView]ItemUpdate index " + index + " available " + available.ToString()+ " isplaying " + isplaying.ToString());

            object dataObject = adapter.GetData(index);
            ContentBaseModel itemBase = dataObject as ContentBaseModel;

            if (itemBase == null)
            {
                Logger.E("[MusicListView]ItemUpdate itemBase is null, return");
                return;
            }

            ContentModel itemData = itemBase.ItemData;
            if (available)
            {
                itemData.Available = true;
            }
            else
            {
                itemData.Available = false;
            }

            if (isplaying)
            {
                itemData.Isplaying = true;
            }
            else
            {
                itemData.Isplaying = false;
            }
            //refreah listview item
            TextItem item = listView.GetLoadedItemView(index) as TextItem;
            if (item != null)
                adapter.UpdateItem(index, item);
            else
            {
                Logger.E("[MusicListView] itemview is null!!!!!");
            }
        }

        /// <summary>
        /// Redraws a row only when it is the focused one. The bridge's UpdateItem replaces
        /// MainIconURL only on a row that already shows an icon, and FocusChange gives icons only
        /// to the focused row, so other rows would gain nothing. The payload is the row index as an
        /// int.
        /// </summary>
        private void UpdateListIcon(object o)
        {
            int index = (int)o;
            int focusIndex = listView.FocusItemIndex;
            Logger.E("[MusicListView] UpdateListIcon index: " + index + " focusIndex: " + focusIndex);
            if (focusIndex.Equals(index))
            {
                TextItem item = listView.GetLoadedItemView(index) as TextItem;
                if (item != null)
                {
                    adapter.UpdateItem(index, item);
                }
                else
                {
                    Logger.E("[MusicListView] UpdateListIcon itemview is null!!!!!");
                }
            }
            else
            {
                Logger.E("[MusicListView] UpdateListIcon index is not same!!!!!");
            }
        }

        /// <summary>
        /// Handlers are removed first so no mediator event reaches views that are about to be
        /// disposed. The scroll bar is detached before it is disposed. The bridge's Destroy stops
        /// its equalizer handler and disposes the shared animation. The list's own events are
        /// unhooked before the list is disposed and nulled.
        /// </summary>
        public void DestroyView()
        {
            Logger.E("[MusicListView] DestroyView");
            EventMediator.Remove("UpdatePlayingItem", UpdatePlayingItem);
            EventMediator.Remove("SetGridListViewIndex", SetFocus);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);
            EventMediator.Remove("UpdateListIcon", UpdateListIcon);
            EventMediator.Remove("MusicListVoiceNaviCmd", onProcessVoiceNavCmd);

            listView.RemoveScrollBar(scrollVS);
            scrollVS.Dispose();
            scrollVS = null;

            parent.Remove(musiclistView);

            (adapter as MusicListBridge)?.Destroy();
            listView.ListEvent -= OnListEvent;
            listView.KeyEvent -= OnKeyPressed;
            listView.FocusGained -= ListView_FocusGained;
            listView.Dispose();
            listView = null;
        }

        /// <summary>
        /// The spoken number is treated as a 1-based position on the visible page. Example: top row
        /// 30 and the word for 3 give row 32. The result is clamped to the last row; with 33 rows,
        /// top 30 and 5, row 34 becomes 32.
        /// </summary>
        private void onProcessVoiceNavCmd(object o)
        {
            string voiceKeyWord = (string)o;
            int index = 0;
            Logger.E("MusicListView processVoiceCmd : " + voiceKeyWord);
            if (listView == null)
            {
                Logger.E(" MusicListView processVoiceCmd listView is null");
                return;
            }
            else
            {
                index = MyContentsUtility.GetInstance().GetNumberFromText(voiceKeyWord);
                int topItem = listView.TopItemIndex;
                int itemIndex = topItem + index - 1;
                Logger.E("MusicListView processVoiceCmd itemIndex: " + itemIndex);
                if (itemIndex > listView.NumOfItem - 1)
                {
                    itemIndex = listView.NumOfItem - 1;
                }
                listView.FocusItemIndex = itemIndex;
            }

        }
    }

    /// <summary>
    /// Supplies rows to the ListView from the shared data list. It keeps one equalizer animation,
    /// which is added to whichever row is built or refreshed as both playing and available.
    /// GetItemView and UpdateItem apply the same text, state and info-icon rules, so a rebuilt row
    /// matches a refreshed one.
    /// </summary>
    public class MusicListBridge : ListBridge
    {
        /// <summary>
        /// The shared equalizer: 15 frames at 60 FPS, 26x26, placed at x 12 in a reversed layout
        /// and at x 700 otherwise. It is null after Destroy.
        /// </summary>
        private Loading loadingWithAttr;
        /// <summary>
        /// A new array is created for each row built or updated, so every row keeps its own value.
        /// </summary>
        private string[] inforURL = new string[1];
        /// <summary>
        /// Registers the UpdateEqualizer handler that Destroy removes. The frame names are built
        /// with a two-digit number, so i 0 gives "01" and i 14 gives "15".
        /// </summary>
        public MusicListBridge(List<object> objects, int index) : base(objects)
        {
            EventMediator.On("UpdateEqualizer", UpdateEqualizer);
            Loading.Attributes attrs = new Loading.Attributes();
            attrs.FPS = 60;
            string[] images = new string[15];
            for (int i = 0; i < 15; i++)
            {
                images[i] = ResourceController.GetMusicPlayerImagePath() + "equalizer/p_music_playnow_" + string.Format("{0:00}", i + 1) + ".png";
            }
            attrs.ImageArray = images;
            loadingWithAttr = new Loading(attrs);
            loadingWithAttr.Size2D = new Size2D(26,26);
            loadingWithAttr.ParentOrigin = ParentOrigin.TopLeft;
            loadingWithAttr.PivotPoint = PivotPoint.TopLeft;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                loadingWithAttr.Position = new Position(12, 27, 0);
            }
            else
            {
                loadingWithAttr.Position = new Position(700, 27, 0);
            }
        }

        /// <summary>
        /// Returns null when the index holds no ContentBaseModel. A missing item or thumbnail is
        /// requested through the mediator, and the row is built from whatever ItemData holds at
        /// this point. Empty titles and artists fall back to the unknown string. UpdateItem later
        /// refreshes the row in place.
        /// </summary>
        public override View GetItemView(int index)
        {
            Logger.E("[MusicListBridge] GetItemView ... " + index);
            object dataObject = GetData(index);
            ContentBaseModel itemBase = dataObject as ContentBaseModel;

            if (itemBase == null)
            {
                Logger.E("[MusicListBridge] GetItemView itemBase is null, return");
                return null;
            }

            Logger.E("[MusicListView]GetItemView itemBase.IndexOfCsf = " + itemBase.IndexOfCsf + " itemBase.itemBase.Index = " + itemBase.IndexInList);
            Logger.E("[MusicListView]GetItemView itemBase.DataFlag = " + itemBase.DataFlag);

            if (itemBase.DataFlag == false)
            {
                Logger.E("[MusicListView] GetItemView item.DataFlag == false");
                EventMediator.Trigger("MusicPlayerGetItem", itemBase.IndexInList);
            }

            ContentModel itemData = itemBase.ItemData;

            if (itemData.ThumbDone == false)
            {
                Logger.E("[MusicListBridge] Request thumbnail");
                EventMediator.Trigger("MusicPlayerRequestThumbnail", itemData.Index);
            }

            TextItem itemView = new TextItem("C_TextItem_WhiteSingleline03");
            {
                itemView.PositionUsesPivotPoint = true;
                itemView.PivotPoint = PivotPoint.Center;
                itemView.StateListLineEnabled = true;
                // Each row gets a unique name from its index, for example "ListItem7".
                itemView.Name = "ListItem" + index;

                if (string.IsNullOrEmpty(itemData.ContentTitle))
                {
                    Logger.E("[MusicPlayerView] GetItemView Title unkonown!!!!!!:");
                    itemView.MainText = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
                }
                else
                {
                    itemView.MainText = itemData.ContentTitle;
                }

                if (string.IsNullOrEmpty(itemData.Artist))
                {
                    Logger.E("[MusicPlayerView] GetItemView Artist unkonown!!!!!!:");
                    itemView.SubText1 = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
                }
                else
                {
                    itemView.SubText1 = itemData.Artist;
                }

                inforURL = new string[1] { "" };
                // An unavailable item gives a disabled row with the invalid icon as its single
                // information icon; an available item gives an enabled row and an empty entry.
                if (!itemData.Available)
                {
                    itemView.StateEnabled = false;
                    inforURL[0] = MyContents.Common.ResourceController.GetMusicPlayerImagePath() + "default_thumb/r_icon_xs_invalid.png";
                }
                else
                {
                    itemView.StateEnabled = true;
                    inforURL[0] = "";
                }
                // The same ratio is set in UpdateItem, so a refreshed row keeps this layout.
                itemView.MainTextOccupyRatio = 0.6165644f;

                Logger.E("[MusicListBridge] GetItemView ... itemData.MainTextOccupyRatio： " + itemView.MainTextOccupyRatio);
                Logger.E("[MusicListBridge] GetItemView ... itemData.Isplaying： " + itemData.Isplaying);
                // The voice text follows MainText, so the unknown fallback is also what voice
                // control matches.
                ControlVoiceText.SetVoiceText(itemView, itemView.MainText);
                // The equalizer needs both flags. A playing item that became unavailable shows
                // only the invalid icon.
                if (itemData.Isplaying && itemData.Available)
                {
                    itemView.Add(loadingWithAttr);
                    loadingWithAttr.RaiseToTop();
                    loadingWithAttr.Play();
                    loadingWithAttr.Show();
                }
                else
                {
                    itemView.Remove(loadingWithAttr);
                }
                itemView.InformationIconURLArray = inforURL;
            }
            return itemView;
        }

        /// <summary>
        /// Every row is 80 high whatever its index.
        /// </summary>
        public override int GetItemHeight(int index)
        {
            int itemHeight = 80;
            return itemHeight;
        }

        /// <summary>
        /// Reapplies GetItemView's text, state, info icon and equalizer rules to an existing row,
        /// and requests missing data the same way. It does nothing when the index has no
        /// ContentBaseModel, and leaves the view alone when it is not a TextItem, which includes
        /// null.
        /// </summary>
        public override void UpdateItem(int index, View view)
        {
            Logger.E("[MusicListBridge] UpdateItem index = " + index);

            object dataObject = GetData(index);
            ContentBaseModel itemBase = dataObject as ContentBaseModel;

            if (itemBase == null)
            {
                Logger.E("[MusicListView]UpdateItem itemBase is null, return");
                return;
            }

            Logger.E("[MusicListView]UpdateItem itemBase.IndexOfCsf = " + itemBase.IndexOfCsf + " itemBase.IndexInList = " + itemBase.IndexInList);
            Logger.E("[MusicListView]UpdateItem itemBase.DataFlag = " + itemBase.DataFlag);

            if (itemBase.DataFlag == false)
            {
                Logger.E("[MusicListView] UpdateItem item.DataFlag == false");
                EventMediator.Trigger("MusicPlayerGetItem", itemBase.IndexInList);
            }

            ContentModel itemData = itemBase.ItemData;

            TextItem itemView = view as TextItem;

            // item == null?? it might be unloaded already.
            if (itemView != null)
            {
                if (string.IsNullOrEmpty(itemData.ContentTitle))
                {
                    Logger.E("[MusicPlayerView] UpdateItem Title unkonown!!!!!!:");
                    itemView.MainText = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
                }
                else
                {
                    itemView.MainText = itemData.ContentTitle;
                }

                if (string.IsNullOrEmpty(itemData.Artist))
                {
                    Logger.E("[MusicPlayerView] UpdateItem Artist unkonown!!!!!!:");
                    itemView.SubText1 = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
                }
                else
                {
                    itemView.SubText1 = itemData.Artist;
                }
                ControlVoiceText.SetVoiceText(itemView, itemView.MainText);
                inforURL = new string[1] { "" };
                if (!itemData.Available)
                {
                    Logger.E("[MusicListBridge] UpdateItem unable index = " + index);
                    itemView.StateEnabled = false;
                    inforURL[0] = MyContents.Common.ResourceController.GetMusicPlayerImagePath() + "default_thumb/r_icon_xs_invalid.png";
                }
                else
                {
                    itemView.StateEnabled = true;
                    inforURL[0] = "";
                }
                itemView.InformationIconURLArray = inforURL;
                itemView.MainTextOccupyRatio = 0.6165644f;

                Logger.E("Gridlist UpdateItem ... itemData.Isplaying： " + itemData.Isplaying);
                if (itemData.Isplaying && itemData.Available)
                {
                    Logger.E("[MusicListBridge] UpdateItem add equalizer");
                    itemView.Add(loadingWithAttr);
                    loadingWithAttr.RaiseToTop();
                    loadingWithAttr.Play();
                    loadingWithAttr.Show();
                }
                else
                {
                    Logger.E("[MusicListBridge] UpdateItem remove equalizer");
                    itemView.Remove(loadingWithAttr);
                }

                // Only a row that already shows an icon, which is the focused row per FocusChange,
                // switches to the real thumbnail once ThumbDone is set. Example: a focused row
                // showing the default image gets the thumbnail file on the refresh after the
                // thumbnail finishes. Unfocused rows keep a null icon.
                if ((!string.IsNullOrEmpty(itemView.MainIconURL)) && itemData.ThumbDone)
                {
                    Logger.E("[MusicListBridge] UpdateItem MainIconURL!");
                    itemView.MainIconURL = ThumbFolderUtil.GetTumbnailFile(itemData.ContentId);
                }
            }
        }

        /// <summary>
        /// Only the focused row shows a main icon. On focus it shows the thumbnail file if
        /// ThumbDone is set; otherwise it shows the default image and asks for the thumbnail, which
        /// UpdateItem then swaps in. On losing focus the icon is cleared.
        /// </summary>
        public override void FocusChange(int index, View view, bool flagFocused)
        {
            Logger.E("[MusicListBridge] FocusChange flagFocused :" + flagFocused);
            //Turn on/off selected status according to flag

            object dataObject = GetData(index);
            ContentBaseModel itemBase = dataObject as ContentBaseModel;

            if (itemBase == null)
            {
                Logger.E("[MusicListView]FocusChange itemBase is null, return");
                return;
            }

            ContentModel itemData = itemBase.ItemData;
            TextItem itemView = view as TextItem;

            if (itemView == null)
            {
                Logger.E("[MusicListView]FocusChange itemView is null, return");
                return;
            }

            itemView.StateFocused = flagFocused;

            if (flagFocused)
            {
                if (itemData.ThumbDone == true)
                {
                    itemView.MainIconURL = ThumbFolderUtil.GetTumbnailFile(itemData.ContentId);
                }
                else
                {
                    itemView.MainIconURL = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default_38.png";
                    EventMediator.Trigger("MusicPlayerRequestThumbnail", itemData.Index);
                }
            }
            else
            {
                itemView.MainIconURL = null;
            }
        }

        public override void UnloadItem(int index, View view)
        {
            Logger.E("[MusicListBridge] UnloadItem");
            // The row is taken out of the list's container before the equalizer check and disposal
            // below.
            if (view.GetParent() != null)
            {
                Logger.E("[MusicListBridge] Remove... ");
                view.GetParent().Remove(view); //remove from the listView
            }

            TextItem itemView = view as TextItem;
            // The shared equalizer is detached and stopped only when it sits on this row. It is
            // kept for the other rows.
            if (loadingWithAttr != null && itemView != null && loadingWithAttr.GetParent() == itemView)
            {
                loadingWithAttr.Stop();
                itemView.Remove(loadingWithAttr);
            }
            // A view that is not a TextItem is detached but not disposed.
            itemView?.Dispose();
        }

        /// <summary>
        /// Only disposes the row; it neither detaches the view nor checks for the shared equalizer.
        /// </summary>
        public override void UnloadItemByViewType(int viewType, View view)
        {
            Logger.E("[MusicListBridge] UnloadItemByViewType");

            TextItem itemView = view as TextItem;
            itemView?.Dispose();
        }

        /// <summary>
        /// Run when the list is destroyed: the "UpdateEqualizer" handler is removed and the shared
        /// equalizer is disposed.
        /// </summary>
        public void Destroy()
        {
            EventMediator.Remove("UpdateEqualizer", UpdateEqualizer);
            loadingWithAttr?.Dispose();
            loadingWithAttr = null;
        }

        /// <summary>
        /// The payload is a bool. It starts or stops the shared animation wherever it is attached
        /// and does not change any row's flags.
        /// </summary>
        private void UpdateEqualizer(object o)
        {
            bool playing = (bool)o;
            Logger.E("[MusicListBridge]  UpdateEqualizer: " + playing);
            if (playing)
            {
                loadingWithAttr.Play();
            }
            else
            {
                loadingWithAttr.Stop();
            }

        }
    }
}
