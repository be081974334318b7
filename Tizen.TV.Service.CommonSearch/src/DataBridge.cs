/*
 * Adapts a two-level list of search results (groups of items) to the LinearBridge list control by
 * mapping each item's BaseModel.Type code to one of seven thumbnail view classes. GetItemType is
 * the hub: the other methods read the item's type from the stored data and switch on it to create,
 * refill, size, focus or unload the matching view. GetItemView builds a new view and UpdateItem
 * refills a reused one. Both register the item's voiceTouchText on the shared
 * CommonSearch.voiceTouchTextList, so only the first view that meets a given text is given it.
 * UnloadItem lets the view release its children and then disposes it.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Takes the nested result list through the base constructor and adds no state of its own; all
    /// item data is read back through the base GetData.
    /// </summary>
    internal class DataBridge : LinearBridge
    {
        public DataBridge(List<List<object>> objects)
              : base(objects)
        {
        }

        /// <summary>
        /// Forwards a focus change to the view class that matches the item's current type. When the
        /// view belongs to another class the as-cast yields null and the call is skipped; unknown
        /// types do nothing.
        /// </summary>
        public override void FocusChange(int groupIndex, int itemIndex, View view, bool FlagFocused, bool bSelected = false)
        {
            switch( GetItemType(groupIndex, itemIndex))
            {
                case (int)ThumbViewConst.ItemType.CHANNEL:
                    (view as ThumbChannelView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                case (int)ThumbViewConst.ItemType.TVSHOW:
                    (view as ThumbProgramView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                case (int)ThumbViewConst.ItemType.APPS:
                    (view as ThumbAppsView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                case (int)ThumbViewConst.ItemType.MOVIE:
                    (view as ThumbVideoView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                case (int)ThumbViewConst.ItemType.WEB:
                    (view as ThumbWebView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                case (int)ThumbViewConst.ItemType.VCCHANNEL:
                    (view as ThumbVCChannelView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                case (int)ThumbViewConst.ItemType.SPORTS:
                    (view as ThumbSportsView)?.FocusChange(this, groupIndex, itemIndex, FlagFocused);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Scales both the type-dependent width and the fixed row height by
        /// RESULT_LIST_FOCUS_RATIO, so web and app items grow from their own base width and all
        /// other types from RESULT_LIST_ITEM_W.
        /// </summary>
        public override Size GetFocusedSize(int groupIndex, int itemIndex)
        {
            return new Size(GetItemWidth(groupIndex, itemIndex) * CommonDefine.RESULT_LIST_FOCUS_RATIO, CommonDefine.RESULT_LIST_ITEM_H * CommonDefine.RESULT_LIST_FOCUS_RATIO);
        }

        /// <summary>
        /// Creates a fresh view for the item. It returns null when the type has no view class, when
        /// the data is not a BaseModel, or when anything throws; exceptions are logged and
        /// swallowed here.
        /// </summary>
        public override View GetItemView(int groupIndex, int itemIndex)
        {
            try
            {
                int itemType = GetItemType(groupIndex, itemIndex);
                // GetData takes the item index first and the group index second, the reverse of
                // this method's parameters; every call in this class keeps that order.
                var itemData = GetData(itemIndex, groupIndex);
                SearchLogger.Log("-----itemIndex[" + itemIndex + "], ItemType[" + itemType + "]");
                Control view = null;
                switch (itemType)
                {
                    case (int)ThumbViewConst.ItemType.CHANNEL:
                        view = new ThumbChannelView(itemData);
                        break;

                    case (int)ThumbViewConst.ItemType.TVSHOW:
                        view = new ThumbProgramView(itemData);
                        break;

                    case (int)ThumbViewConst.ItemType.APPS:
                        view = new ThumbAppsView(itemData);
                        break;

                    case (int)ThumbViewConst.ItemType.MOVIE:
                        view = new ThumbVideoView(itemData);
                        break;

                    case (int)ThumbViewConst.ItemType.WEB:
                        view = new ThumbWebView(itemData);
                        break;

                    case (int)ThumbViewConst.ItemType.VCCHANNEL:
                        view = new ThumbVCChannelView(itemData);
                        break;

                    case (int)ThumbViewConst.ItemType.SPORTS:
                        view = new ThumbSportsView(itemData);
                        break;

                    default:
                        break;
                }

                if (view != null)
                {
                    // Data that is not a BaseModel makes the method return null even though a view
                    // was built above.
                    var item = itemData as BaseModel;

                    if (item == null)
                    {
                        SearchLogger.Log("-----itemData == null, return !!! ");
                        return null;
                    }

                    SearchLogger.Log("itemData.voiceTouchText = " + item.voiceTouchText);

                    // Only a text not yet in the shared list is set on the view and added to the
                    // list. A later view with the same text keeps its default VoiceTexts, so the
                    // list holds each text once.
                    if (CommonSearch.voiceTouchTextList.IndexOf(item.voiceTouchText) == -1)
                    {
                        SearchLogger.Log("register touch text " + item.voiceTouchText);
                        view.VoiceTexts = new string[] { item.voiceTouchText };
                        CommonSearch.voiceTouchTextList.Add(item.voiceTouchText);
                    }
                }
                // Streamline annotations on channel 1015 record this item load and close the
                // annotation before the view is returned.
                Interop.Streamline.AnnotateChannelColor(1015, Interop.Streamline.AnnotateColor.Green, "[" + itemIndex + "]load item for : " + itemType);
                Interop.Streamline.AnnotateChannelEnd(1015);
                return view;
            }
            catch (Exception e)
            {
                SearchLogger.Log("error : " + e);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Base size outside focus and selection: the type-dependent width by the fixed
        /// RESULT_LIST_ITEM_H.
        /// </summary>
        public override Size GetNormalSize(int groupIndex, int itemIndex)
        {
            return new Size(GetItemWidth(groupIndex, itemIndex), CommonDefine.RESULT_LIST_ITEM_H);
        }

        /// <summary>
        /// Same shape as the focused size, but with RESULT_LIST_SELECT_RATIO applied to both sides.
        /// </summary>
        public override Size GetSelectedSize(int groupIndex, int itemIndex)
        {
            return new Size(GetItemWidth(groupIndex, itemIndex) * CommonDefine.RESULT_LIST_SELECT_RATIO, CommonDefine.RESULT_LIST_ITEM_H * CommonDefine.RESULT_LIST_SELECT_RATIO);
        }
        /// <summary>
        /// Refills a reused view with the data now at this position. The matching thumb view pulls
        /// that data itself through this bridge, and then the voice text is registered again.
        /// </summary>
        public override void UpdateItem(int groupIndex, int itemIndex, View view)
        {
            try
            {
                int itemType = GetItemType(groupIndex, itemIndex);
                SearchLogger.Log("-----itemIndex[" + itemIndex + "], ItemType[" + itemType + "]");
                switch (itemType)
                {
                    case (int)ThumbViewConst.ItemType.CHANNEL:
                        (view as ThumbChannelView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    case (int)ThumbViewConst.ItemType.TVSHOW:
                        (view as ThumbProgramView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    case (int)ThumbViewConst.ItemType.APPS:
                        (view as ThumbAppsView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    case (int)ThumbViewConst.ItemType.MOVIE:
                        (view as ThumbVideoView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    case (int)ThumbViewConst.ItemType.WEB:
                        (view as ThumbWebView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    case (int)ThumbViewConst.ItemType.VCCHANNEL:
                        (view as ThumbVCChannelView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    case (int)ThumbViewConst.ItemType.SPORTS:
                        (view as ThumbSportsView)?.UpdateItem(this, groupIndex, itemIndex);
                        break;

                    default:
                        break;
                }

                // Voice text handling applies to any Control, whatever its type, including views
                // whose type the switch above ignored.
                var _view = view as Control;
                if (_view != null)
                {
                    var itemData = GetData(itemIndex, groupIndex);

                    var item = itemData as BaseModel;

                    if (item == null)
                    {
                        SearchLogger.Log("-----itemData == null, return !!! ");
                        return;
                    }

                    SearchLogger.Log("itemData.voiceTouchText = " + item.voiceTouchText);

                    // A new text is registered on this view. An already listed text instead sets
                    // VoiceTexts to an empty array, so a reused view drops the text of the item it
                    // showed before.
                    if (CommonSearch.voiceTouchTextList.IndexOf(item.voiceTouchText) == -1)
                    {
                        SearchLogger.Log("register touch text " + item.voiceTouchText);
                        _view.VoiceTexts = new string[] { item.voiceTouchText };
                        CommonSearch.voiceTouchTextList.Add(item.voiceTouchText);
                    }
                    else
                    {
                        _view.VoiceTexts = new string[0];
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged to SearchLogger and to the shared Logger and are otherwise
                // ignored; the view keeps whatever state it had reached.
                SearchLogger.Log("error : " + e);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// The type comes from the data currently at the position, so that data must still be there
        /// and match the view. A view of another class is skipped by the casts.
        /// </summary>
        public override void UnloadItem(int groupIndex, int itemIndex, View view)
        {
            int itemType = GetItemType(groupIndex, itemIndex);
            this.UnloadItemByViewType(itemType, view);
        }

        /// <summary>
        /// Each branch first lets the view release its timer and child views through UnloadItem,
        /// and only then disposes the view itself. A view of another class, or an unknown type, is
        /// left untouched and undisposed.
        /// </summary>
        public override void UnloadItemByViewType(int viewType, View view)
        {

            switch (viewType)
            {
                case (int)ThumbViewConst.ItemType.CHANNEL:
                    (view as ThumbChannelView)?.UnloadItem();
                    (view as ThumbChannelView)?.Dispose();
                    break;

                case (int)ThumbViewConst.ItemType.TVSHOW:
                    (view as ThumbProgramView)?.UnloadItem();
                    (view as ThumbProgramView)?.Dispose();
                    break;

                case (int)ThumbViewConst.ItemType.APPS:
                    (view as ThumbAppsView)?.UnloadItem();
                    (view as ThumbAppsView)?.Dispose();
                    break;

                case (int)ThumbViewConst.ItemType.MOVIE:
                    (view as ThumbVideoView)?.UnloadItem();
                    (view as ThumbVideoView)?.Dispose();
                    break;

                case (int)ThumbViewConst.ItemType.WEB:
                    (view as ThumbWebView)?.UnloadItem();
                    (view as ThumbWebView)?.Dispose();
                    break;

                case (int)ThumbViewConst.ItemType.VCCHANNEL:
                    (view as ThumbVCChannelView)?.UnloadItem();
                    (view as ThumbVCChannelView)?.Dispose();
                    break;

                case (int)ThumbViewConst.ItemType.SPORTS:
                    (view as ThumbSportsView)?.UnloadItem();
                    (view as ThumbSportsView)?.Dispose();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the Type code from the item's BaseModel. Data that is missing or of another class
        /// yields 0, which callers then switch on like any stored code.
        /// </summary>
        public override int GetItemType(int groupIndex, int itemIndex)
        {
            var data = GetData(itemIndex, groupIndex) as BaseModel;

            if (data == null)
            {
                SearchLogger.Log("-----data == null, return 0 !!! ");
                return 0;
            }

            return data.Type;
        }

        /// <summary>
        /// The type count is the ItemType.COUNT member, not a tally of the seven cases handled in
        /// this class.
        /// </summary>
        public override int GetItemTypeCount()
        {
            return (int)ThumbViewConst.ItemType.COUNT;
        }

        /// <summary>
        /// Web and app items use RESULT_LIST_ITEM_APP_W. Every other type, including the 0 returned
        /// for unreadable data, uses RESULT_LIST_ITEM_W.
        /// </summary>
        private float GetItemWidth(int groupIndex, int itemIndex)
        {
            int itemType = GetItemType(groupIndex, itemIndex);
            if (itemType == (int)ThumbViewConst.ItemType.WEB ||
                itemType == (int)ThumbViewConst.ItemType.APPS)
            {
                return CommonDefine.RESULT_LIST_ITEM_APP_W;
            }
            else
            {
                return CommonDefine.RESULT_LIST_ITEM_W;
            }
        }
    }
}
