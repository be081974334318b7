/*
 * Builds and refreshes the rows of a music track list. Each row is a TextItem filled from a
 * ContentBaseModel: title and artist with an "unknown" fallback, a disabled state and a
 * not-supported image for unavailable tracks, and an icon while the row is focused. Row data and
 * thumbnails that are not ready are requested by triggering EventMediator events, and UpdateItem
 * later applies the same data to an existing row. One animated equalizer view, built in the
 * constructor, is attached to a row whose track is playing and is played or stopped through the
 * UpdateEqualizer event. Destroy must be called to drop that subscription.
 */
using System;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;

using TextResources;

using org.tizen.mycontents;

namespace org.tizen.musicplayer
{
    public class MusicListBridge : ListBridge
    {
        /// <summary>
        /// The single equalizer animation shared by every row. GetItemView and UpdateItem add it to
        /// a row whose track is playing and available and remove it otherwise. UpdateEqualizer
        /// plays or stops it wherever it sits.
        /// </summary>
        Loading loadingWithAttr = null;
        /// <summary>
        /// A new array is created for each row built or updated, so every row keeps its own value.
        /// </summary>
        private string[] inforURL = new string[1];

        /// <summary>
        /// The index argument is not used; objects is passed to the base ListBridge.
        /// </summary>
        public MusicListBridge(List<object> objects, int index) : base(objects)
        {
            // The equalizer is paused or resumed through this event. The subscription is removed
            // in Destroy, when the list is destroyed.
            EventMediator.On("UpdateEqualizer", UpdateEqualizer);
            Loading.Attributes attributes = new Loading.Attributes()
            {
                FPS = 60,
            };
            string[] imageArray = new string[15];
            // Fills 15 animation frames whose two-digit numbers start at 1: i = 0 gives
            // "p_music_playnow_01.png" and i = 14 gives "p_music_playnow_15.png".
            for(int i = 0; i < 15; i++)
            {
                imageArray[i] = ResourceController.GetMusicPlayerImagePath() +"equalizer/p_music_playnow_"+ String.Format("{0:00}", (i + 1))+".png";
            }
            attributes.ImageArray = imageArray;

            // Created only once, so every playing row shows this same 26x26 view, anchored by its
            // top-left corner.
            loadingWithAttr = new Loading(attributes);
            loadingWithAttr.Size2D = new Size2D(26,26);


            loadingWithAttr.ParentOrigin = ParentOrigin.TopLeft;
            loadingWithAttr.PivotPoint = PivotPoint.TopLeft;

            // IsReversed puts the equalizer at x 12; otherwise it goes at x 700. The y position is
            // 27 in both cases.
            if(Global.GetInstance().IsReversed)
            {
                 loadingWithAttr.Position = new Position(12,27,0);
            }else{
                 loadingWithAttr.Position = new Position(700,27,0);
            }
        }

        /// <summary>
        /// Returns null when the data at index is not a ContentBaseModel. Otherwise it always
        /// builds a new TextItem from whatever ItemData holds now, even while the full data or the
        /// thumbnail is still being requested.
        /// </summary>
        public override View GetItemView(int index)
        {
            Logger.E("[MusicListBridge] GetItemView ... "+index);
            object item =  GetData(index);
            ContentBaseModel itemBase = (item as ContentBaseModel);
            if (itemBase == null)
            {
                Logger.E("[MusicListBridge] GetItemView itemBase is null, return");
                return null;
            }

            Logger.E("[MusicListView]GetItemView itemBase.IndexOfCsf = "+ itemBase.IndexOfCsf +" itemBase.itemBase.Index = " + itemBase.IndexInList);
            Logger.E("[MusicListView]GetItemView itemBase.DataFlag = " + itemBase.DataFlag);
            // When DataFlag is false, the item is asked for by its IndexInList and the row is
            // still built now from the current ItemData.
            if(!itemBase.DataFlag)
            {
                Logger.E("[MusicListView] GetItemView item.DataFlag == false");
                EventMediator.Trigger("MusicPlayerGetItem", itemBase.IndexInList);
            }


            ContentModel itemData = itemBase.ItemData;

            // The thumbnail request uses itemData.Index, not the list index used for the data
            // request above.
            if (!itemData.ThumbDone)
            {
                Logger.E("[MusicListBridge] Request thumbnail");
                EventMediator.Trigger("MusicPlayerRequestThumbnail", itemData.Index);
            }


            TextItem itemView = new TextItem("C_TextItem_WhiteSingleline03")
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                StateListLineEnabled = true,
                Name = "ListItem"+index
            };

            // An empty or null title or artist shows the shared "unknown" text, so no row has a
            // blank line.
            if(String.IsNullOrEmpty(itemData.ContentTitle))
            {
                Logger.E("[MusicPlayerView] GetItemView Title unkonown!!!!!!:");
                itemView.MainText = TextResources.TextResources.Resources.COM_SID_UNKNOWN;

            }else{
                itemView.MainText = itemData.ContentTitle;
            }

            if(String.IsNullOrEmpty(itemData.Artist))
            {
                Logger.E("[MusicPlayerView] GetItemView Artist unkonown!!!!!!:");
                itemView.SubText1 = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
            }else{
                itemView.SubText1 = itemData.Artist;
            }



            //check available
            inforURL = new string[1] { "" };
            // An unavailable track gets a disabled row and the not-supported image. An available
            // one gets an empty string, so the array always holds exactly one entry.
            if(!itemData.Available)
            {
                itemView.StateEnabled = false;
                inforURL[0] = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_notsupported.png";
            }else{
                itemView.StateEnabled = true;
                inforURL[0] = "";
            }

            itemView.MainTextOccupyRatio = 0.6165644f;

            Logger.E("[MusicListBridge] GetItemView ... itemData.MainTextOccupyRatio： " + itemView.MainTextOccupyRatio);
            Logger.E("[MusicListBridge] GetItemView ... itemData.Isplaying： "+itemData.Isplaying);

            ControlVoiceText.SetVoiceText(itemView, itemView.MainText);

            // The equalizer is attached only when the track is both playing and available. In
            // every other case it is removed from this row, so a row that stops playing loses it.
            if(itemData.Isplaying && itemData.Available)
            {
                //add equalizer
                itemView.Add(loadingWithAttr);
                loadingWithAttr.RaiseToTop();
                loadingWithAttr.Play();
                loadingWithAttr.Show();
            }else{
                itemView.Remove(loadingWithAttr);
            }
            // Assigns the fresh array made for this row, not one shared with other rows.
            itemView.InformaitionURLArray = inforURL;
            return itemView;
        }

        /// <summary>
        /// Every row has the same height of 80, whatever the index.
        /// </summary>
        public override int GetItemHeight(int index)
        {
            int itemHeight = 80;
            return itemHeight;
        }

        /// <summary>
        /// this function should called when GetitemView() can't make item view
        /// </summary>
        public override void UpdateItem(int index, View view)
        {
            // Repeats GetItemView's text, state and equalizer steps on an existing view. Unlike
            // GetItemView, it sends no thumbnail request.
            Logger.E("[MusicListBridge] UpdateItem index = "+ index);
            object item = GetData(index);
            ContentBaseModel itemBase = (item as ContentBaseModel);

            if (itemBase == null)
            {
                Logger.E("[MusicListView]UpdateItem itemBase is null, return");
                return;
            }

            Logger.E("[MusicListView]UpdateItem itemBase.IndexOfCsf = "+ itemBase.IndexOfCsf +" itemBase.IndexInList = " + itemBase.IndexInList);
            Logger.E("[MusicListView]UpdateItem itemBase.DataFlag = " + itemBase.DataFlag);
            if(!itemBase.DataFlag)
            {
                Logger.E("[MusicListView] UpdateItem item.DataFlag == false");
                EventMediator.Trigger("MusicPlayerGetItem", itemBase.IndexInList);
            }

            ContentModel itemData = itemBase.ItemData;

            // A view that is not a TextItem is left unchanged. Any data request above has already
            // been sent by this point.
            TextItem itemView = view as TextItem;
            if (itemView == null)
            {
                return;
            }

            if(String.IsNullOrEmpty(itemData.ContentTitle))
            {
                Logger.E("[MusicPlayerView] UpdateItem Title unkonown!!!!!!:");
                itemView.MainText = TextResources.TextResources.Resources.COM_SID_UNKNOWN;

            }else{
                itemView.MainText = itemData.ContentTitle;
            }

            if(String.IsNullOrEmpty(itemData.Artist))
            {
                Logger.E("[MusicPlayerView] UpdateItem Artist unkonown!!!!!!:");
                itemView.SubText1 = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
            }else{
                itemView.SubText1 = itemData.Artist;
            }

            ControlVoiceText.SetVoiceText(itemView, itemView.MainText);

            //check available
            inforURL = new string[1] { "" };
            if(!itemData.Available)
            {
                Logger.E("[MusicListBridge] UpdateItem unable index = "+index);
                itemView.StateEnabled = false;
                inforURL[0] = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_notsupported.png";
            }else{
                itemView.StateEnabled = true;
                inforURL[0] = "";
            }
            itemView.InformaitionURLArray = inforURL;

            itemView.MainTextOccupyRatio = 0.6165644f;

            Logger.E("Gridlist UpdateItem ... itemData.Isplaying： "+itemData.Isplaying);
            if(itemData.Isplaying && itemData.Available)
            {
                Logger.E("[MusicListBridge] UpdateItem add equalizer");
                itemView.Add(loadingWithAttr);
                loadingWithAttr.RaiseToTop();
                loadingWithAttr.Play();
                loadingWithAttr.Show();
            }else{
                Logger.E("[MusicListBridge] UpdateItem remove equalizer");
                itemView.Remove(loadingWithAttr);
            }

            // In this class only FocusChange sets MainIconURL: a path when the row is focused and
            // null otherwise. So the finished thumbnail replaces the icon only on a row that is
            // already showing one.
            if(!String.IsNullOrEmpty(itemView.MainIconURL) && itemData.ThumbDone)
            {
                Logger.E("[MusicListBridge] UpdateItem MainIconURL!");
                itemView.MainIconURL = itemData.ThumbnailPath;
            }
        }

        /// <summary>
        /// Shows an icon only on the focused row. The thumbnail is used if it is done; if not, a
        /// default image is shown and a thumbnail request is sent. Losing focus clears the icon.
        /// </summary>
        public override void FocusChange(int index, View view, bool flagFocused)
        {
            Logger.E("[MusicListBridge] FocusChange flagFocused :"+flagFocused);
            object item = GetData(index);
            ContentBaseModel itemBase = (item as ContentBaseModel);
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

            if(flagFocused)
            {
                if(itemData.ThumbDone)
                {
                    itemView.MainIconURL = itemData.ThumbnailPath;

                }else{
                    itemView.MainIconURL = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
                    // Like GetItemView, this requests by itemData.Index. When the thumbnail is
                    // done, UpdateItem can swap it in while the row still shows the default image.
                    EventMediator.Trigger("MusicPlayerRequestThumbnail", itemData.Index);

                }
            }else{
                // Clearing the icon also stops UpdateItem from setting a thumbnail on this
                // unfocused row.
                itemView.MainIconURL = null;
            }

        }

        public override void UnloadItem(int index, View view)
        {
            Logger.E("[MusicListBridge] UnloadItem");

            // Takes the row off its parent before it is disposed below.
            if(view.GetParent() != null)
            {
                Logger.E("[MusicListBridge] Remove... ");
                view.GetParent().Remove(view);

            }

            TextItem itemView = view as TextItem;
            // Unloading the row that holds the shared equalizer stops it and detaches it, so it
            // is not disposed with the row and can be shown again later.
            if(loadingWithAttr != null && itemView != null && loadingWithAttr.GetParent() == itemView)
            {
                loadingWithAttr.Stop();
                itemView.Remove(loadingWithAttr);
            }
            // Only a TextItem is disposed; any other view is left to the caller.
            itemView?.Dispose();
        }

        /// <summary>
        /// Disposes the row if it is a TextItem. The equalizer is not detached here first, unlike
        /// in UnloadItem.
        /// </summary>
        public override void UnloadItemByViewType(int viewType, View view)
        {
            Logger.E("[MusicListBridge] UnloadItemByViewType");
            TextItem itemView = view as TextItem;
            itemView?.Dispose();
        }


        /// <summary>
        /// Removes the UpdateEqualizer handler. Without this call, the handler keeps running on the
        /// shared equalizer after the list is gone.
        /// </summary>
        public void Destroy()
        {
            EventMediator.Remove("UpdateEqualizer", UpdateEqualizer);
        }

        /// <summary>
        /// The payload must be a boxed bool; any other object makes the cast throw
        /// InvalidCastException. True plays the shared equalizer and false stops it, whether or not
        /// a row holds it.
        /// </summary>
        private void UpdateEqualizer(object o)
        {
            bool state = (bool)o;
            Logger.E("[MusicListBridge]  UpdateEqualizer: "+state);

            if(state)
            {
                loadingWithAttr.Play();

            }else{
                loadingWithAttr.Stop();
            }
        }
    }
}
