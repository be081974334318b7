/*
 * Adapts media content models to a NUI grid view: it builds one thumbnail view per item, a text
 * label per group title, and reports the same fixed size for every item state. When an item gains
 * focus, it builds a FootModel of info text from the item's MediaItemType and sends it through
 * EventMediator. It then sends a guide message string and calls an optional registered callback.
 * The edit-mode flag and type are given to each thumbnail when it is created and again in
 * UpdateItem, so changes to them reach only views built or refreshed afterwards. Thumbnail and
 * group-title views handed back by the grid are disposed here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Settings;
namespace org.tizen.mycontents
{
public class GridListDataBridge : GridBridge
{
    /// <summary>
    /// Selects which thumbnail class GetItemView constructs; a value outside 0 to 4 makes
    /// GetItemView return null for every item.
    /// </summary>
    private int viewType = 0;

    /// <summary>
    /// Changing this does not touch existing thumbnails; the value reaches views only through
    /// GetItemView and UpdateItem.
    /// </summary>
    public int EditModeType
    {
        get => editModeType;
        set => editModeType = value;
    }

    /// <summary>
    /// Optional callback invoked at the end of a focus gain, after the footer and guide message
    /// events are sent.
    /// </summary>
    private GridViewFocusChage focusChange;
    /// <summary>
    /// Holds ContentGroupModel entries indexed by group; GetGroupTitleView casts each entry to that
    /// type.
    /// </summary>
    private List<object> groupTitleList = null;
    private string sortType = null;
    private bool editMode = false;
    private int editModeType = -1;
    /// <summary>
    /// RGBA components returned by GetColor, read in order as the four arguments of the group
    /// title's text color.
    /// </summary>
    private float[] color = new float[4];

    public bool EditMode
    {
        get { return editMode; }
        set { editMode = value; }
    }

    /// <summary>
    /// Takes items already split into groups; the base class receives the nested list, while the
    /// group titles are kept here for GetGroupTitleView.
    /// </summary>
    public GridListDataBridge(List<List<object>> objects, List<object> groupTitle, int viewType, string sortType, bool isInEdit, int editType) : base(objects)
    {
        this.viewType = viewType;
        editMode = isInEdit;
        editModeType = editType;
        groupTitleList = groupTitle;
        this.sortType = sortType;
        // The title color is chosen once per bridge, so a later change to the high-contrast
        // setting is seen only by a newly created bridge.
        if (Utility.GetInstance().Ishightcontrast)
        {
            color = Utility.GetInstance().GetColor("#FFFFFF", 255);
        }
        else
        {
            color = Utility.GetInstance().GetColor("#262626", 255);
        }
    }
    /// <summary>
    /// Same setup as the grouped overload, but the items are passed to the base class as one flat
    /// list.
    /// </summary>
    public GridListDataBridge(List<object> objects, List<object> groupTitle, int viewType, string sortType, bool isInEdit, int editType) : base(objects)
    {
        this.viewType = viewType;
        editMode = isInEdit;
        editModeType = editType;
        groupTitleList = groupTitle;
        this.sortType = sortType;
        Logger.E("GridListDataBridge");
        if (Utility.GetInstance().Ishightcontrast)
        {
            color = Utility.GetInstance().GetColor("#FFFFFF", 255);
        }
        else
        {
            color = Utility.GetInstance().GetColor("#262626", 255);
        }
    }

    public void SetFocusChangeEvent(GridViewFocusChage focusChange)
    {
        this.focusChange = focusChange;
    }

    public void UnSetFocusChangeEvent()
    {
        this.focusChange = null;
    }

    /// <summary>
    /// The focused flag is always copied to a ThumbnailView, but the footer, guide message and
    /// callback are produced only on focus gain. Losing focus sends no events.
    /// </summary>
    public override void FocusChange(int groupIndex, int itemIndex, View view, bool FlagFocused, bool bSelected = false)
    {
        Logger.E("GridListDataBridge FocusChange");
        var itemView = view as ThumbnailView;
        if (itemView != null)
        {
            itemView.StateFocused = FlagFocused;
            Logger.E("[GridListDataBridge]FocusChange itemView is not null");
        }

        if (FlagFocused)
        {
            Logger.E("GridListDataBridge onFocus change index:" + itemIndex);
            // GetData takes the item index first and the group index second, the reverse of this
            // method's parameters.
            var item = (ContentBaseModel)GetData(itemIndex, groupIndex);
            // An item whose DataFlag is false is still waiting for its data. Returning here sends
            // no footer event and also skips the focus callback.
            if (item == null || !item.DataFlag)
            {
                Logger.E("[GridListDataBridge] item is null, return");
                return;
            }
            var foot = new FootModel();
            foot.ItemType = item.ItemData.MediaItemType;
            foot.Title = item.ItemData.DisplayName;
            foot.IncompleteReason = item.ItemData.IncompleteReason;
            int itemType = item.ItemData.MediaItemType;
            // Data holds a count of seconds since the Unix epoch and becomes the date text below.
            double itemSeconds = item.ItemData.Data;
            string inforText2 = "";
            string strSize = "";
            string strData = "";
            string strChannelNumber = item.ItemData.ProgramTitle;
            // The format label prefix is always attached, so this string is never empty even when
            // Format is blank.
            string strResolution = TextResources.TextResources.Resources.TV_SID_FORMAT_COLON + " " +item.ItemData.Format;
            long size = item.ItemData.Size;
            Logger.E("[GridListDataBridge] FocusChange, item.ItemData.DisplayName= " + foot.Title);
            Logger.E("[GridListDataBridge] FocusChange, 8 is folder, itemType= " + itemType);
            Logger.E("[GridListDataBridge] FocusChange, and item.ItemData.Data = Second = " + itemSeconds);
            // Size text carries the size label prefix. Type 3 computes its own size text later
            // without the prefix, which replaces this value.
            if ((itemType == 1) || (itemType == 7) || (itemType == 6) || (itemType == 4) || (itemType == 0) || (itemType == 3))
            {
                strSize = TextResources.TextResources.Resources.TV_SID_SIZE_COLON +' '+ Utility.GetInstance().ConvertSizeToText(size);
                Logger.E("[GridListDataBridge] FocusChange update footInfor strSize = " + strSize);
            }
            // Date text is computed for the same types as size text, plus type 8.
            if ((itemType == 8) || (itemType == 1) || (itemType == 7) || (itemType == 6) || (itemType == 4) || (itemType == 0) || (itemType == 3))
            {
                int deviceType = LaunchParamters.GetInstance().DeviceType;
                string connectionType = Global.GetInstance().getDeviceTypeString(deviceType);
                // For a DLNA device, a type 8 item with zero seconds gets no date, so its footer
                // shows a null inforText1 instead of the epoch date.
                if (connectionType == "DLNA" && itemType == 8 && itemSeconds == 0)
                {
                    /* DLNA */
                    strData = null;
                    Logger.E("[GridListDataBridge] FocusChange, DLNA folder not display date");
                }
                else
                {
                    // The date is built by adding the item's seconds to the Unix epoch (UTC) and
                    // then converting it to local time. With itemSeconds = 86400, the result is one
                    // day after the epoch, shifted by the zone offset in force on that date.
                    DateTime dataTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    Logger.E("[GridListDataBridge] FocusChange, datatime = " + dataTime);
                    Logger.E("[GridListDataBridge] FocusChange, Second = " + itemSeconds);
                    dataTime = dataTime.AddSeconds(itemSeconds);
                    Logger.E("[GridListDataBridge] FocusChange, datatime.AddSeconds(Second) = " + dataTime);
                    dataTime = dataTime.ToLocalTime();
                    Logger.E("[GridListDataBridge] FocusChange, datatime.ToLocalTime() = " + dataTime);
                    strData = Utility.GetInstance().GetDateText(dataTime);
                }
                Logger.E("[GridListDataBridge] FocusChange, update footInfor  strData = " + strData);
            }

            // inforText2 here is the local guide message sent as EditUpdateGuideMsg, not the
            // footer's inforText2 field.
            if (itemType == 10)
            {
                inforText2 = "DIM";
            }
            // Type 8 shows only the date in the first footer line, and its guide message is the
            // same as for type 10.
            if (itemType == 8)
            {
                foot.inforText1 = strData;
                inforText2 = "DIM";
            }
            // Types 0, 1, 4, 6 and 7 fill the footer with size, format and date in that order.
            // Type 3 is handled on its own further down.
            if ((itemType == 1) || (itemType == 7) || (itemType == 6) || (itemType == 4) || (itemType == 0))
            {
                if (!string.IsNullOrEmpty(strSize))
                {
                    foot.inforText1 = strSize;
                }
                // This is always true because strResolution includes a label prefix, so these
                // types always get a format line.
                if (!string.IsNullOrEmpty(strResolution))
                {
                    foot.inforText2 = strResolution;
                }
                if (!string.IsNullOrEmpty(strData))
                {
                    foot.inforText3 = strData;
                }
            }
            // Type 2 shows album, artist and genre, and each line is left unset when its field is
            // null or empty.
            if (itemType == 2)
            {
                if (!string.IsNullOrEmpty(item.ItemData.Album))
                {
                    foot.inforText1 = item.ItemData.Album;
                }
                if (!string.IsNullOrEmpty(item.ItemData.Artist))
                {
                    foot.inforText2 = item.ItemData.Artist;
                }
                if (!string.IsNullOrEmpty(item.ItemData.Genre))
                {
                    foot.inforText3 = item.ItemData.Genre;
                }
            }
            // Type 3 picks a guide message from its recording state. Its footer shows the program
            // title, then the date, then the size without a label.
            if (itemType == 3)
            {
                inforText2 = "REC";
                if (item.ItemData.IsRecording)
                {
                    inforText2 = "RECORDING";
                }
                strSize = Utility.GetInstance().ConvertSizeToText(size);
                if (!string.IsNullOrEmpty(strChannelNumber))
                {
                    foot.inforText1 = strChannelNumber;
                }
                if (!string.IsNullOrEmpty(strData))
                {
                    foot.inforText2 = strData;
                }
                if (!string.IsNullOrEmpty(strSize))
                {
                    foot.inforText3 = strSize;
                }
            }
            Logger.E("[GridListDataBridge] onFocus change ItemType:" + itemType);
            // The footer is sent before the guide message so that an exception from the guide
            // handler, which is caught below, cannot stop the footer update.
            EventMediator.Trigger("SetFootviewModel", foot);
            try
            {
                EventMediator.Trigger("EditUpdateGuideMsg", inforText2);
            }
            catch (Exception ex)
            {
                Logger.E("[GridListDataBridge] FocusChange, error:" + ex.Message);
            }
            if (focusChange != null)
            {
                focusChange(groupIndex, itemIndex);
            }
        }
    }

    /// <summary>
    /// Focused, normal and selected sizes are identical, so a change of item state never resizes
    /// the item.
    /// </summary>
    public override Size GetFocusedSize(int groupIndex, int itemIndex)
    {
        Size size = new Size(218, 276, 0);
        return size;
    }

    public override View GetItemView(int groupIndex, int itemIndex)
    {
        Logger.E("[GridListDataBridge]GetItemView groupIndex = " + groupIndex + " itemIndex = " + itemIndex);
        // Same argument order as in FocusChange: item index first, then group index.
        object item = GetData(itemIndex, groupIndex);

        if (item == null)
        {
            Logger.E("[GridListDataBridge]GetItemView data = " + item + " return");
            return null;
        }

        ContentBaseModel itemBase = item as ContentBaseModel;
        if (itemBase == null)
        {
            Logger.E("[GridListDataBridge]GetItemView itemBase is null return");
            return null;
        }

        Logger.E("[GridListDataBridge]GetItemView itemBase.IndexOfCsf = " + itemBase.IndexOfCsf + " itemBase.itemBase.Index = " + itemBase.IndexInList);
        Logger.E("[GridListDataBridge]GetItemView itemBase.DataFlag = " + itemBase.DataFlag);
        // An item that is not loaded yet triggers a GetItem request for its list index, but a view
        // is still built from the placeholder data.
        if (!itemBase.DataFlag)
        {
            Logger.E("GetItemView item.DataFlag == false");
            EventMediator.Trigger("GetItem", itemBase.IndexInList);
        }

        View itemView = null;

        // A viewType with no case leaves itemView null, and the grid receives no view for the
        // item.
        switch (viewType)
        {
            case 0:
                Logger.E("[GridListDataBridge] will create ALL itemView");
                itemView = new AllContentThumbnailView(item, editModeType, editMode);
                break;
            case 3:
                Logger.E("[GridListDataBridge] will create MUSIC itemView");
                itemView = new MusicContentThumbnailView(item, editModeType, editMode);
                break;
            case 2:
                Logger.E("[GridListDataBridge] will create PHOTO itemView");
                itemView = new PhotoContentThumbnailView(item, editModeType, editMode);
                break;
            case 1:
                Logger.E("[GridListDataBridge] will create VIDEO itemView");
                itemView = new VideoContentThumbnailView(item, editModeType, editMode);
                break;
            case 4:
                Logger.E("[GridListDataBridge] will create  RECORD itemView");
                itemView = new RecordContentThumbnailView(item, editModeType, editMode);
                break;
        }
        return itemView;
    }

    public override Size GetNormalSize(int groupIndex, int itemIndex)
    {
        Size size = new Size(218, 276, 0);
        return size;
    }

    public override Size GetSelectedSize(int groupIndex, int itemIndex)
    {
        Size size = new Size(218, 276, 0);
        return size;
    }

    /// <summary>
    /// Views that are not ThumbnailView are left untouched. A thumbnail first releases its content
    /// through UnloadItem and is then disposed.
    /// </summary>
    public override void UnloadItem(int groupIndex, int itemIndex, View view)
    {
        Logger.E("[GridListDataBridge] UnloadItem");
        var itemView = view as ThumbnailView;
        if (itemView != null)
        {
            itemView.UnloadItem();
            itemView.Dispose();
            itemView = null;
        }
    }

    /// <summary>
    /// The viewType argument is not used; disposal works as in UnloadItem.
    /// </summary>
    public override void UnloadItemByViewType(int viewType, View view)
    {
        Logger.E("[GridListDataBridge] UnloadItemByViewType");
        var itemView = view as ThumbnailView;
        if (itemView != null)
        {
            itemView.UnloadItem();
            itemView.Dispose();
            itemView = null;
        }
    }

    public override void UpdateItem(int groupIndex, int itemIndex, View view)
    {
        Logger.E("[GridListDataBridge] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex);
        if (view == null)
        {
            Logger.E("[GridListDataBridge] UpdateItem  view == null");
            return;
        }
        var itemView = view as ThumbnailView;
        if (itemView == null)
        {
            Logger.E("[GridListDataBridge] UpdateItem  itemView is null, return");
            return;
        }

        // Opacity is reset before the view is rebound, because a recycled view may still carry the
        // opacity of its previous item. The bridge passes itself so the view can read the new
        // item's data.
        itemView.ResetOpacity();
        itemView.UpdateItem(this, groupIndex, itemIndex, editModeType, EditMode);
    }

    /// <summary>
    /// Returns null when there are no titles or when groupIndex is past the end of the list. Each
    /// call creates a new label, which RemoveGroupTitleView later disposes.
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
        ContentGroupModel itemModel = (ContentGroupModel)groupTitleList[groupIndex];
        TextLabel textLabel = new TextLabel();

        try
        {
            textLabel.Name = "GroupTitle" + groupIndex;
        }
        catch (Exception ex)
        {
            Logger.E(" group title name e: " + ex.Message);
        }
        try
        {
            // With channel-number sorting, a title gets the channel prefix. In every other sort,
            // the title must be an eight-digit yyyyMMdd string, which is shown as formatted date
            // text.
            if (sortType == "CATEGORY-FOLDER-CHANNEL_NUM")
            {
                Logger.E("getGroups itemModel.Title: " + groupIndex + itemModel.Title + "title");
                string strTitle = itemModel.Title;
                // An empty title is shown as a single space. Font and color are set only for
                // titles that are not empty.
                if (strTitle == "")
                {
                    textLabel.Text = " ";
                }
                else
                {
                    Logger.E("[GridListDataBridge] addGroupTitle str = " + strTitle);
                    strTitle = TextResources.TextResources.Resources.COM_TV_SID_CH_CAPITAL + " " + strTitle;
                    Logger.E("[GridListDataBridge] addGroupTitle add CH str = " + strTitle);
                    textLabel.Text = strTitle;
                    textLabel.FontFamily = "QuavilorOneUI_400 30px";
                    textLabel.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                }
            }
            else
            {
                Logger.E("getGroups groupIndex: " + groupIndex + " Title: " + itemModel.Title);
                string strTitle = itemModel.Title;
                if (strTitle == "")
                {
                    textLabel.Text = " ";
                }
                else
                {
                    // A title that does not match yyyyMMdd throws here. The catch below then
                    // clears the label text, so the group shows no title.
                    DateTime dateTime = DateTime.ParseExact(strTitle, "yyyyMMdd", CultureInfo.CurrentCulture);
                    textLabel.Text = Utility.GetInstance().GetDateText(dateTime);
                    textLabel.FontFamily = "QuavilorOneUI_400 30px";
                    textLabel.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                    Logger.E("[GridListView] Text = " + textLabel.Text);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.E("getGroups time error: " + ex.Message);
            textLabel.Text = "";
        }
        // Size and resize policy are set after the try block, so they apply to every label,
        // including empty and failed ones.
        textLabel.PointSize = 30;
        textLabel.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
        textLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
        Logger.E("getGroups groupTitle:" + itemModel.Title);
        return textLabel;
    }

    public override void RemoveGroupTitleView(int groupIndex, View groupTitle)
    {
        Logger.E("GridListDataBridge RemoveGroupTitleView  groupIndex:" + groupIndex);
        // This uses NUI's boolean conversion of the handle, so Dispose is skipped when the title
        // view is null.
        if (groupTitle)
        {
            groupTitle.Dispose();
        }
    }
}
}
