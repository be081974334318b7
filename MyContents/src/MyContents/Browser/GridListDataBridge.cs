/*
 * Adapts lists of content models to a grid view: it builds a thumbnail view per cell, refreshes
 * and disposes those views, makes per-group header labels, and reports focus changes. The grid
 * calls GetItemView, UpdateItem and UnloadItem as cells come and go, and each fetches its model
 * through the base class's GetData(itemIndex, groupIndex). On focus, FocusChange builds a
 * FootModel from the focused item and sends it, and then a guide tag, through EventMediator before
 * calling any registered callback. The view type, edit flags, group titles, sort type and header
 * colour are set once in the constructor and read by later calls.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using MyContents.Common;
using Tizen.TV.Service.SAF;
using TextResources.TextResources;
using System.Globalization;

namespace MyContents.Browser
{
    /// <summary>
    /// 用于子视图数据的绑定
    /// GridView Data Bridge
    /// </summary>
    public class GridListDataBridge : GridBridge
    {
        /// <summary>
        /// Maps the integer viewType given to the constructor onto the thumbnail class that
        /// GetItemView builds; a value outside 0 to 4 matches no case and produces no view.
        /// </summary>
        private enum ContentViewType
        {
            All = 0,
            Video = 1,
            Photo = 2,
            Music = 3,
            Record = 4
        }

        /// <summary>
        /// Starts at -1, which matches no ContentViewType, but every constructor overwrites it.
        /// </summary>
        private int viewType = -1;
        /// <summary>
        /// Optional callback run with (groupIndex, itemIndex) at the end of a focus gain that
        /// produced a footer; null means nobody is told.
        /// </summary>
        private GridViewFocusChage focusChange = null;
        /// <summary>
        /// One ContentGroupModel per group, indexed by group number, and read only by
        /// GetGroupTitleView.
        /// </summary>
        private List<Object> groupTitleList;
        /// <summary>
        /// Decides how group titles are read: "CATEGORY-FOLDER-CHANNEL_NUM" treats them as channel
        /// numbers, and any other value treats them as yyyyMMdd dates.
        /// </summary>
        private string sortType;
        /// <summary>
        /// Edit state is handed to every thumbnail created or refreshed after it is set; views that
        /// already exist keep their old state until UpdateItem runs for them.
        /// </summary>
        public Boolean EditMode { get => editMode; set => editMode = value; }
        public int EditModeType { get => editModeType; set => editModeType = value; }

        private Boolean editMode = false;
        private int editModeType = -1;

        /// <summary>
        /// RGBA header text colour, replaced in the constructor by the four values that GetColor
        /// returns and read by index 0 to 3 in GetGroupTitleView.
        /// </summary>
        private float[] color = new float[4] ;

        /// <summary>
        /// Takes nested lists, one inner list per group, and passes them to the base class.
        /// </summary>
        public GridListDataBridge( List<List<Object>> objects, List<Object> groupTitle, int viewType, string sortType, Boolean isInEdit, int editType) : base(objects)
        {
            this.viewType = viewType;
            EditMode = isInEdit;
            EditModeType = editType;
            this.groupTitleList = groupTitle;
            this.sortType = sortType;
            // High contrast is checked only here, so a later change of that setting does not
            // recolour headers made by this instance.
            if(MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
            } 
            else
            {
                color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
            }
        }

        /// <summary>
        /// Takes a flat object list for the base class, and otherwise sets the same fields the same
        /// way as the grouped constructor.
        /// </summary>
        public GridListDataBridge(List<Object> objects, List<Object> groupTitle, int viewType, string sortType, Boolean isInEdit, int editType) : base(objects)
        {
            this.viewType = viewType;
            EditMode = isInEdit;
            EditModeType = editType;
            this.groupTitleList = groupTitle;
            this.sortType = sortType;
            Logger.E("GridListDataBridge");
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
            }
            else
            {
                color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
            }
        }

        /// <summary>
        /// Replaces any earlier callback; only one listener is held at a time.
        /// </summary>
        public void SetFocusChangeEvent(GridViewFocusChage focusChange)
        {
            this.focusChange = focusChange;
        }

        public void UnSetFocusChangeEvent()
        {
            this.focusChange = null;
        }


        /// <summary>
        /// Marks the thumbnail's focused state on both gain and loss, but builds the footer only on
        /// gain. On gain it looks up the model, fills the footer text slots by media type, sends
        /// "SetFootviewModel" and then "EditUpdateGuideMsg", and finally calls the focus callback.
        /// </summary>
        public override void FocusChange(int groupIndex, int itemIndex, View view, bool FlagFocused, bool bSelected = false)
        {
            Logger.E("GridListDataBridge FocusChange");
            ThumbnailView itemView = view as ThumbnailView;
            if (itemView != null)
            {
                itemView.StateFocused = FlagFocused;
                Logger.E("[GridListDataBridge]FocusChange itemView is not null");
            }
            if (FlagFocused)
            {
                Logger.E("GridListDataBridge onFocus change index:" + itemIndex);
                // GetData takes the item index first and the group index second, the reverse of
                // this method's parameters. The cast throws if the slot holds something other than
                // a ContentBaseModel.
                ContentBaseModel item = (ContentBaseModel)GetData(itemIndex, groupIndex);
                // A model whose DataFlag is false has not been loaded yet, so no footer, guide tag
                // or callback is sent for it.
                if (item == null || !item.DataFlag)
                {
                    Logger.E("[GridListDataBridge] item is null, return");
                    return;
                }

                FootModel model = new FootModel();
                model.ItemType = item.ItemData.MediaItemType;
                model.Title = item.ItemData.DisplayName;
                model.IncompleteReason = item.ItemData.IncompleteReason;
                int itemType = item.ItemData.MediaItemType;
                double second = item.ItemData.Date;
                DateTime datatime;
                string guideTag = "";
                string sizeText = "";
                string dateText = "";
                string programTitle = item.ItemData.ProgramTitle;
                // formatText always holds at least the format label, so the IsNullOrEmpty check on it
                // below never skips; an empty Format still yields the label text.
                string formatText = Resources.TV_SID_FORMAT_COLON + " " + item.ItemData.Format;
                long size = item.ItemData.Size;
                Logger.E("[GridListDataBridge] FocusChange, item.ItemData.DisplayName= " + model.Title);
                Logger.E("[GridListDataBridge] FocusChange, 8 is folder, itemType= " + itemType);
                Logger.E("[GridListDataBridge] FocusChange, and item.ItemData.Data = Second = " + second);
                // Size text with its label is built for media files only; folders, products and
                // album items get none.
                if (itemType == (int)MUXPB.MediaItemType.Audio ||
                     itemType == (int)MUXPB.MediaItemType.Image ||
                     itemType == (int)MUXPB.MediaItemType.Video ||
                     itemType == (int)MUXPB.MediaItemType.Document ||
                     itemType == (int)MUXPB.MediaItemType.Recorded ||
                     itemType == (int)MUXPB.MediaItemType.All
                     )
                {
                    sizeText = Resources.TV_SID_SIZE_COLON + " " + MyContentsUtility.GetInstance().ConvertSizeToText(size);
                    Logger.E("[GridListDataBridge] FocusChange update footInfor strSize = " + sizeText);
                }

                // Date text is computed for folders as well as media files, so Recorded items also
                // get a date here, which they use later in their own layout.
                if (itemType == (int)MUXPB.MediaItemType.Folder ||
                    itemType == (int)MUXPB.MediaItemType.Audio ||
                     itemType == (int)MUXPB.MediaItemType.Image ||
                     itemType == (int)MUXPB.MediaItemType.Video ||
                     itemType == (int)MUXPB.MediaItemType.Document ||
                     itemType == (int)MUXPB.MediaItemType.Recorded ||
                     itemType == (int)MUXPB.MediaItemType.All
                     )
                {
                    int deviceType = LaunchParamters.GetInstance().DeviceType;
                    string deviceTypeString = Global.GetInstance().getDeviceTypeString(deviceType);
                    // A DLNA folder with a zero timestamp gets a null date, and the folder footer
                    // then shows no date line.
                    if (deviceTypeString == "DLNA" && itemType == (int)MUXPB.MediaItemType.Folder && second == 0)
                    {
                        dateText = null;
                        Logger.E("[GridListDataBridge] FocusChange, DLNA folder not display date");
                    }
                    else
                    {
                        // The seconds are added to the Unix epoch before converting to local time,
                        // so Date is treated as seconds since 1970 UTC and the footer shows local
                        // time with the zone offset in force on the item's date.
                        datatime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        Logger.E("[GridListDataBridge] FocusChange, datatime = " + datatime);
                        Logger.E("[GridListDataBridge] FocusChange, Second = " + second);
                        // For example, a Date of 3600 becomes one hour past the epoch in UTC
                        // before the local offset is applied.
                        datatime = datatime.AddSeconds(second);
                        Logger.E("[GridListDataBridge] FocusChange, datatime.AddSeconds(Second) = " + datatime);
                        datatime = datatime.ToLocalTime();
                        Logger.E("[GridListDataBridge] FocusChange, datatime.ToLocalTime() = " + datatime);
                        dateText = MyContentsUtility.GetInstance().GetDateText(datatime);
                    }

                    Logger.E("[GridListDataBridge] FocusChange, update footInfor  strData = " + dateText);         
                }

                // guideTag is sent as the edit guide message tag: "DIM" for folders and products,
                // "REC" or "RECORDING" for recordings, and empty for everything else.
                if (itemType == (int)MUXPB.MediaItemType.Product)
                {
                    guideTag = "DIM";
                }
                // A folder footer shows only its date in slot 1; size and format are left unset.
                if (itemType == (int)MUXPB.MediaItemType.Folder)
                {
                    model.inforText1 = dateText;
                    guideTag = "DIM";
                }
                // Recorded is left out of this set, so recordings use their own layout below
                // instead of size, format and date.
                if (itemType == (int)MUXPB.MediaItemType.Audio ||
                    itemType == (int)MUXPB.MediaItemType.Image ||
                    itemType == (int)MUXPB.MediaItemType.Video ||
                    itemType == (int)MUXPB.MediaItemType.Document ||
                    itemType == (int)MUXPB.MediaItemType.All
                    )
                {
                    // The size check only fails when sizeText is empty, which does not happen for
                    // these types because the size block above ran for all of them.
                    if (!string.IsNullOrEmpty(sizeText))
                    {
                        model.inforText1 = sizeText;
                    }
                    if (!string.IsNullOrEmpty(formatText))
                    {
                        model.inforText2 = formatText;
                    }
                    if (!string.IsNullOrEmpty(dateText))
                    {
                        model.inforText3 = dateText;
                    }

                }

                // Album entries show album, artist and genre in slots 1 to 3, and any slot whose
                // value is empty stays unset.
                if (itemType == (int)MUXPB.MediaItemType.AlbumItem)
                {
                    if (!string.IsNullOrEmpty(item.ItemData.Album))
                    {
                        model.inforText1 = item.ItemData.Album;
                    }

                    if (!string.IsNullOrEmpty(item.ItemData.Artist))
                    {
                        model.inforText2 = item.ItemData.Artist;
                    }

                    if (!string.IsNullOrEmpty(item.ItemData.Genre))
                    {
                        model.inforText3 = item.ItemData.Genre;
                    }

                }

                // A recording in progress gets "RECORDING" instead of "REC". Its layout is program
                // title, then date, then size, and size here drops the size label used for other
                // media.
                if (itemType == (int)MUXPB.MediaItemType.Recorded)
                {
                    guideTag = "REC";
                    if (item.ItemData.IsRecording)
                    {
                        guideTag = "RECORDING";
                    }
                    // Overwrites the labelled size text from earlier with the bare converted size.
                    sizeText = MyContentsUtility.GetInstance().ConvertSizeToText(size);
                    if (!string.IsNullOrEmpty(programTitle))
                    {
                        model.inforText1 = programTitle;
                    }
                    if (!string.IsNullOrEmpty(dateText))
                    {
                        model.inforText2 = dateText;
                    }
                    if (!string.IsNullOrEmpty(sizeText))
                    {
                        model.inforText3 = sizeText;
                    }
                }

                Logger.E("[GridListDataBridge] onFocus change ItemType:" + itemType);
                // Sent outside the try block, so an exception from a "SetFootviewModel" handler
                // leaves this method before the guide message and callback run.
                EventMediator.Trigger("SetFootviewModel", model);
                // A failing guide handler is logged and swallowed, so the focus callback below
                // still runs.
                try
                {
                    EventMediator.Trigger("EditUpdateGuideMsg", guideTag);
                }
                catch (Exception ex)
                {
                    Logger.E("[GridListDataBridge] FocusChange, error:" + ex.Message);
                }
                
                if (focusChange != null)
                {
                    focusChange(groupIndex,itemIndex);
                }
            }

        }

        /// <summary>
        /// Normal, focused and selected sizes are all 218 by 276, so changing focus or selection
        /// does not resize a cell.
        /// </summary>
        public override Size GetFocusedSize(int groupIndex, int itemIndex)
        {
            return new Size(218, 276, 0);
        }
        /// <summary>
        /// Returns null when the slot is empty or is not a ContentBaseModel. It also returns null
        /// when viewType matches no case, so the grid gets no view in those cases.
        /// </summary>
        public override View GetItemView(int groupIndex, int itemIndex)
        {

            Logger.E("[GridListDataBridge]GetItemView groupIndex = " + groupIndex + " itemIndex = " + itemIndex);
            Object data = GetData(itemIndex, groupIndex);
            if (data == null)
            {
                Logger.E("[GridListDataBridge]GetItemView data = " + data + " return");
                return null;
            }
            ContentBaseModel itemBase = data as ContentBaseModel;
            if (itemBase == null)
            {
                Logger.E("[GridListDataBridge]GetItemView itemBase is null return");
                return null;
            }
            else
            {
                Logger.E("[GridListDataBridge]GetItemView itemBase.IndexOfCsf = " + itemBase.IndexOfCsf + " itemBase.itemBase.Index = " + itemBase.IndexInList);
                Logger.E("[GridListDataBridge]GetItemView itemBase.DataFlag = " + itemBase.DataFlag);
                // An unloaded model still gets a thumbnail built from its placeholder data.
                // "GetItem" asks for the real data by the model's list index.
                if (!itemBase.DataFlag)
                {
                    Logger.E("GetItemView item.DataFlag == false");
                    EventMediator.Trigger("GetItem", itemBase.IndexInList);
                }
            }
            View itemView = null;
            switch (this.viewType)
            {
                case ((int)ContentViewType.All):
                    Logger.E("[GridListDataBridge] will create ALL itemView");
                    // Every type uses the same style name and passes edit type and edit mode, so
                    // the classes differ only in how they draw the item.
                    itemView = new AllContentThumbnailView(data, EditModeType, "customS01Style", EditMode);
                    break;
                case ((int)ContentViewType.Music):
                    Logger.E("[GridListDataBridge] will create MUSIC itemView");
                    itemView = new MusicContentThumbnailView(data, EditModeType, "customS01Style", EditMode);
                    break;
                case ((int)ContentViewType.Photo):
                    Logger.E("[GridListDataBridge] will create PHOTO itemView");
                    itemView = new PhotoContentThumbnailView(data, EditModeType, "customS01Style", EditMode);
                    break;
                case ((int)ContentViewType.Video):
                    Logger.E("[GridListDataBridge] will create VIDEO itemView");
                    itemView = new VideoContentThumbnailView(data, EditModeType, "customS01Style", EditMode);
                    break;
                case ((int)ContentViewType.Record):
                    Logger.E("[GridListDataBridge] will create  RECORD itemView");
                    itemView = new RecordContentThumbnailView(data, EditModeType, "customS01Style", EditMode);
                    break;
                default:
                    break;
            }
            return itemView;
        }

        public override Size GetNormalSize(int groupIndex, int itemIndex)
        {
            return new Size(218, 276, 0);
        }

        public override Size GetSelectedSize(int groupIndex, int itemIndex)
        {
            return new Size(218, 276, 0);
        }

        /// <summary>
        /// Calls UnloadItem before Dispose so the thumbnail can release its content while still
        /// valid. Views that are not ThumbnailView are left untouched.
        /// </summary>
        private void disposeItemView(View view)
        {
            Logger.E("[GridListDataBridge] disposeItemView");
            ThumbnailView itemView = view as ThumbnailView;
            if (itemView != null)
            {
                itemView.UnloadItem();
                itemView.Dispose();
                itemView = null;
            }
        }

        public override void UnloadItem(int groupIndex, int itemIndex, View view)
        {
            Logger.E("[GridListDataBridge] UnloadItem");
            disposeItemView(view);
        }

        /// <summary>
        /// The viewType parameter is ignored; disposal is the same for every type.
        /// </summary>
        public override void UnloadItemByViewType(int viewType, View view)
        {
            Logger.E("[GridListDataBridge] UnloadItemByViewType");
            disposeItemView(view);
        }

        /// <summary>
        /// Refreshes a reused thumbnail for a new slot. It does nothing when the view is not a
        /// ThumbnailView or the slot holds no ContentBaseModel.
        /// </summary>
        public override void UpdateItem(int groupIndex, int itemIndex, View view)
        {
            Logger.E("[GridListDataBridge] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex);
            if (view == null)
            {
                Logger.E("[GridListDataBridge] UpdateItem  view == null");
                return;
            }

            ThumbnailView itemView = view as ThumbnailView;
            if (itemView == null)
            {
                Logger.E("[GridListDataBridge] UpdateItem  itemView is null, return");
                return;
            }

            Object data = GetData(itemIndex, groupIndex);

            if (data == null)
            {
                Logger.E("[GridListDataBridge]UpdateItem data = " + data + " return");
                return;
            }
            ContentBaseModel itemBase = data as ContentBaseModel;
            if (itemBase == null)
            {
                Logger.E("[GridListDataBridge]UpdateItem itemBase is null return");
                return;
            }
            int itemType = itemBase.MediaItemType;
            Logger.E("[GridListDataBridge]UpdateItem itemType " + itemType);
            // Folders and products keep whatever opacity they already have. All other types have
            // their opacity reset before the view reloads from this bridge.
            if (itemType != (int)MUXPB.MediaItemType.Folder && itemType != (int)MUXPB.MediaItemType.Product)
            {
                itemView.ResetOpacity();
            }
            // Passes the bridge itself so the thumbnail can fetch its own data by group and item
            // index.
            itemView.UpdateItem(this, groupIndex, itemIndex, EditModeType, EditMode);
        }

        /// <summary>
        /// Builds a new label each call. It returns null when there are no titles or groupIndex is
        /// past the end; a negative index is not checked and would throw when the list is indexed.
        /// </summary>
        public override View GetGroupTitleView(int groupIndex)
        {
            if (groupTitleList == null)
            {
                Logger.E("[GridListDataBridge] GetGroupTitleView  groupTitleList is null, return");
                return null;
            }
            int groupCount = groupTitleList.Count;
            Logger.E("[GridListDataBridge] GetGroupTitleView  groupCount:" + groupCount);
            if (groupCount <= 0)
            {
                return null;
            }
            if (groupIndex >= groupCount)
            {
                Logger.E("[GridListDataBridge] GetGroupTitleView  groupIndex >= groupTitleList.Count, return");
                return null;
            }
            Logger.E("[GridListDataBridge] GetGroupTitleView  groupIndex:" + groupIndex);
            // The cast sits outside the try blocks, so an element that is not a ContentGroupModel
            // throws to the caller.
            ContentGroupModel item = (ContentGroupModel)groupTitleList[groupIndex];

            SAFTextLabel title = new SAFTextLabel();
            try
            {
                title.Name = "GroupTitle" + groupIndex;
            }
            catch (Exception e)
            {
                Logger.E(" group title name e: " + e.Message);
            }
            string str;
            try
            {
                // For channel sorting the header reads the capitalised channel label, a space and
                // the title; an empty title becomes a single space with the default font and
                // colour.
                if (sortType == "CATEGORY-FOLDER-CHANNEL_NUM")
                {
                    Logger.E("getGroups itemModel.Title: " + groupIndex + item.Title + "title");
                    str = item.Title;
                    if (str == "")
                        title.Text = " ";
                    else
                    {
                        Logger.E("[GridListDataBridge] addGroupTitle str = " + str);
                        str = Resources.COM_TV_SID_CH_CAPITAL + " " + str;
                        Logger.E("[GridListDataBridge] addGroupTitle add CH str = " + str);
                        title.Text = str;
                        title.FontFamily = "QuavilorOneUI_400 30px";
                        title.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                    }
                }
                else
                {
                    Logger.E("getGroups groupIndex: " + groupIndex + " Title: " + item.Title);
                    str = item.Title;
                    if (str == "")
                        title.Text = " ";
                    else
                    {
                        // The title must be exactly eight digits in yyyyMMdd order. Any other text
                        // throws, and the catch below leaves the header empty.
                        DateTime date = DateTime.ParseExact(str, "yyyyMMdd", CultureInfo.CurrentCulture);
                        title.Text = MyContentsUtility.GetInstance().GetDateText(date);
                        title.FontFamily = "QuavilorOneUI_400 30px";
                        title.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                        Logger.E("[GridListView] Text = " + title.Text);

                    }
                }
            }
            catch (Exception e)
            {
                Logger.E("getGroups time error: " + e.Message);
                title.Text = "";
            }
            // Applied to every header after the text is chosen, including the blank and error
            // cases that skip the font and colour settings.
            title.PointSize = (float)30.0;
            title.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            title.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            Logger.E("getGroups groupTitle:" + item.Title);
            return title;
        }

        /// <summary>
        /// Tests the handle through its boolean conversion before disposing it, so a null or empty
        /// handle is skipped.
        /// </summary>
        public override void RemoveGroupTitleView(int groupIndex, View groupTitle)
        {
            Logger.E("GridListDataBridge RemoveGroupTitleView  groupIndex:" + groupIndex);
            if (groupTitle)
            {
                groupTitle.Dispose();
            }
        }
    }
}
