/*
 * Drives one content browser screen. It loads a folder's items through the view model, shows them
 * in a grouped grid and reacts to focus, key, edit-mode, thumbnail and voice-navigation events
 * arriving through EventMediator. The constructor subscribes every handler and DestroyView removes
 * the same set, while RenderView wires the main-view parts and calls the overridable
 * MakeDataSource. When "ContentDataReady" arrives, onContentDataReady builds the cumulative group
 * table (groupBorder), asks the overridable createGridlist for a grid or shows a no-content label,
 * and later handlers use that table to convert between flat indices and (group, index) pairs.
 * Folder navigation keeps the Global path and media-id stacks in step, and playback hands a JSON
 * parameter set to a separate player app or the in-app music view.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using MyContents.Common;
using MyContents.Mainview;
using MyContents.Browser;
using MyContents.Musicplayer;
using LitJson;
using TextResources;
using Tizen.Applications;
using Tizen.TV.Service.Seal;
namespace MyContents.Browser
{
    /// <summary>
    /// Implements the IBaseView lifecycle (RenderView, ShowView, HideView, ResumeView, PauseView,
    /// DestroyView); subclasses supply the data request and the grid widget by overriding
    /// MakeDataSource, createGridlist and getThumbnailSavePath.
    /// </summary>
    public class ContentViewBase : IBaseView
    {
        /// <summary>
        /// Set in RenderView from the Global main view; the request helpers call showLoading on it,
        /// so RenderView has to run before any data request.
        /// </summary>
        protected MainView mainView;
        /// <summary>
        /// Footer with the filter, sort and option buttons; onEnterUhd and onExitUhd hide, show and
        /// reposition these buttons, and setFocusRule links them to the grid.
        /// </summary>
        protected FootView footView;
        /// <summary>
        /// Owns the item list, the group list, the selection state and the thumbnail requests;
        /// every flat index used in this class is an index into its data list.
        /// </summary>
        protected ContentViewModel contentViewModel;
        /// <summary>
        /// Replaced by a fresh lookup in setFocusRule for SmartView sources before its tab is
        /// linked above the grid.
        /// </summary>
        protected SmartView SmartView;
        /// <summary>
        /// Content type string such as "CONTENT-FOLDER" or "CONTENT-MUSIC"; this class never
        /// assigns it, but createNoContent, playVoiceGuide and onFolderThumbDone call Equals on it,
        /// so it has to be set before those run.
        /// </summary>
        protected string contentType;

        /// <summary>
        /// Container that createNoContent adds the no-content label to; taken from the main view in
        /// RenderView.
        /// </summary>
        protected Tizen.NUI.BaseComponents.View parentView = null;
        /// <summary>
        /// Grid widget built by the createGridlist override; it stays null until the first
        /// non-empty data arrives, and removeGridlist only hides it.
        /// </summary>
        protected GridListView gridListView = null;
        /// <summary>
        /// Stays "" unless the constructor finds a USB or USB PVR device; it is appended to the
        /// thumbnail base path and sent as device_id in predecode bundles.
        /// </summary>
        protected string storageId = "";
        protected int deviceType = 1;

        /// <summary>
        /// The default is replaced in the constructor by Global CurrentPath; RenderView and
        /// onEnterPtPFolder pass this field, not CurrentPath, to MakeDataSource.
        /// </summary>
        protected string path = "/opt/media/USBDriveA";

        /// <summary>
        /// True between enterEdit and exitEdit; while set, presses select items instead of opening
        /// or playing them, and no predecode timers are started.
        /// </summary>
        protected bool isInEdit = false;
        /// <summary>
        /// Content id that setGridListFocus turns back into a focus position after a reload; set by
        /// backFolder, the partial-list reload and onResumeFromPlayer, and cleared once it has been
        /// used.
        /// </summary>
        protected string lastFolderId = "";
        /// <summary>
        /// Mirrors Global UHDFlag when a "UHD Content" folder on a UHD device is entered or left;
        /// requestUSBData reads the Global flag.
        /// </summary>
        protected bool UHDContentFolder = false;
        /// <summary>
        /// Only compared against "CONTENTS" in onAddNewRecording to decide whether a new recording
        /// triggers a refresh.
        /// </summary>
        protected string currentFolderName = "";
        /// <summary>
        /// -1 outside edit mode; inside it holds the value passed to enterEdit, which getEditType
        /// maps as 0 play selected, 1 send to USB and 2 delete.
        /// </summary>
        protected int editType = -1;

        /// <summary>
        /// Running totals of group sizes built by genGroupBorder: group sizes 3, 4 and 2 give [3,
        /// 7, 9], so group g covers flat indices from groupBorder[g-1] up to groupBorder[g]-1.
        /// </summary>
        private int[] groupBorder = null;

        /// <summary>
        /// Single-shot timers armed on each focus move; the delay lets fast scrolling pass before a
        /// background decode is requested, and stopPredecodeTimer disposes all three.
        /// </summary>
        private Timer timerForVideoPredecode;
        private Timer timerForPhoto;
        private Timer timerForMusic;
        /// <summary>
        /// Edit-mode panel fetched from the main view in RenderView.
        /// </summary>
        private EditModeView editModeView;

        /// <summary>
        /// Item under grid focus, set only by gridViewFocusChange; item press, long-press delete,
        /// the predecode callbacks and the partial-list reload all act on it.
        /// </summary>
        private ContentBaseModel focusedItem;

        /// <summary>
        /// Sum of ContentModel.Size over the checked items; selectItems adds and subtracts,
        /// select-all replaces it with the view model's total and deselect-all zeroes it.
        /// </summary>
        private long selTotalSize = 0;
        private SAFTextLabel noContentTxt;
        /// <summary>
        /// Maps the handle string returned by requestFolderThumbnail to the folder's flat index, so
        /// that onFolderThumbDone can find which grid cell its result belongs to.
        /// </summary>
        private Dictionary<string, int> folderThumbnailHandle = new Dictionary<string, int>();
        /// <summary>
        /// Last text built for speech; the voice-guide methods reuse the field, so a failed build
        /// can replay the previous text.
        /// </summary>
        private string voiceText = "";
        /// <summary>
        /// True from enterEdit until the first focus announcement in edit mode, which alone adds
        /// the edit action name and item count.
        /// </summary>
        private bool firstEnterEdit = true;
        /// <summary>
        /// Set when removeGridlist hides the grid and cleared when a new grid is created;
        /// onResumeFromPlayer does not re-show a grid that is marked this way.
        /// </summary>
        private bool gridListReadyToDestroy = false;
        /// <summary>
        /// Previous focus position, -1 before any focus; the voice guides speak a group title only
        /// when the group differs from this one.
        /// </summary>
        private int lastGroup = -1;
        private int lastIndex = -1;

        /// <summary>
        /// Three-second timer that clears Global BlockFlag after a non-music launch.
        /// </summary>
        private Timer timerBlockFlag;

        private string devicePath;
        /// <summary>
        /// Refreshed by updateSelectItems from the view model; in delete mode
        /// checkAllItemIsUnableToselect counts these items as unselectable.
        /// </summary>
        private int recordingCount = 0;
        /// <summary>
        /// Device model for the current mount path; enterFolder and backFolder check its Uhd flag
        /// together with the folder name "UHD Content".
        /// </summary>
        private DeviceModel device;
        /// <summary>
        /// Makes the first root-level announcement (in playVoiceGuide or createNoContent) include
        /// the device type and name and send the EV001 KPI event; setFirstEnterFlag rearms it.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// Makes the first announcement inside a folder include the folder name and item count;
        /// rearmed together with firstEnter.
        /// </summary>
        private bool firstEnterFolder = true;
        /// <summary>
        /// Only written by setChangeTypeFlag and logged in playVoiceGuide.
        /// </summary>
        private bool ChangeType = false;

        /// <summary>
        /// Created in onResumeFromPlayer; the music predecode and cancel calls go through it, and
        /// the null check in cancelDecodeMusic covers the time before it exists.
        /// </summary>
        private SealApi sealAPI = null;
        /// <summary>
        /// Scratch RGBA buffer filled by MyContentsUtility.GetColor and read as four Color
        /// components.
        /// </summary>
        private float[] color = new float[4];

        /// <summary>
        /// Reads the current path, resolves the USB storage id and subscribes every handler; each
        /// On below has a matching Remove in DestroyView, so any new subscription needs both.
        /// </summary>
        public ContentViewBase()
        {
            Logger.E("ContentViewBase new cotnent type:" + contentType);
            contentViewModel = new ContentViewModel();
            // The path comes from shared Global state, so a view built for a subfolder starts
            // there rather than at the default mount point.
            path = Global.GetInstance().CurrentPath;
            try
            {
                // Only USB and USB PVR devices have a storage id; for every other source storageId
                // stays "", and a failed lookup is only logged so construction still finishes.
                if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)
                {
                    storageId = DeviceProvider.GetInstance().GetStorageId(path);

                }

            }
            catch (Exception e)
            {
                Logger.E("ContentViewBase new  error: " + e.Message);
            }
            EventMediator.On("ContentDataReady", onContentDataReady);
            EventMediator.On("EnterPtpFolder", onEnterPtPFolder);
            EventMediator.On("RequstThumbnail", onRequestThumbnail);
            EventMediator.On("RequstFolderThumbnail", OnRequestFolderThumbnail);
            EventMediator.On("ThumbnailDone", onThumbnailDone);
            EventMediator.On("SortChange", onSortIndex);
            EventMediator.On("GridListViewItemPress", onItemPress);
            EventMediator.On("LongPressDelete", onLongViewDeletePress);
            // Both the grid's return key and the footer's return action go to onReturn, so back
            // behaves the same from either place.
            EventMediator.On("GridListViewReturnKey", onReturn);
            EventMediator.On("GridListViewPlaykey", onPlayKey);
            EventMediator.On("EnterMultiSelection", enterEdit);
            EventMediator.On("ExitMultiSelection", exitEdit);
            EventMediator.On("FootviewReturn", onReturn);
            EventMediator.On("PlaySelected", onPlaySelected);
            EventMediator.On("SelectAll", onSelectAll);
            EventMediator.On("DeleteSelected", onDeleteSelected);
            EventMediator.On("DeleteUpdate", onDeleteUpdate);
            EventMediator.On("SendToUSB", onSend);
            EventMediator.On("Refresh", onRefresh);
            EventMediator.On("EnterUhd", onEnterUhd);
            EventMediator.On("ExitUhd", onExitUhd);
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.On("GetItem", onGetItem);
            EventMediator.On("ResumeFromPlayer", onResumeFromPlayer);

            // voice navigation
            EventMediator.On("GridViewVoiceNaviCmd", onProcessVoiceNavCmd);
            EventMediator.On("VoiceNavigationKeyOneToNine", onVoiceNavigationKeyOneToNine);
            EventMediator.On("VoiceNavigation", onVoiceNavigation);

            EventMediator.On("AddNewRecording", onAddNewRecording);
            Logger.E("ContentViewBase new end ");
        }

        /// <summary>
        /// Asks the view model for the item at the given flat index; the result is not used here,
        /// and a payload that is not a boxed int fails the cast.
        /// </summary>
        private void onGetItem(object o)
        {
            Logger.E("ContentviewBase onGetItem");
            int index = 0;
            if (o == null)
            {
                Logger.E("onGetItem o is null ");
                return;
            }
            index = (int)o;
            Logger.E("onGetItem index : " + index);
            contentViewModel.GetItem(index);
        }

        /// <summary>
        /// Recolors an existing no-content label when the high-contrast setting changes: white at
        /// full alpha in high contrast, otherwise #262626 with alpha 230.
        /// </summary>
        private void onHighcontrastChange(object o)
        {
            if (noContentTxt != null)
            {
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    float[] color = new float[4];
                    color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                    noContentTxt.TextColor = new Color(color[0], color[1], color[2], color[3]);

                }
                else
                {
                    color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                    noContentTxt.TextColor = new Color(color[0], color[1], color[2], color[3]);

                }
            }
        }

        /// <summary>
        /// Fires once, 500 ms after focus lands on a video; returning false stops the NUI timer
        /// from repeating. gridViewFocusChange stops old timers before it assigns focusedItem, so
        /// focusedItem is the item that armed this timer.
        /// </summary>
        private bool timerCallback(object timer, EventArgs eventArgs)
        {
            Logger.E("[ContentViewBase] preDecodeVideo timerCallback title:" + focusedItem.ItemData.DisplayName);
            try
            {
                // A predecode request is sent only while the state machine still reports Browser,
                // so a player that opened during the delay gets no stray request.
                if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.Browser)
                {
                    preDecodeVideo(focusedItem);
                }

            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] preDecodeVideo error: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Photo variant of timerCallback with the same single-shot and Browser-status rules.
        /// </summary>
        private bool photoTimerCallback(object timer, EventArgs eventArgs)
        {
            Logger.E("[ContentViewBase] preDecodePhoto photoTimerCallback title:" + focusedItem.ItemData.DisplayName);
            try
            {
                if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.Browser)
                {
                    preDecodePhoto(focusedItem);
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] photoTimerCallback preDecodePhoto error: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Fires once 200 ms after focus lands on a music item and asks sealAPI to start preparing
        /// a player for the file; any exception, including one from a missing sealAPI, is logged
        /// only.
        /// </summary>
        private bool musicTimerCallback(object timer, EventArgs eventArgs)
        {
            Logger.E("[ContentViewBase] preDecodemusic musicTimerCallback title:" + focusedItem.ItemData.DisplayName);
            try
            {
                if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.Browser)
                {
                    Logger.E("[ContentViewBase] preDecodemusic musicTimerCallback create: " + focusedItem.ItemData.FilePath);
                    sealAPI.sealInitPlayerAsync(focusedItem.ItemData.FilePath);

                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] photoTimerCallback preDecodemusi error: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Maps the edit type to the localized action name spoken when edit mode starts; values
        /// other than 0, 1 and 2 give "".
        /// </summary>
        public string getEditType(int type)
        {
            string str = "";
            Logger.E("[ContentViewType] getEditType type: " + type);
            if (type == 0)
            {
                str = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            }
            else if (type == 2)
            {
                str = TextResources.TextResources.Resources.COM_SID_DELETE;
            }
            else if (type == 1)
            {
                str = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE;
            }
            return str;

        }

        /// <summary>
        /// Takes the shared views from the Global main view, registers this object as the main
        /// view's content view and starts loading. The wiring comes first because the request
        /// helpers that MakeDataSource can use call mainView and footView.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[ContentViewType] RenderView viewInfo:" + viewInfo);
            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetContentBgView();
            footView = mainView.GetFootView();
            SmartView = mainView.GetSmartView();
            mainView.SetContentView(this);
            editModeView = mainView.EditModeView;
            MakeDataSource(path, false);
        }

        public GridListView GetGridList()
        {
            return gridListView;
        }

        public SAFTextLabel GetNoContentTxt()
        {
            return noContentTxt;
        }

        /// <summary>
        /// Rearms both first-announcement flags so the next focus again speaks the device or folder
        /// introduction.
        /// </summary>
        public void setFirstEnterFlag(bool flag)
        {
            firstEnter = flag;
            firstEnterFolder = flag;
        }

        public void setChangeTypeFlag(bool flag)
        {
            ChangeType = flag;
        }

        /// <summary>
        /// Called by subclasses when grid focus moves. It stops pending predecode timers, tells the
        /// players to drop any background decode, converts (toGroup, toIndex) to a flat index, arms
        /// a new predecode timer for the item type, speaks the item and records the position. With
        /// groupBorder [3, 7], group 1 index 2 maps to flat index 5.
        /// </summary>
        protected void gridViewFocusChange(int toGroup, int toIndex)
        {
            Logger.E("[ContentViewBase] gridViewFocusChange  toGroup:" + toGroup + " toIndex:" + toIndex);
            // Old timers go first so that at most one predecode is pending and no timer fires for
            // an item that has lost focus.
            stopPredecodeTimer();

            try
            {
                // The cancel messages are sent on every focus move, whether or not a decode was
                // requested; any failure is logged and the focus handling goes on.
                cancelDecodeVideo();
                cancelDecodePhoto();
                cancelDecodeMusic();

            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] gridViewFocusChange cancelDecodeVideo error: " + e.Message);
            }

            int indexInCollection = getIndexInCollection(toGroup, toIndex);
            focusedItem = contentViewModel.GetItem(indexInCollection);
            if (focusedItem == null)
            {
                Logger.E("[ContentViewBase] focusedItem is null");
                return;
            }
            ContentModel item = focusedItem.ItemData;
            // No predecode is started in edit mode, where presses select items instead of playing
            // them.
            if (!isInEdit)
            {
                if (item.MediaItemType == ContentItemType.eItemVideo || item.MediaItemType == ContentItemType.eItem360Video)
                {
                    // Videos and photos wait 500 ms and music waits 200 ms before a background
                    // decode is requested.
                    timerForVideoPredecode = new Timer(500);
                    timerForVideoPredecode.Tick += timerCallback;
                    timerForVideoPredecode.Start();
                }
                else if (item.MediaItemType == ContentItemType.eItemPhoto || item.MediaItemType == ContentItemType.eItem360Photo)
                {
                    timerForPhoto = new Timer(500);
                    timerForPhoto.Tick += photoTimerCallback;
                    timerForPhoto.Start();
                }
                else if (item.MediaItemType == ContentItemType.eItemMusic)
                {
                    Logger.E("[ContentViewBase]gridViewFocusChange preload musicplayer: ");
                    timerForMusic = new Timer(200);
                    timerForMusic.Tick += musicTimerCallback;
                    timerForMusic.Start();

                }
            }

            // Focus on the upper-folder entry, recognized by its localized display name, clears
            // the info area.
            if (item.DisplayName.Equals(TextResources.TextResources.Resources.SID_UPPER_FOLDER))
            {
                EventMediator.Trigger("ClearInfor", null);
            }

            Logger.E("[ContentViewBase]gridViewFocusChange isInEdit: " + isInEdit);
            if (isInEdit)
            {
                Logger.E("[ContentViewBase]gridViewFocusChange In Edit ");
                playVoiceGuideInEdit(focusedItem, toGroup, toIndex, lastGroup, lastIndex);
            }
            else
            {
                Logger.E("[ContentViewBase]gridViewFocusChange play voice text");
                playVoiceGuide(focusedItem, toGroup, toIndex, lastGroup, lastIndex);
            }

            // Stored after the voice guide runs, because the guide compares the new group with the
            // previous one.
            lastGroup = toGroup;
            lastIndex = toIndex;
        }

        /// <summary>
        /// Builds and speaks the edit-mode announcement: on the first move after enterEdit it is
        /// action name, item count, group title, then either the disabled notice or checkbox state
        /// plus name; later moves drop the action name and count. It returns silently if the item's
        /// grid view is not loaded.
        /// </summary>
        private void playVoiceGuideInEdit(ContentBaseModel itemBase, int toGroup, int toIndex, int fromGroup, int fromIndex)
        {
            Logger.E("[ContentViewBase] playVoiceGuideInEdit toGroup = " + toGroup + ",fromGroup =" + fromGroup);

            if (itemBase == null)
            {
                Logger.E("[ContentViewBase]playVoiceGuideInEdit error: null object");
                return;
            }
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[ContentViewBase]playVoiceGuideInEdit item is null, return");
                return;
            }

            string checkStatus = "";
            string foucusText = "";
            ImageItem imageItem = null;

            int fromGrp;
            int fromIdx;
            string editTypeText = "";
            int groupCount = 0;
            string groupTitle = "";
            SAFTextLabel groupTiteText = null;
            string contentText = "";
            int itemCountInGroup = 0;
            string rawItemCount = "";
            List<object> list = null;
            string DEVICE_TYPE = "";
            string deviceName = "";
            try
            {
                // Device type and name are looked up here and any failure is logged.
                int deviceType = LaunchParamters.GetInstance().DeviceType;
                DEVICE_TYPE = Global.GetInstance().getDeviceTypeString(deviceType);
                deviceName = LaunchParamters.GetInstance().DeviceName;
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit error: " + e.Message);
            }

            int pathStackDepth = Global.GetInstance().GetPathStackDepth();
            Logger.E("[ContentViewBase] playVoiceGuideInEdit item.DisplayName" + item.DisplayName);

            list = contentViewModel.GetDataList();
            if (list == null)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit datalist is null");
                return;
            }
            try
            {
                // The count comes from the whole data list, not from the current group.
                itemCountInGroup = list.Count;

                List<object> grouplist = contentViewModel.GetGropList();
                Logger.E("[ContentViewBase]playVoiceGuideInEdit grouplist: " + grouplist);
                if (grouplist == null)
                {
                    groupCount = 0;
                }
                else
                {
                    groupCount = grouplist.Count;

                    // A group title is read only when toGroup is within the view model's group
                    // list; otherwise the title stays empty.
                    if (toGroup < groupCount)
                    {
                        ContentGroupModel itemModel = (ContentGroupModel)grouplist[toGroup];
                        Logger.E("[ContentViewBase]playVoiceGuideInEdit itemModel: " + itemModel);
                        groupTiteText = (SAFTextLabel)gridListView.GetList().GetGroupTitle(toGroup);
                    }
                    else
                    {
                        groupTiteText = null;
                    }
                    if (groupTiteText != null)
                    {
                        groupTitle = groupTiteText.Text;
                    }
                    else
                    {
                        groupTitle = "";
                    }
                    Logger.E("[ContentViewBase]get group list groupTitle: " + groupTitle);
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase]get group list error: " + e.Message);
            }

            Logger.E("[ContentViewBase]playVoiceGuideinEdit item.IsSelected = " + itemBase.IsSelected);
            Logger.E("[ContentViewBase]playVoiceGuideinEdit groupCount: " + groupCount);

            // Count phrase is "N, " plus the plural word for more than one item and the singular
            // word for exactly one; an empty list leaves it "".
            if (list.Count > 1)
            {
                rawItemCount = list.Count + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS;
            }
            else if (list.Count == 1)
            {
                rawItemCount = list.Count + ", " + TextResources.TextResources.Resources.COM_ITEM;
            }

            // The group title is spoken only when focus entered a different group; since lastGroup
            // starts at -1, the first focus after data arrives always includes it.
            if (groupCount > 0 && fromGroup != toGroup)
            {
                Logger.E("[ContentViewBase]playVoiceGuideInEdit fromGroup = " + fromGroup + ", toGroup = " + toGroup);
                contentText = groupTitle;
            }
            else
            {
                contentText = "";
                Logger.E("[ContentViewBase]playVoiceGuideInEdit contentText = " + contentText);
            }

            // The item's own Index is treated as a flat index and converted through groupBorder to
            // find its loaded grid cell.
            getGroupAndIndex(out fromGrp, out fromIdx, item.Index);

            editTypeText = getEditType(editType);

            if (gridListView != null && gridListView.GetList() != null)
            {
                imageItem = gridListView.GetList().GetLoadedItemView(fromGrp, fromIdx) as ImageItem;
            }

            if (imageItem == null)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit imageItem is null");
                return;
            }
            Logger.E("[ContentViewBase] imageItem.StateEnabled = " + imageItem.StateEnabled);
            // A disabled cell is one dimmed by dimUnselectableItem, so it is announced as disabled
            // and not selectable instead of with a checkbox state.
            if (!imageItem.StateEnabled)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit State disabled = " + checkStatus);
                foucusText = item.DisplayName + "," + TextResources.TextResources.Resources.TV_SID_DISABLED + "," + TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;

                if (firstEnterEdit)
                {
                    Logger.E("first enter edit editTypeText: " + editTypeText);
                    voiceText = editTypeText + "," + rawItemCount + "," + contentText + "," + foucusText;
                    firstEnterEdit = false;
                }
                else
                {
                    Logger.E("not first enter edit");
                    voiceText = contentText + "," + foucusText;
                }
                Logger.E("[playVoiceGuideInEdit]voiceText: " + voiceText);
            }
            else
            {
                if (itemBase.IsSelected)
                {
                    checkStatus = TextResources.TextResources.Resources.TV_SID_CHECKBOX_ACC + "," + TextResources.TextResources.Resources.TV_SID_CHECKED;
                }
                else
                {
                    checkStatus = TextResources.TextResources.Resources.TV_SID_CHECKBOX_ACC + "," + TextResources.TextResources.Resources.TV_SID_UNCHECKED;
                }

                Logger.E("[playVoiceGuideInEdit]checkStatus= " + checkStatus);

                if (firstEnterEdit)
                {
                    voiceText = editTypeText + "," + rawItemCount + "," + contentText + "," + checkStatus + "," + item.DisplayName;
                    firstEnterEdit = false;
                }
                else
                {
                    voiceText = contentText + "," + checkStatus + "," + item.DisplayName;
                }
            }
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Speaks the browse-mode announcement for a focus move. It prefixes the group title on a
        /// group change, and it speaks a longer one-off introduction the first time focus lands at
        /// root or inside a folder, returning early in those cases.
        /// </summary>
        private void playVoiceGuide(ContentBaseModel itemBase, int toGroup, int toIndex, int fromGroup, int fromIndex)
        {
            Logger.E("[ContentViewBase] playVoiceGuide toGroup = " + toGroup + ",fromGroup =" + fromGroup);
            if (itemBase == null)
            {
                Logger.E("playVoiceGuide itemBase is null");
                return;
            }
            ContentModel item = itemBase.ItemData;

            if (item == null)
            {
                Logger.E("[ContentViewBase]playVoiceGuide item is null, return");
                return;
            }

            string DEVICE_TYPE = "";
            string itemCountInGroup = "";
            string voiceTextForDeviceInfo = "";
            int groupCount = 0;
            string groupTitle = "";
            SAFTextLabel groupTiteText = null;

            // Unlike the edit-mode version, these lookups are not inside the try block.
            int deviceType = LaunchParamters.GetInstance().DeviceType;
            DEVICE_TYPE = Global.GetInstance().getDeviceTypeString(deviceType);
            string deviceName = LaunchParamters.GetInstance().DeviceName;
            int pathStackDepth = Global.GetInstance().GetPathStackDepth();

            string contentText = "";

            try
            {
                List<object> grouplist = contentViewModel.GetGropList();
                Logger.E("[ContentViewBase]playVoiceGuide grouplist: " + grouplist);
                if (grouplist == null)
                {
                    groupCount = 0;
                }
                else
                {
                    groupCount = grouplist.Count;
                    Logger.E("[ContentViewBase]playVoiceGuide groupCount: " + groupCount);
                    if (toGroup < groupCount)
                    {
                        ContentGroupModel itemModel = (ContentGroupModel)grouplist[toGroup];
                        Logger.E("[ContentViewBase]playVoiceGuide itemModel: " + itemModel);
                        groupTiteText = (SAFTextLabel)gridListView.GetList().GetGroupTitle(toGroup);
                    }
                    else
                    {
                        groupTiteText = null;
                    }

                    Logger.E("[ContentViewBase]playVoiceGuide groupTiteText: " + groupTiteText);
                    if (groupTiteText == null)
                    {
                        groupTitle = "";
                    }
                    else
                    {
                        groupTitle = groupTiteText.Text;
                    }
                }
                Logger.E("[ContentViewBase]get group list groupTitle: " + groupTitle);
                List<object> list = contentViewModel.GetDataList();
                if (list == null)
                {
                    Logger.E("[ContentViewBase] error: datalist is null");
                    return;
                }
                // More than one item uses the plural word; zero and one both use the singular
                // word.
                if (list.Count > 1)
                {
                    itemCountInGroup = list.Count + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS;
                }
                else
                {
                    itemCountInGroup = list.Count + ", " + TextResources.TextResources.Resources.COM_ITEM;
                }

                // With groups, the title precedes the name only on a group change; without groups
                // only the display name is spoken.
                if (groupCount > 0)
                {
                    Logger.E("[ContentViewBase]playVoiceGuide fromGroup = " + fromGroup + ", toGroup = " + toGroup);
                    if (fromGroup != toGroup)
                    {
                        contentText = groupTitle + "," + item.DisplayName;
                    }
                    else
                    {
                        contentText = item.DisplayName;
                    }
                    Logger.E("[ContentViewBase]groupCount > 0, contentText = " + contentText);
                }
                else
                {
                    contentText = item.DisplayName;
                    Logger.E("[ContentViewBase]playVoiceGuide contentText = " + contentText);
                }

                //if need to read devicetype and devicename, pathstackdepth == 0
                if ((pathStackDepth == 0) || (pathStackDepth == 1 && (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)))
                {
                    // The first root announcement is device type, device name, item count and
                    // item, and it also sends the FIRST_SELECT_ITEM / EV001 KPI event with
                    // item=Content.
                    if (firstEnter)
                    {
                        voiceTextForDeviceInfo = DEVICE_TYPE + ", " + deviceName;
                        voiceText = voiceTextForDeviceInfo + ", " + itemCountInGroup + ", " + contentText;
                        firstEnter = false;
                        Logger.I("[ContentViewBase] playVoiceGuide set KPILogger event infor for first selected item");
                        string itemType = "Content";
                        Logger.I("[ContentViewBase] playVoiceGuide itemType: " + itemType);
                        string src = "FIRST_SELECT_ITEM";
                        string evt = "EV001";
                        string desc = "item=" + itemType;
                        Logger.I("[ContentViewBase] playVoiceGuide description: " + desc);
                        KpiLogger.Instance.Send(src, evt, desc);

                        Tts.Play(voiceText, true);
                        Logger.E("[ContentViewBase] first set focus in root, wait for last playing, then voiceText = " + voiceText);
                        // Returning here keeps the single-argument Tts.Play at the end of the
                        // method from speaking the text a second time.
                        return;
                    }
                    else
                    {
                        voiceText = contentText;
                        Logger.E("[ContentViewBase]playVoiceGuide not in folder voiceText = " + voiceText);
                    }

                }
                else
                {
                    Logger.E("[ContentViewBase]firstEnterFolder = " + firstEnterFolder);
                    Logger.E("[ContentViewBase]ChangeType = " + ChangeType);
                    Logger.E("[ContentViewBase]in folder contentText = " + contentText);

                    if (firstEnterFolder)
                    {
                        Logger.E("in folder firstEnter = " + firstEnterFolder);

                        string folderName = "";

                        // The top of the Global path stack is the name of the folder just entered.
                        folderName = Global.GetInstance().PeekPath();
                        Logger.E("[ContentViewBase]folderName = " + folderName);

                        // A folder whose list holds exactly one entry is announced as empty, the
                        // same condition under which onContentDataReady shows the no-content label
                        // with focus; the message depends on whether this is the folder view.
                        if (list.Count == 1)
                        {
                            string noContent;
                            if (contentType.Equals("CONTENT-FOLDER"))
                            {
                                noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                            }
                            else
                            {
                                noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                            }
                            voiceText = folderName + ", " + noContent + ", " + TextResources.TextResources.Resources.TV_SID_PRESS_RETURN_PREVIOUS_SCREEN + ", " + contentText;
                        }
                        else
                        {
                            voiceText = folderName + "," + itemCountInGroup + ", " + contentText;
                        }

                        // Cleared before speaking, so later moves in this folder speak only the
                        // item.
                        firstEnterFolder = false;
                        Tts.Play(voiceText, true);
                        Logger.E("[ContentViewBase] first enter folder, wait for last playing, then voiceText = " + voiceText);
                        return;
                    }
                    else
                    {
                        voiceText = contentText;
                    }
                }


            }
            catch (Exception e)
            {
                // A failure while building the text is only logged; the speech call below then
                // plays whatever voiceText already held.
                Logger.E("[ContentViewBase]get group list error: " + e.Message);
            }

            Tts.Play(voiceText);
            Logger.E("[ContentViewBase] move focus on item, voice text: " + voiceText);
        }

        /// <summary>
        /// True while any of the listed music-player statuses is active; used to keep the grid from
        /// taking focus and to decide whether showLoading is visible.
        /// </summary>
        protected bool isMusicPlayerUI()
        {
            if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerTVLocal ||
                MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerTVDlna ||
                MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerDlna ||
                MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerDmr ||
                MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerTVDmr)
            {

                return true;
            }
            if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.DmrMusicPlayer)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restores grid focus after data is loaded. The target is LaunchParamters LastMediaID if
        /// set, else lastFolderId, each cleared once used; the id becomes a view-model index that
        /// is matched against each item's IndexOfCsf. With no id, or no match, flat index 0 is used
        /// before conversion to (group, index).
        /// </summary>
        protected void setGridListFocus(bool isInEdit)
        {
            int groupIndex = 0;
            int focusIndex = 0;

            int indexOfList = 0;

            // While a music player status is active the grid does not take focus.
            if (isMusicPlayerUI())
            {
                Logger.E("[ContentViewBase]setGridListFocus is not browser, do not set focus to gredlist ");
                return;
            }

            Logger.E("[ContentViewBase]setGridListFocus isInEdit: " + isInEdit);
            List<object> datalist = contentViewModel.GetDataList();
            Logger.E("[ContentViewBase] setGridListFocus datalist: " + datalist);
            if (datalist == null)
            {
                Logger.E("[ContentViewBase] setGridListFocus datalist = null, return");
                return;
            }
            int totalCount = 0;
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int video360Count = 0;
            int image360Count = 0;

            contentViewModel.GetEachCount(out totalCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount, out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);

            // In edit mode, a list of one entry or none leaves focus where it is instead of moving
            // it onto the grid.
            if (isInEdit)
            {
                Logger.E("[ContentViewBase] setGridListFocus in edit");
                if (totalCount == 1 && upperFolderCount == 0)
                {
                    Logger.E("[ContentViewBase] setGridListFocus set focus on cancel button in root");
                    return;
                }
                else if (totalCount == 1 && upperFolderCount == 1)
                {
                    Logger.E("[ContentViewBase] setGridListFocus set focus on cancel button in subfolder");
                    return;
                }
                else if (totalCount == 0 && upperFolderCount == 0)
                {
                    Logger.E("[ContentViewBase] setGridListFocus no content");
                    return;
                }
            }

            Logger.E("setGridListFocus lastFolderId:" + lastFolderId);
            Logger.E("setGridListFocus LastMediaID:" + LaunchParamters.GetInstance().LastMediaID);
            if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().LastMediaID))
            {
                // A launch-time media id wins over lastFolderId; it is cleared at once so it
                // applies only to the first load.
                indexOfList = contentViewModel.GetPageIndex(LaunchParamters.GetInstance().LastMediaID);
                LaunchParamters.GetInstance().LastMediaID = "";
            }
            else
            {
                if (!string.IsNullOrEmpty(lastFolderId))
                {
                    indexOfList = contentViewModel.GetPageIndex(lastFolderId);
                    lastFolderId = "";
                }
            }

            int index = 0;
            Logger.E("setGridListFocus SetFoucsItemIndex index of CSF: " + index);
            // The first data item whose IndexOfCsf equals the looked-up index becomes the focus
            // target; entries that are not ContentBaseModel are skipped.
            for (int i = 0; i < datalist.Count; i++)
            {
                ContentBaseModel itemBase = datalist[i] as ContentBaseModel;
                if (itemBase != null)
                {
                    if (itemBase.IndexOfCsf == indexOfList)
                    {
                        Logger.E("[contentviewbase] set mediaid:");
                        index = i;
                        break;
                    }
                }
            }

            Logger.E("[ContentViewBase]setGridListFocus SetFoucsItemIndex index of collection: " + index);

            getGroupAndIndex(out groupIndex, out focusIndex, index);

            Logger.E("setGridListFocus SetFoucsItemIndex focusIndex: " + focusIndex + ", focusGroupIndex:" + groupIndex);

            if (gridListView == null)
            {
                Logger.E("[ContentViewBase] setGridListFocus gridListView is null, set focus error, return");
                return;
            }
            if (gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] setGridListFocus gridListView.GetList is null, set focus error, return");
                return;

            }
            Logger.E("[ContentViewBase] setGridListFocus SetFoucsItemIndex ");
            try
            {
                // SetFoucsItemIndex takes the index inside the group first and the group second.
                gridListView.GetList().SetFoucsItemIndex(focusIndex, groupIndex);
                Logger.E("[ContentViewBase] setGridListFocus set focus on group: " + groupIndex + ", focusIndex: " + focusIndex);
                // With Global FocusFlag set the grid receives real focus; otherwise it is only
                // stored as the view to focus later.
                if (Global.GetInstance().FocusFlag)
                {
                    SAFFocusMgr.GetInstance().SetFocus(gridListView.GetList());

                }
                else
                {
                    SAFFocusMgr.GetInstance().DeactiveFocusedView = gridListView.GetList();
                }

                Logger.E("[ContentViewBase] setGridListFocus set focus on gridlist");
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] setGridListFocus error: " + e.Message);
            }

            Logger.E("end [ContentViewBase] setGridListFocus");
        }

        /// <summary>
        /// Handles a finished list request. The JSON payload may carry RequestCode and PartialEvent
        /// as strings; absent or empty values leave code 0 and false. Codes 32 and 34 trigger a
        /// fresh partial reload, any other code builds the grid or the no-content label. Afterwards
        /// the type counts and, on a filter change, a KPI event are published.
        /// </summary>
        private void onContentDataReady(object o)
        {

            if (o == null)
            {
                Logger.E("[ContentViewBase] onContentDataReady dataReady o = null:");
                return;
            }
            int eventCode = 0;
            bool partialEvent = false;

            JsonData eventData = o as JsonData;
            if (eventData == null)
            {
                Logger.E("[ContentViewBase] onContentDataReady dataReady eventData = null:");
                return;
            }
            if (eventData.GetValue("RequestCode") != null && eventData["RequestCode"].ToString() != "")
            {
                eventCode = int.Parse(eventData["RequestCode"].ToString());
            }

            Logger.E("[ContentViewBase] onContentDataReady dataReady eventCode: " + eventCode);

            if (eventData.GetValue("PartialEvent") != null && eventData["PartialEvent"].ToString() != "")
            {
                partialEvent = bool.Parse(eventData["PartialEvent"].ToString());
            }

            Logger.E("[ContentViewBase] onContentDataReady dataReady partialEvent: " + partialEvent);

            // For USB sources the shared USB serial is refreshed from the root path; onItemPress
            // later joins it with a digit for the external viewer launch.
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)
            {
                Global.GetInstance().CurrentUSBId = DeviceProvider.GetInstance().GetSerial(LaunchParamters.GetInstance().RootPath);
            }

            // For codes 32 and 34 the focused item's id is kept in lastFolderId so focus comes
            // back after the reload; if focusedItem is still null the dereference throws before
            // anything is cleared and the catch only logs it.
            if (eventCode == 32 || eventCode == 34)
            {
                //it is partial list data, while resume, need to replace with new list
                try
                {
                    lastFolderId = focusedItem.ItemData.ContentId;
                    removeGridlist();
                    contentViewModel.ClearDataList();
                    Logger.E("[ContentViewBase] partial list ready get new ");
                    EventMediator.Trigger("ClearInfor", null);
                    MakeDataSource(Global.GetInstance().CurrentPath, true);
                }
                catch (Exception e)
                {
                    Logger.E("[ContentViewBase]<enterFolder>  exception error: " + e.Message);

                }
            }
            else
            {
                // Any other code is a final or partial list result: loading is hidden, the
                // partial-loading indicator follows PartialEvent and any popup is closed.
                mainView.hideLoading();

                if (partialEvent)
                {
                    EventMediator.Trigger("ShowPartialLoading", null);
                }
                else
                {
                    EventMediator.Trigger("HidePartialLoading", null);
                }

                EventMediator.Trigger("HidePopup", null);
                // In edit mode the selection counters are republished because the list behind them
                // changed.
                if (isInEdit)
                {
                    Logger.E("[ContentViewBase] onContentDataReady is in edit for bixby refresh files!");
                    Logger.E("[ContentViewBase] onContentDataReady recordingCount = " + recordingCount);
                    updateSelectItems();
                }

                if (contentViewModel.GetDataList() != null)
                {
                    int itemsCount = contentViewModel.GetDataList().Count;
                    EventMediator.Trigger("ContentCountChange", itemsCount);
                }
                else
                {
                    EventMediator.Trigger("ContentCountChange", 0);
                }

                // A non-empty list gets a grid; a null or empty list gets the no-content label
                // without focus.
                if (contentViewModel.GetDataList() != null && contentViewModel.GetDataList().Count > 0)
                {
                    Logger.E("[ContentViewBase] onContentDataReady create list");
                    // groupBorder has to exist before createGridlist and the first focus callback,
                    // since both map positions through it; lastGroup is reset so the first focus
                    // speaks the group title.
                    genGroupBorder();
                    lastGroup = -1;

                    // Inside a UHD folder the footer buttons keep the layout onEnterUhd gave them.
                    if (Global.GetInstance().UHDFlag)
                    {
                        Logger.E("[ContentViewBase]UHD Content folder, no need to update buttons--------");
                    }
                    else
                    {
                        footView.UpdateButton(LaunchParamters.GetInstance().DeviceType, false);
                    }

                    createGridlist();

                    // The new grid is live again and key input is unblocked.
                    gridListReadyToDestroy = false;
                    Global.GetInstance().KeyBlock = false;
                    Logger.E("[ContentViewBase] reset keybloack");
                    // A subfolder whose list holds a single entry still gets a grid, and the
                    // no-content label is added on top with havefocus true.
                    if (contentViewModel.GetDataList().Count == 1 && Global.GetInstance().GetPathStackDepth() > 0)
                    {
                        Logger.E("[ContentViewBase] onContentDataReady create no content text in folder");
                        createNoContent(true);
                    }
                }
                else
                {
                    Logger.E("SealWrap  CsfRequestList DataList == null");
                    createNoContent(false);
                }
            }

            // Both paths end by publishing type counts on EditDataReady, so the edit view has
            // current totals even without a grid.
            getEachTypeCount();
            Logger.I("[ContentViewBase] Global.GetInstance().PrevoiusFilter:" + Global.GetInstance().PrevoiusFilter);
            Logger.I("[ContentViewBase] Global.GetInstance().CurrentFilter:" + Global.GetInstance().CurrentFilter);

            // When the filter changed since the last load, an EV004 KPI event is sent with the
            // description "pf=<previous>; sf=<current>; content=<item count>; depth=<path depth>;
            // dv=<device type>".
            if (Global.GetInstance().PrevoiusFilter != Global.GetInstance().CurrentFilter)
            {
                Logger.I("[ContentViewBase]onContentDataReady send KPILogger event EV004 when filter change");
                string prevoiusFilter = Global.GetInstance().getFilterString(Global.GetInstance().PrevoiusFilter);
                string currentFilter = Global.GetInstance().getFilterString(Global.GetInstance().CurrentFilter);
                int depthOfFolderHierachy = Global.GetInstance().GetPathStackDepth();
                int deviceType = LaunchParamters.GetInstance().DeviceType;
                int contentItemCount = 0;
                string DEVICE_TYPE = Global.GetInstance().getDeviceTypeString(deviceType);

                if (contentViewModel.GetDataList() != null)
                {
                    contentItemCount = contentViewModel.GetDataList().Count;
                }

                string src = "SELECT_FILTER";
                string evt = "EV004";
                string desc = "pf=" + prevoiusFilter + "; sf=" + currentFilter + "; content=" + contentItemCount + "; depth=" + depthOfFolderHierachy + "; dv=" + DEVICE_TYPE;

                Logger.I("[ContentViewBase]onContentDataReady description: " + desc);
                KpiLogger.Instance.Send(src, evt, desc);
            }
        }

        /// <summary>
        /// Hides and disposes the label and clears the field so the next createNoContent builds a
        /// fresh one.
        /// </summary>
        protected void hideNoContent()
        {
            if (noContentTxt != null)
            {
                noContentTxt.Hide();
                noContentTxt.Dispose();
                noContentTxt = null;
            }
        }

        /// <summary>
        /// Builds the no-content label and, outside the single-entry-folder case, speaks it. With
        /// havefocus true only the text is chosen. Otherwise the folder view and non-Gear360 PTP
        /// devices say "no content found" with an options-button hint and raise RootNoContent, and
        /// other views say "no content" for SmartView or "select a different filter" and raise
        /// FilterNoContent.
        /// </summary>
        private void createNoContent(bool havefocus)
        {
            noContentTxt = new SAFTextLabel();
            if (havefocus && contentViewModel.GetDataList() != null)
            {
                Logger.E("[ContentViewBase] in subfolder data is not null!");
                // The folder view, and PTP devices that IsGear360 rejects, get "no content found";
                // everything else gets the different-filter message.
                if (contentType.Equals("CONTENT-FOLDER") || ((LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP) && !DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus)))
                {
                    noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                }
                else
                {
                    noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                }
                Logger.I("[createNoContent] noContentTxt.Text: " + noContentTxt.Text);
            }
            else
            {
                Logger.E("[ContentViewBase] in root or datalist is null!");
                if (contentType.Equals("CONTENT-FOLDER") || ((LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP) && !DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus)))
                {
                    noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                    voiceText = noContentTxt.Text + "," + TextResources.TextResources.Resources.COM_SID_OPTIONS + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                    Logger.E("[ContentViewBase]createNoContent in root voiceText: " + voiceText);

                    string DEVICE_TYPE = "";
                    int deviceType = LaunchParamters.GetInstance().DeviceType;
                    DEVICE_TYPE = Global.GetInstance().getDeviceTypeString(deviceType);
                    Logger.E("[ContentViewBase]createNoContent deviceType: " + DEVICE_TYPE);
                    string deviceName = LaunchParamters.GetInstance().DeviceName;
                    // Only the first root announcement adds device type and name, the return hint
                    // and an EV001 KPI event with the Options label as the item.
                    if (firstEnter)
                    {
                        string voiceTextForDeviceInfo = DEVICE_TYPE + ", " + deviceName;
                        Logger.E("[createNoContent]in root deviceInfo: " + voiceTextForDeviceInfo);
                        voiceText = voiceTextForDeviceInfo + ", " + noContentTxt.Text + ", " + TextResources.TextResources.Resources.TV_SID_PRESS_RETURN_PREVIOUS_SCREEN + ", " + TextResources.TextResources.Resources.COM_SID_OPTIONS + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                        Logger.E("[createNoContent]in root voiceText: " + voiceText);
                        Logger.I("[ContentViewBase]createNoContent set KPILogger event infor for first selected item");
                        string itemType = TextResources.TextResources.Resources.COM_SID_OPTIONS;
                        Logger.I("[ContentViewBase]createNoContent itemType: " + itemType);
                        string src = "FIRST_SELECT_ITEM";
                        string evt = "EV001";
                        string desc = "item=" + itemType;
                        Logger.I("[ContentViewBase]createNoContent description: " + desc);
                        KpiLogger.Instance.Send(src, evt, desc);
                        firstEnter = false;
                    }
                    Tts.Play(voiceText);
                    EventMediator.Trigger("RootNoContent", null);
                }
                else
                {
                    if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW)
                    {
                        noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                        EventMediator.Trigger("SmartViewNoContent", null);
                    }
                    else
                    {
                        noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                    }
                    voiceText = noContentTxt.Text;
                    // Outside edit mode the message is spoken; in edit mode nothing is spoken and
                    // the Select All button is disabled, since there is no grid to select from.
                    if (!isInEdit)
                    {
                        Logger.I("[createNoContent] in root, not filter by all, voiceText: " + voiceText);
                        Tts.Play(voiceText);
                    }
                    else
                    {
                        Logger.I("[createNoContent] in root, request data is null and no create gridList, create no content in edit, disable selectAll button");
                        EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    }
                    EventMediator.Trigger("FilterNoContent", null);
                }


            }
            // Layout is the same for every message: a 1920×100 strip centered vertically on the
            // parent's left edge, 30 point, centered text, dark grey or white in high contrast.
            noContentTxt.ParentOrigin = ParentOrigin.CenterLeft;
            noContentTxt.PivotPoint = PivotPoint.CenterLeft;
            noContentTxt.Position = new Position(0, 0, 0);
            noContentTxt.Size2D = new Size2D(1920, 100);
            noContentTxt.PointSize = 30;
            noContentTxt.FontFamily = "QuavilorOneUI_400 30px";
            color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
            noContentTxt.TextColor = new Color(color[0], color[1], color[2], color[3]);
            noContentTxt.VerticalAlignment = VerticalAlignment.Center;
            noContentTxt.HorizontalAlignment = HorizontalAlignment.Center;

            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                float[] color = new float[4];
                color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                noContentTxt.TextColor = new Color(color[0], color[1], color[2], color[3]);

            }
            parentView.Add(noContentTxt);
        }

        /// <summary>
        /// Opens the PTP device's folder: the payload is the folder's media id, the path stack gets
        /// the fixed name "DCIM", and the list is reloaded. The PTP request helper in this class
        /// reads the folder from the media-id stack, not from the scan path.
        /// </summary>
        private void onEnterPtPFolder(object o)
        {
            Logger.E("[ContentViewBase] onPTPDataReady dataReady:");
            var folderId = (string)o;
            Global.GetInstance().PushMediaId(folderId);
            EventMediator.Trigger("ClearInfor", null);
            string name = "DCIM";
            Global.GetInstance().PushPath(name);
            EventMediator.Trigger("EventTypeAddFolderPath", name);
            MakeDataSource(path);
        }

        /// <summary>
        /// Any sort change reloads the current folder; the index itself is only logged, and the
        /// request helpers read the chosen sort from the footer.
        /// </summary>
        private void onSortIndex(object o)
        {
            Logger.E("[ContentViewBase] onSortIndex");
            int index = (int)o;
            Logger.E("[ContentViewBase] onSortIndex :index " + index);
            // Pending thumbnail requests are cancelled first because their results are keyed by
            // indices into the list that is about to be cleared.
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        /// <summary>
        /// Reload after a delete, with the same cancel, remove, clear and request order as the
        /// other reload handlers.
        /// </summary>
        private void onDeleteUpdate(object o)
        {
            Logger.E("[ContentViewBase] onDeleteUpdate :");
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            Logger.E("[onDeleteUpdate]Global.GetInstance().CurrentPath =  " + Global.GetInstance().CurrentPath);
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        /// <summary>
        /// Full reload of the current folder; SmartView sources also drop their cached SmartView
        /// data first.
        /// </summary>
        private void onRefresh(object o = null)
        {
            Logger.E("[ContentViewBase] onRefresh");
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            if (LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SMARTVIEW || LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SECMOBILE)
            {
                contentViewModel.clearSmartViewData();
            }
            Logger.E("[ContentViewBase] onRefresh & CurrentPath = " + Global.GetInstance().CurrentPath);
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        /// <summary>
        /// Overridden to build gridListView from the view model's data; onContentDataReady calls it
        /// after groupBorder has been built.
        /// </summary>
        protected virtual void createGridlist()
        {
        }

        /// <summary>
        /// Only hides the grid and marks it for destruction; the widget is destroyed in DestroyView
        /// or in onResumeFromPlayer. A full garbage collection is forced right after.
        /// </summary>
        protected void removeGridlist()
        {
            if (gridListView != null)
            {
                gridListView.Hide();
                gridListReadyToDestroy = true;
            }
            System.GC.Collect();
        }

        /// <summary>
        /// Overridden to give the thumbnail file path for a media id; the base returns null, which
        /// onRequestThumbnail passes on unchanged.
        /// </summary>
        protected virtual string getThumbnailSavePath(int source, string mediaId)
        {
            return null;
        }

        /// <summary>
        /// Play key on the grid: the payload is the GridView, the focused item is read through its
        /// bridge (index before group), and files are played at once while folders and upper
        /// folders are ignored; in edit mode the key does nothing.
        /// </summary>
        private void onPlayKey(object o = null)
        {
            int group = 0;
            int index = 0;

            ContentBaseModel itemBase = null;
            GridView gridlist = null;

            Logger.E("[ContentViewBase] onPlayKey");
            if (o == null)
            {
                Logger.E("[ContentViewBase] onPlayKey o = null, return");
                return;
            }
            else
            {
                gridlist = o as GridView;
                Logger.E("[ContentViewBase] onPlayKey o: is exist");
                if (gridlist == null)
                {
                    Logger.E("[ContentViewBase] onPlayKey view is null");
                }
                else
                {
                    try
                    {
                        gridlist.GetFocusItemIndex(out group, out index);
                        Logger.E("[ContentViewBase] onPlayKey groupIndex: " + group + "itemIndex: " + index);
                        itemBase = (ContentBaseModel)gridlist.GetBridge().GetData(index, group);
                    }
                    catch (Exception e)
                    {
                        Logger.E("[ContentViewBase] onPlayKey error: " + e.Message);
                    }
                    try
                    {
                        if (itemBase == null)
                        {
                            Logger.E("[ContentViewBase] onItemPress item is null");
                            return;
                        }
                        ContentModel item = itemBase.ItemData;

                        if (item == null)
                        {
                            Logger.E("[ContentViewBase]onPlayKey item is null, return");
                            return;
                        }
                        if (item.MediaItemType != ContentItemType.eItemFolder && item.MediaItemType != ContentItemType.eItemUpFolder)
                        {
                            if (isInEdit)
                            {
                                Logger.E("ContentViewBase onPlayKey is in edit set selected flag");
                            }
                            else
                            {
                                playItem(itemBase);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.E("[ContentViewBase] onPlayKey exception error: " + e.Message);
                    }
                }

            }
        }

        /// <summary>
        /// Back handling: in edit mode it leaves edit, shows the footer and folder path again and
        /// steps the router back; inside a folder it goes up one level; at root it asks whether to
        /// exit.
        /// </summary>
        private void onReturn(object o = null)
        {
            Logger.E("ContentViewBase onReturn");
            if (isInEdit)
            {
                exitEdit();
                Global.GetInstance().MainViewInstance.GetFootView().ShowView();
                Global.GetInstance().MainViewInstance.GetFolderPathView()?.ShowView();
                Router.GetInstance().Back();
            }
            else
            {
                if (Global.GetInstance().GetPathStackDepth() > 0)
                {
                    backFolder();
                }
                else
                {
                    onShowExitPopup();
                }
            }
        }

        /// <summary>
        /// Opens the two-button exit popup; the currently focused widget's name is saved in the
        /// view info so focus can be restored when the popup closes.
        /// </summary>
        private void onShowExitPopup()
        {
            Logger.E("ContentViewBase onShowExitPopup");
            ViewInfo viewInfor = new ViewInfo();
            if (SAFFocusMgr.GetInstance().GetFocus() != null)
            {
                viewInfor.currentViewInfo.focusWidgetID = SAFFocusMgr.GetInstance().GetFocus().Name;
            }
            viewInfor.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfor.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
            viewInfor.navigateViewInfo.IsDestroyView = true;

            SubListInfo info = new SubListInfo();
            info.msgStyle = "twoButton";
            info.msgTitle = TextResources.TextResources.Resources.COM_SID_EXIT;
            info.msgContentText = TextResources.TextResources.Resources.COM_TV_SID_DO_YOU_WANT_TO_EXIT;
            info.msgDescription = "Exit mycontent";
            info.btn1Text = TextResources.TextResources.Resources.COM_SID_EXIT;
            info.btn2Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            viewInfor.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("CommonPopupView", viewInfor);

        }

        /// <summary>
        /// OK on a grid item. It uses focusedItem instead of reading the grid, so it relies on
        /// gridViewFocusChange having run for the pressed cell. Folders open, or start an external
        /// viewer when IsBRAVATRAFolder returns 1, 2 or 3; upper folders go back; files play, or
        /// toggle selection in edit mode.
        /// </summary>
        private void onItemPress(object o = null)
        {
            int group = 0;
            int index = 0;

            ContentBaseModel itemBase = null;
            GridView gridlist = null;

            Logger.E("[ContentViewBase] onItemPress");
            if (o == null)
            {
                Logger.E("[ContentViewBase] onItemPress o = null, return");
                return;
            }
            else
            {
                gridlist = o as GridView;
                Logger.E("[ContentViewBase] onItemPress o: is exist");
                if (gridlist != null)
                {
                    // the clicked item is the one focused in gridViewFocusChange
                    itemBase = focusedItem;

                    if (itemBase == null)
                    {
                        Logger.E("[ContentViewBase] onItemPress item is null");
                        return;
                    }
                    ContentModel item = itemBase.ItemData;

                    if (item.MediaItemType == ContentItemType.eItemFolder)
                    {
                        if (isInEdit)
                        {
                            Logger.E("ContentViewBase is in edit");
                        }
                        else
                        {
                            int isBravatraFolderRet = MyContentsUtility.GetInstance().IsBRAVATRAFolder(itemBase.ItemData.DisplayName, LaunchParamters.GetInstance().DeviceType);
                            if (isBravatraFolderRet == 1 || isBravatraFolderRet == 2 || isBravatraFolderRet == 3)
                            {
                                JsonData data = new JsonData();
                                data["device_name"] = LaunchParamters.GetInstance().DeviceName;
                                data["device_path"] = Global.GetInstance().CurrentPath + "/" + itemBase.ItemData.DisplayName;
                                data["device_type"] = "USB";
                                data["launched_by"] = "mycontents";
                                // The last character of CurrentPath is appended to the USB serial
                                // when it is a digit, otherwise '0': a path ending "USBDriveA1"
                                // adds '1', one ending "USBDriveA" adds '0'.
                                char srcType = Global.GetInstance().CurrentPath.ToCharArray()[Global.GetInstance().CurrentPath.Length - 1];
                                if (!Char.IsDigit(srcType))
                                {
                                    srcType = '0';
                                }
                                data["usbSerial"] = Global.GetInstance().CurrentUSBId + srcType.ToString();
                                data["usb_path"] = LaunchParamters.GetInstance().RootPath;
                                Logger.E("ContentViewBase launch adbviewe, param " + data);
                                SealAul.LaunchApp("com.quavilor.tv.adbviewer", data);
                            }
                            else
                            {
                                enterFolder(itemBase);
                            }
                        }
                    }
                    else if (item.MediaItemType == ContentItemType.eItemUpFolder)
                    {
                        if (isInEdit)
                        {
                            Logger.E("ContentViewBase is in edit");
                        }
                        else
                        {
                            backFolder();
                        }
                    }
                    else
                    {
                        if (isInEdit)
                        {
                            Logger.E("ContentViewBase is in edit set selected flag");
                            // In edit mode the grid's own focus position is read so selectItems
                            // can update both the model and the visible checkbox.
                            gridlist.GetFocusItemIndex(out group, out index);
                            selectItems(itemBase, index, group);
                        }
                        else
                        {
                            Logger.E("[ContentViewBase] onItemPress call playItem");
                            playItem(itemBase);
                        }
                    }

                }

            }

        }

        /// <summary>
        /// Long-press delete marks only the focused item: everything is deselected and the size
        /// total zeroed, then the item is set by its IndexOfCsf. selectItems uses the same call
        /// both to check and to uncheck, so it comes after the deselect to end up checked.
        /// </summary>
        private void onLongViewDeletePress(object o)
        {
            Logger.E("[contentViewBase] onLongViewDeletePress ");
            if (focusedItem == null)
            {
                Logger.E("[ContentViewBase] onLongViewDeletePress focusedItem is null, return");
                return;
            }
            contentViewModel.DeSelectAllItems();
            selTotalSize = 0;
            int[] indexList = new int[1];
            indexList[0] = focusedItem.IndexOfCsf;
            Logger.E("[contentViewBase] onLongViewDeletePress indexList[0] :  " + indexList[0]);

            setItemSelectStatus(indexList);
        }

        /// <summary>
        /// In a UHD folder the sort and option buttons are hidden and the filter button takes the
        /// option button's X position.
        /// </summary>
        private void onEnterUhd(object o)
        {
            Logger.E("[contentViewBase] onEnterUhd :");
            if (footView.GetSortButton() != null)
            {
                footView.GetSortButton().Hide();
            }
            if (footView.GetOptionButton() != null)
            {
                footView.GetOptionButton().Hide();
                if (footView.GetFilterButton() != null)
                {
                    Logger.E("[contentViewBase] onEnterUhd get OptionBtn positionX +" + footView.GetOptionButton().PositionX);
                    footView.GetFilterButton().PositionX = footView.GetOptionButton().PositionX;
                }
            }
            Logger.E("[contentViewBase] onEnterUhd end");
        }
        /// <summary>
        /// Restores the footer after leaving a UHD folder, only if all three buttons exist: sort
        /// and option reappear and filter returns to x 730 in a reversed layout or x 0 otherwise.
        /// </summary>
        private void onExitUhd(object o)
        {
            Logger.E("[contentViewBase] onExitUhd");
            try
            {
                if (footView.GetFilterButton() != null && footView.GetSortButton() != null && footView.GetOptionButton() != null)
                {
                    Logger.E("[contentViewBase] onExitUhd  reset footview button");
                    footView.GetSortButton().Show();
                    footView.GetOptionButton().Show();
                    if (Global.GetInstance().IsReversed)
                    {
                        footView.GetFilterButton().Position = new Position(730, 20, 0);
                    }
                    else
                    {
                        footView.GetFilterButton().Position = new Position(0, 20, 0);
                    }

                }
                else
                {
                    Logger.E("[content view base] onExitUhd footview button is null");
                }
            }
            catch (Exception e)
            {
                Logger.E("onExitUhd get button error: " + e.Message);
            }

            Logger.E("onExitUhd");
        }

        /// <summary>
        /// The index space is whatever the caller passes: selectItems uses flat indices, while
        /// onPlaySelected and selectAllRecordItem pass their own derived indices.
        /// </summary>
        private bool getSelectState(int index)
        {
            return contentViewModel.GetSelectStatus(index);
        }

        private int getSelectCount()
        {
            return contentViewModel.GetSelectCount();
        }

        private void setItemSelectStatus(int[] itemList)
        {
            contentViewModel.SetItemSelectStatus(itemList);
        }

        private bool checkAllItemIsSelect()
        {
            return false;
        }

        /// <summary>
        /// Toggles one item's selection in edit mode. The flat index is the index in the group plus
        /// the size of all earlier groups, taken from the grid's own border array: borders [3, 7]
        /// with group 1 item 2 give 5. The model flag, the selection state, selTotalSize, the
        /// counters, the checkbox and the spoken state all change together.
        /// </summary>
        private void selectItems(ContentBaseModel itemBase, int itemIndex, int groupIndex)
        {
            Logger.E("[ContentViewBase] selectItems itemIndex:" + itemIndex + ", groupIndex:" + groupIndex);
            if (itemBase == null)
            {
                Logger.E("[ContentViewBase] selectItems itemBase is null, return");
                return;
            }
            int index = 0;

            index = itemIndex;
            try
            {
                if (groupIndex > 0)
                {
                    Logger.E("ContentViewBase, selectItems groupIndex = :" + groupIndex);
                    int[] itemCountInEachGroup = gridListView.GetgridGroupBorder();
                    index = index + itemCountInEachGroup[groupIndex - 1];
                    Logger.E("ContentViewBase, selectItems index = :" + index);
                }

            }
            catch (Exception e)
            {
                Logger.E("ContentViewBase selectItems  error: " + e.Message);
            }

            ContentModel item = itemBase.ItemData;

            // PVR items can never be chosen for sending (edit type 1), and for deleting (edit type
            // 2) only while not recording.
            if (item.MediaItemType == ContentItemType.eItemPvr)
            {

                bool isRecording = item.IsRecording;
                Logger.E("ContentViewBase,editModeItemPress isRecording:" + isRecording);
                if (editType == 1)
                {
                    return;
                }
                if (editType == 2 & isRecording)
                {
                    Logger.E("[ContentViewBase]selectItems itemRecording = " + isRecording);
                    return;
                }
            }

            // The running total uses the item's Size.
            long playTime = item.Size;

            int[] indexList = new int[1];
            // A checked item is unchecked and its size subtracted; an unchecked one is checked and
            // its size added.
            if (getSelectState(index))
            {

                Logger.E("[ContentViewBase], selectItems isSelect is true");

                itemBase.IsSelected = false;
                Logger.E("[ContentViewBase], index = " + index);
                indexList[0] = index;
                setItemSelectStatus(indexList);

                selTotalSize -= playTime;

                voiceText = TextResources.TextResources.Resources.TV_SID_UNCHECKED;
                Tts.Play(voiceText);
                updateSelectItems();
                ImageItem imageItem = null;

                if (gridListView != null && gridListView.GetList() != null)
                {
                    imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(groupIndex, itemIndex);
                }
                if (imageItem != null)
                {
                    imageItem.StateSelected = false;
                }
            }
            else
            {
                Logger.E("[ContentViewBase], editModeItemPress isSelect is false");
                itemBase.IsSelected = true;
                Logger.E("[ContentViewBase], index = " + index);
                indexList[0] = index;
                setItemSelectStatus(indexList);

                selTotalSize += playTime;
                updateSelectItems();
                ImageItem imageItem = null;
                if (gridListView != null && gridListView.GetList() != null)
                {
                    imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(groupIndex, itemIndex);
                }
                if (imageItem != null)
                {
                    imageItem.StateSelected = true;
                }
                voiceText = TextResources.TextResources.Resources.TV_SID_CHECKED;
                Tts.Play(voiceText);

            }
        }

        /// <summary>
        /// Publishes the edit-mode counters on EditUpdateSelectedNum. The selectable total is the
        /// sum of the media-type counts; for sending the record count is left out, so 3 photos, 2
        /// videos and 1 record give 6, or 5 when sending.
        /// </summary>
        private void updateSelectItems()
        {
            int count = 0;
            int totalItemCount = 0;
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            int selectItemCount = getSelectCount();
            Logger.E("[ContentViewBase] updateSelectItems selectItemCount:" + selectItemCount);

            contentViewModel.GetEachCount(out totalItemCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount, out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);

            recordingCount = contentViewModel.GetRecordingCount();

            count = imageCount + musicCount + recordCount + video360Count + scsaCount + videoCount + uhdCount + image360Count;
            if (editType == 1)
            {
                count = imageCount + musicCount + video360Count + scsaCount + videoCount + uhdCount + image360Count;
            }
            else if (editType == 2)
            {
                Logger.E("[ContentViewBase] delete updateSelectItems recordcount: " + recordCount + ", recordingCount = " + recordingCount);
            }

            JsonData data = new JsonData();
            data["selectItemCount"] = selectItemCount;
            data["selectTotalSize"] = selTotalSize;
            data["totalItemCount"] = count;
            data["upfolderCount"] = upperFolderCount;
            data["recordingCount"] = recordingCount;
            Logger.E("[ContentViewBase]updateSelectItems: totalItemCount = " + count);
            EventMediator.Trigger("EditUpdateSelectedNum", data);

        }

        /// <summary>
        /// Same totals as updateSelectItems plus the overall and folder counts, sent on
        /// EditDataReady; a failure while publishing is only logged.
        /// </summary>
        private void getEachTypeCount()
        {
            int count = 0;
            int totalCount = 0;
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            int selectItemCount = getSelectCount();
            Logger.E("updateSelectItems selectItemCount:" + selectItemCount);

            contentViewModel.GetEachCount(out totalCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount, out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);

            count = imageCount + musicCount + recordCount + video360Count + scsaCount + videoCount + uhdCount + image360Count;
            if (editType == 1)
            {
                count = imageCount + musicCount + video360Count + scsaCount + videoCount + uhdCount + image360Count;
            }
            JsonData data = new JsonData();
            data["selectItemCount"] = selectItemCount;
            data["selectTotalSize"] = selTotalSize;
            data["totalItemCount"] = count;
            data["upfolderCount"] = upperFolderCount;
            data["totalCount"] = totalCount;
            data["folderCount"] = folderCount;
            Logger.E("[ContentViewBase]updateSelectItems: totalItemCount = " + count);
            try
            {
                Logger.I("[ContentViewBase] send data for EditModeView ");
                EventMediator.Trigger("EditDataReady", data);
            }
            catch (Exception e)
            {
                Logger.I("[ContentViewBase] send data for EditModeView error: " + e.Message);
            }

        }

        /// <summary>
        /// Select-all in delete mode: the view model selects by the single-entry type list and the
        /// returned size is not kept. Items marked recording that read as selected afterwards are
        /// passed back through the selection call, which selectItems also uses to uncheck. The scan
        /// stops once two recording items have been seen.
        /// </summary>
        private void selectAllRecordItem()
        {
            Logger.E("[ContentViewBase.cs] selectAllRecordItem ");

            int[] indexList = new int[1] { 6 };

            long totalsize = contentViewModel.SetSelectAllItems(indexList);

            List<Object> list = contentViewModel.GetDataList();
            if (list == null)
            {
                return;
            }

            int totalCount = list.Count;
            Logger.E("[ContentViewBase.cs] selectAllRecordItem, totalCount = " + totalCount);
            int recordCount = 0;
            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itemBase = list[i] as ContentBaseModel;
                if (itemBase == null)
                {
                    Logger.E("index: " + i + ", itemBase is null, continue");
                    continue;
                }
                if (itemBase.IsRecording)
                {
                    recordCount++;
                    int[] srcList = new int[1];
                    srcList[0] = itemBase.IndexOfCsf;
                    Logger.E("[ContentViewBase]selectAllRecordItem itemBase.IndexOfCsf = " + itemBase.IndexOfCsf);
                    if (getSelectState(srcList[0]))
                    {
                        Logger.E("[ContentViewBase] item -> " + srcList[0] + " is not in selected");
                        setItemSelectStatus(srcList);
                    }

                }

                if (recordCount >= 2)
                {
                    break;
                }
            }
            Logger.End("[ContentViewBase] selectAllRecordItem end");
        }

        /// <summary>
        /// Select-all for the current edit type, then every model's IsSelected is set and the
        /// visible checkboxes and counters are updated. An empty list returns early.
        /// </summary>
        private void selectAllItem()
        {
            int totalCount = contentViewModel.GetDataList().Count;
            Logger.E("[ContentViewBase]selectAllItem count = " + totalCount);
            if (totalCount == 0)
            {
                Logger.E("[ContentViewBase] selectAllItem count is 0, no item, return");
                return;
            }

            if (editType == 2)
            {
                selectAllRecordItem();
            }
            else
            {
                int[] indexList = null;
                // The type lists are passed to the view model as they are; the send list equals
                // the default list without 6.
                if (editType == 1)
                {
                    indexList = new int[6] { 2, 3, 5, 10, 15, 16 };
                }
                else
                {
                    indexList = new int[7] { 2, 3, 5, 6, 10, 15, 16 };
                }
                selTotalSize = contentViewModel.SetSelectAllItems(indexList);
                Logger.E("selectAllItem selTotalSize:" + selTotalSize);
            }
            List<Object> list = contentViewModel.GetDataList();
            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itemBase = list[i] as ContentBaseModel;
                Logger.E("[ContentViewBase]selectAllItem item " + i);
                if (itemBase != null)
                {
                    itemBase.IsSelected = true;
                }
            }
            selectAllCheckBox(true);
            updateSelectItems();
            Logger.End("[ContentViewBase] selectAllItem");

        }

        /// <summary>
        /// Only cells that are currently loaded and enabled change; dimmed cells and cells without
        /// a loaded view are left alone.
        /// </summary>
        private void selectAllCheckBox(bool flag)
        {
            Logger.E("[ContentViewBase] selectAllCheckBox");
            int groupIndex = 0;
            int indexInGroup = 0;
            for (int i = 0; i < contentViewModel.GetDataList().Count; i++)
            {
                getGroupAndIndex(out groupIndex, out indexInGroup, i);
                ImageItem imageItem = null;
                if (gridListView.GetList() != null)
                {
                    imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup);
                }
                if (imageItem != null)
                {
                    if (imageItem.StateEnabled)
                    {
                        imageItem.StateSelected = flag;

                    }
                }
            }
            Logger.End("[ContentViewBase]selectAllCheckBox");
        }

        /// <summary>
        /// Clears every selection, the size total and each model's flag, then unchecks the loaded
        /// checkboxes and republishes the counters; an empty list returns early.
        /// </summary>
        private void deselectAllItem()
        {
            int totalCount = contentViewModel.GetDataList().Count;

            if (totalCount == 0)
            {
                Logger.E("[ContentViewBase] deselectAllItem() number is 0 ");
                return;
            }
            contentViewModel.DeSelectAllItems();
            selTotalSize = 0;
            List<Object> list = contentViewModel.GetDataList();

            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itemBase = list[i] as ContentBaseModel;
                if (itemBase != null)
                {
                    itemBase.IsSelected = false;
                }
            }
            selectAllCheckBox(false);
            updateSelectItems();
        }

        /// <summary>
        /// The bool payload chooses select-all or deselect-all.
        /// </summary>
        private void onSelectAll(object o)
        {
            Logger.E("[ContentViewBase]onSelectAll");
            bool isSelect = (bool)o;
            string voiceText = "";
            if (isSelect)
            {
                selectAllItem();
                voiceText = TextResources.TextResources.Resources.COM_SID_SELECT_ALL + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else
            {
                deselectAllItem();
                voiceText = TextResources.TextResources.Resources.COM_SID_DESELECT_ALL + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            Logger.End("[ContentViewBase]onSelectAll");
        }

        /// <summary>
        /// Plays the first selected item with selectPlay set. With groups, each flat index i is
        /// shifted by one for every earlier group whose size is odd before the selection is
        /// checked. Group sizes [3, 4, 5] put i = 8 in group 2; only group 0 is odd, so index 9 is
        /// tested. Without groups the flat index is used directly.
        /// </summary>
        private void onPlaySelected(object o)
        {
            int count = contentViewModel.GetDataList().Count;
            ContentBaseModel item = null;
            List<Object> list = null;
            int groupLength = 0;

            int groupCount;
            int itemIndex;
            int tempEmptyCount = 0;
            int indexOfItemInSeal = 0;

            Logger.E("[ContentViewBase]onPlaySelected");


            list = contentViewModel.GetGropList();
            if (list != null)
            {
                groupLength = list.Count;
                Logger.E("[ContentViewBase]onPlaySelected groupLength = " + groupLength);
                int[] itemCountInEachGroup = new int[groupLength];

                for (int groupIndex = 0; groupIndex < groupLength; groupIndex++)
                {
                    ContentGroupModel _item = (ContentGroupModel)list[groupIndex];
                    int itemCountInGroup = _item.Size;
                    if (itemCountInGroup % 2 == 0)
                    {
                        itemCountInEachGroup[groupIndex] = 0;
                    }
                    else
                    {
                        itemCountInEachGroup[groupIndex] = 1;
                    }
                    Logger.E("[ContentViewBase]onPlaySelected itemCountInEachGroup in group: " + groupIndex + ":" + itemCountInEachGroup[groupIndex]);
                }


                for (int i = 0; i < count; i++)
                {

                    getGroupAndIndex(out groupCount, out itemIndex, i);
                    Logger.E("[ContentViewBase]onPlaySelected tempEmptyCount: " + tempEmptyCount);
                    Logger.E("[ContentViewBase]onPlaySelected groupIndex: " + groupCount);
                    Logger.E("[ContentViewBase]onPlaySelected itemIndex: " + itemIndex);
                    Logger.E("[ContentViewBase]onPlaySelected index: " + i);
                    if (groupCount == 0)
                    {
                        tempEmptyCount = 0;
                    }
                    else
                    {
                        for (int j = 0; j < groupCount; j++)
                        {
                            if (itemCountInEachGroup[j] != 0)
                            {
                                tempEmptyCount = tempEmptyCount + 1;
                            }
                        }
                    }

                    Logger.E("[ContentViewBase]startPlaySelItem tempEmptyCount: " + tempEmptyCount);

                    indexOfItemInSeal = i + tempEmptyCount;

                    Logger.E("[ContentViewBase]startPlaySelItem select index  in mycontent: " + i);
                    Logger.E("[ContentViewBase]startPlaySelItem select index  in indexOfItemInSeal: " + indexOfItemInSeal);
                    if (getSelectState(indexOfItemInSeal))
                    {
                        Logger.E("[ContentViewBase]startPlaySelItem  select status is true of item: " + indexOfItemInSeal);
                        item = contentViewModel.GetItem(i);
                        playItem(item, true);
                        break;
                    }

                    // Reset after each item so the next one counts its own earlier odd groups from
                    // zero.
                    tempEmptyCount = 0;


                }

            }

            else
            {
                Logger.E("[ContentViewBase]startPlaySelItem no group");

                for (int i = 0; i < count; i++)
                {
                    if (getSelectState(i))
                    {
                        Logger.E("[ContentViewBase]startPlaySelItem select index = " + i);
                        item = contentViewModel.GetItem(i);
                        playItem(item, true);
                        break;
                    }
                }

            }

        }

        /// <summary>
        /// Fills the navigation info for a progress popup: parent is the main view, the popup is
        /// destroyed on close, focus returns to the given widget, and the view model is passed as
        /// the parameter so the popup works on the current selection.
        /// </summary>
        private void setViewInforParam(Object o, string focurId)
        {
            ViewInfo _courseViewInfo = o as ViewInfo;
            if (_courseViewInfo != null)
            {
                _courseViewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                _courseViewInfo.navigateViewInfo.IsReplaceHistory = false;
                _courseViewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                _courseViewInfo.navigateViewInfo.IsDestroyView = true;
                _courseViewInfo.currentViewInfo.focusWidgetID = focurId;
                _courseViewInfo.navigateViewInfo.Parameter = contentViewModel;
            }
        }

        /// <summary>
        /// Starts sending the selection to the destination path in the payload, then opens the send
        /// progress popup, which gets the same view model.
        /// </summary>
        private void onSend(object o)
        {
            Logger.E("[ContentViewBase] onSend destination: " + o);
            string path = (string)o;
            contentViewModel.SetNavigation(1);
            contentViewModel.Send(path);

            ViewInfo viewInfor = new ViewInfo();
            setViewInforParam(viewInfor, "Options");

            Router.GetInstance().Navigate("SendProgressBarView", viewInfor);

        }

        /// <summary>
        /// Deleting is left to the delete progress popup, which receives the view model; the count
        /// is only logged.
        /// </summary>
        private void onDeleteSelected(object o)
        {
            int count = contentViewModel.GetDataList().Count;
            Logger.E("[ContentViewBase]onDeleteSelected count:" + count);

            ViewInfo viewInfor = new ViewInfo();
            setViewInforParam(viewInfor, "Options");

            Router.GetInstance().Navigate("DeleteProgressBarView", viewInfor);

        }

        /// <summary>
        /// Runs once after the three-second launch guard: it clears Global BlockFlag and stops,
        /// detaches and disposes the timer.
        /// </summary>
        private bool setBlockFlag(object source, EventArgs e)
        {
            Logger.E("[ContentViewBase]setBlockFlag");
            Global.GetInstance().BlockFlag = false;
            if (timerBlockFlag != null)
            {
                timerBlockFlag.Stop();
                timerBlockFlag.Tick -= setBlockFlag;
                timerBlockFlag.Dispose();
                timerBlockFlag = null;
            }
            return true;
        }

        /// <summary>
        /// Launches playback for one item. Common JSON fields are built, the folder trail is saved
        /// to vconf, and the type decides the target: photo player, video player or UHD popup, PVR
        /// player, or Music TV or the in-app music player. selectPlay adds the view model's prepare
        /// data and marks the play as SELECTED.
        /// </summary>
        private void playItem(ContentBaseModel itemBase, bool selectPlay = false)
        {
            Logger.E("[ContentViewBase] playItem");
            if (itemBase == null)
            {
                Logger.E("[ContentViewBase] playItem itemBase is null, return");
                return;
            }

            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[ContentViewBase] playItem item is null, return");
                return;
            }

            // Apart from music, a second launch within three seconds of the last is ignored
            // through Global BlockFlag.
            if (item.MediaItemType != ContentItemType.eItemMusic)
            {
                if (Global.GetInstance().BlockFlag)
                {
                    Logger.E("[ContentViewBase] blockFlag = true");
                    return;
                }
                Global.GetInstance().BlockFlag = true;
                timerBlockFlag = new Timer(3000);
                timerBlockFlag.Tick += setBlockFlag;
                timerBlockFlag.Start();
            }

            JsonData data = new JsonData();
            data["app_id"] = "mycontents";
            data["source_type"] = MyContentsUtility.GetInstance().GetCurrentSource(LaunchParamters.GetInstance().DeviceType);
            data["content_path"] = Global.GetInstance().CurrentPath;

            JsonData folderInfo = new JsonData();

            // Only the first depth entries of each stack array are copied, so the saved trail
            // matches the current folder.
            string[] mediaIdArray = Global.GetInstance().GetMediaIdArray();
            int mediaIdDepth = Global.GetInstance().GetMediaIdStackDepth();

            JsonData mediaIdJsonArray = new JsonData();
            mediaIdJsonArray.SetJsonType(JsonType.Array);
            for (int i = 0; i < mediaIdDepth; i++)
            {
                mediaIdJsonArray.Add(mediaIdArray[i]);
            }
            folderInfo["folder_id_count"] = mediaIdDepth.ToString();
            // The id list is stored as an already serialized JSON string: with depth 2,
            // folder_id_count is "2" and folder_id_list is the text ["<id1>","<id2>"].
            folderInfo["folder_id_list"] = mediaIdJsonArray.ToJson();

            string[] folderNameArray = Global.GetInstance().GetFolderPathArray();
            int folderNameDepth = Global.GetInstance().GetPathStackDepth();

            JsonData folderNameJsonArray = new JsonData();
            folderNameJsonArray.SetJsonType(JsonType.Array);
            for (int i = 0; i < folderNameDepth; i++)
            {
                folderNameJsonArray.Add(folderNameArray[i]);
            }

            folderInfo["folder_name_count"] = folderNameDepth.ToString();
            folderInfo["folder_name_list"] = folderNameJsonArray.ToJson();
            folderInfo["is_smartview"] = LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SMARTVIEW ||
                                        LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SECMOBILE;

            // The trail is written as one JSON string under memory/mycontents/last_info.
            Tizen.TV.System.Vconf.SetString("memory/mycontents/last_info", folderInfo.ToJson());

            data["device_type"] = LaunchParamters.GetInstance().DeviceTypeValue;
            Logger.E("LaunchParamters.GetInstance().DeviceTypeValue = " + LaunchParamters.GetInstance().DeviceTypeValue);
            data["media_id"] = item.ContentId;
            data["select_play"] = "ALL";
            if (selectPlay)
            {
                data["prepare_data"] = contentViewModel.GetPrepareData();
                data["select_play"] = "SELECTED";
            }
            else
            {
                data["prepare_data"] = null;
            }
            data["group_index"] = -1;
            // folder_id is the media id on top of the stack, or "/" at root.
            if (Global.GetInstance().GetPathStackDepth() > 0)
            {
                data["folder_id"] = Global.GetInstance().PeekMediaIdPath();
            }
            else
            {
                data["folder_id"] = "/";
            }

            // SmartView sources use the second entry of getSmartView2ndFolderId when there is more
            // than one, else the first.
            if (LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SMARTVIEW ||
                LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SECMOBILE)
            {
                List<string> list = contentViewModel.getSmartView2ndFolderId();
                if (list.Count > 1)
                {
                    data["folder_id"] = list[1];
                }
                else
                {
                    data["folder_id"] = list[0];
                }
                Logger.E("Play smart view item folderId:" + data["folder_id"]);
            }
            data["root_path"] = LaunchParamters.GetInstance().RootPath;
            data["xwindow_id"] = "0";
            data["device_name"] = LaunchParamters.GetInstance().DeviceName;
            // PTP bus and address are sent under two pairs of keys.
            if (LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_PTP)
            {
                data["device_busnumber"] = LaunchParamters.GetInstance().PtpBus.ToString();
                data["device_addressnumber"] = LaunchParamters.GetInstance().PtpAddress.ToString();
                data["bus_value"] = LaunchParamters.GetInstance().PtpBus.ToString();
                data["device_value"] = LaunchParamters.GetInstance().PtpAddress.ToString();
            }
            data["category_type"] = contentViewModel.GetSortType();
            data["thumbnail_path"] = item.ThumbnailPath;

            data["url"] = item.FilePath;

            // 360_content starts as "0"; stitch_type is "1" for StitchType 1, "0" for StitchType 2
            // and left out otherwise.
            data["360_content"] = "0";
            if (item.StitchType == 1)
            {
                data["stitch_type"] = "1";
            }
            else if (item.StitchType == 2)
            {
                data["stitch_type"] = "0";
            }
            data["content_type"] = contentType;

            int deviceType = LaunchParamters.GetInstance().DeviceType;
            string DEVICE_TYPE = Global.GetInstance().getDeviceTypeString(deviceType);
            string ent = LaunchParamters.GetInstance().EntryPoint;
            string TYPE = Global.GetInstance().getItemTypeString(item.MediaItemType);
            string descrip = "type=" + TYPE + "; device=" + DEVICE_TYPE + "; ent= " + ent;
            // Every launch that reaches this point sends a CONTENT_CLICK / EV002 KPI event with
            // item type, device type and entry point.
            KpiLogger.Instance.Send("CONTENT_CLICK", "EV002", descrip);
            if (item.MediaItemType == ContentItemType.eItem360Photo || item.MediaItemType == ContentItemType.eItemPhoto)
            {

                if (item.MediaItemType == ContentItemType.eItem360Photo)
                {
                    data["360_content"] = "1";
                }
                // is_8k is "1" when width exceeds 3840 or height exceeds 2160: 4000×3000 gives
                // "1", 3840×2160 gives "0".
                if (item.Width > 3840 || item.Height > 2160)
                {
                    data["is_8k"] = "1";
                }
                else
                {
                    data["is_8k"] = "0";
                }

                string[] imgFilter = MimeType.GetInstance().GetPhotoFilter();
                JsonData pictureFilter = new JsonData();
                pictureFilter.SetJsonType(JsonType.Array);
                foreach (string str in imgFilter)
                {
                    pictureFilter.Add(str);
                }
                data["media_extension_image"] = pictureFilter.ToJson();
                Logger.E("[ContentViewBase] Launch photo player param:" + data);
                StreamLineLog.Start(64, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "Mycontents.LauncherPhotoPlayer");
                Tizen.TV.Service.Seal.SealAul.LaunchApp("org.tizen.mycontent-photo-player-tv", data);
                Global.GetInstance().PauseType = 1;
                StreamLineLog.End(64);
            }
            else if (item.MediaItemType == ContentItemType.eItem360Video || item.MediaItemType == ContentItemType.eItemVideo || item.MediaItemType == ContentItemType.eItemUHDVideo)
            {
                if (item.MediaItemType == ContentItemType.eItem360Video)
                {
                    data["360_content"] = "1";
                }

                Logger.E("[ContentViewBase] playItem video item.Width: " + item.Width);
                Logger.E("[ContentViewBase] playItem video item.Height: " + item.Height);
                // Video wider than 4096 or taller than 2160 is sent with 360_content "0", even
                // when its type is 360 video: 5760×2880 gives "0".
                if (item.Width > 4096 || item.Height > 2160)
                {
                    Logger.E("[ContentViewBase] palyItem not 360 content");
                    data["360_content"] = "0";
                }
                Logger.E("[ContentViewBase] palyItem param[360_content]= " + data["360_content"]);

                data["full_path"] = item.FilePath;
                // The thumbnail folder is the base path plus storageId, which is empty for non-USB
                // sources.
                data["thumbnail_folder_path"] = ThumbFolderUtil.GetThumbnailBasePath() + storageId;
                data["device_id"] = LaunchParamters.GetInstance().DLNAId;
                string usbSerial = DeviceProvider.GetInstance().GetSerial(LaunchParamters.GetInstance().RootPath);
                data["hdd_serial"] = usbSerial;
                int xWindowId = 0;
                data["xwindow_id"] = xWindowId.ToString();
                string[] vFilter = MimeType.GetInstance().GetVideoFilter();
                JsonData videoFilter = new JsonData();
                videoFilter.SetJsonType(JsonType.Array);
                foreach (string str in vFilter)
                {
                    videoFilter.Add(str);
                }
                data["media_extension_video"] = videoFilter.ToJson();
                Logger.E("[ContentViewBase] media_extension_video :" + data["media_extension_video"]);
                // UHD video items only show the not-supported popup; PauseType is still set to 1
                // below.
                if (item.MediaItemType == ContentItemType.eItemUHDVideo)
                {
                    playUHDVideo();
                }
                else
                {
                    Logger.E("Launch APP_ID_VIDEO_PLAYER player param:" + data);
                    SealAul.LaunchApp("org.tizen.mycontent-video-player-tv", data);
                }
                Global.GetInstance().PauseType = 1;

            }
            else if (item.MediaItemType == ContentItemType.eItemPvr)
            {
                int xWindowId = -1;
                data["xwindow_id"] = xWindowId.ToString();
                // PVR launches need a file name after the last '/': "a/b/c.ts" gives "c.ts"; a
                // path without '/' returns without launching.
                int index = item.FilePath.LastIndexOf('/');
                Logger.E("item.FilePath = " + item.FilePath);
                Logger.E("index = " + index);
                if (index == -1)
                {
                    return;

                }
                string fileName = item.FilePath.Substring(index + 1);
                Logger.E("fileName = " + fileName);
                data["file_name"] = fileName;

                data["full_path"] = item.FilePath;
                data["device_id"] = LaunchParamters.GetInstance().RootPath;
                Logger.E("Launch APP_ID_PVR_PLAYER player param:" + data);
                SealAul.LaunchApp("org.tizen.pvrplayer", data);
                Logger.E("[ContentViewBase] Launch PVR player, param = " + data);
                Global.GetInstance().PauseType = 1;

            }

            else if (item.MediaItemType == ContentItemType.eItemMusic)
            {
                // When the source supports Music TV, a separate app gets its own parameter set;
                // otherwise the in-app music player view is opened.
                if (MyContentsUtility.GetInstance().IsSupportMusicTV(LaunchParamters.GetInstance().DeviceType))
                {
                    Logger.E("[ContentViewBase] Launch MusicTV ####################");
                    JsonData data1 = new JsonData();
                    data1["launched_by"] = "mycontents";
                    data1["device_path"] = Global.GetInstance().CurrentPath;
                    data1["selected_file"] = item.DisplayName;
                    data1["title"] = item.ContentTitle;
                    data1["media_id"] = item.ContentId;
                    data1["selected_play"] = "ALL";
                    data1["category_type"] = contentViewModel.GetSortType();
                    data1["source_type"] = MyContentsUtility.GetInstance().GetCurrentSource(LaunchParamters.GetInstance().DeviceType);
                    if (selectPlay)
                    {
                        data1["prepare_data"] = contentViewModel.GetPrepareData();
                        data1["select_play"] = "SELECTED";
                    }
                    data1["__K_SPLASH_SCREEN"] = "LA_UI_DEFAULT";
                    Global.GetInstance().PauseType = 1;
                    Logger.E("Launch MusicTV player param:" + data1);
                    SealAul.LaunchApp("com.quavilor.tv.music-tv", data1);
                }
                else
                {
                    Logger.E("[ContentViewBase] Launch Musicplayer ####################");

                    // Leaving the Browser status here keeps any predecode timer that fires later
                    // from sending a request.
                    MyContentsStatusMachine.ChangeStatus(MyContentsStatusMachine.StatusType.MusicPlayerLocal);

                    JsonData data3 = new JsonData();
                    data3["thumbnail_path"] = item.ThumbnailPath;
                    data3["url"] = item.FilePath;
                    data3["title"] = item.ContentTitle;
                    data3["lastsaved"] = item.Date;
                    data3["artist"] = item.Artist;
                    data3["content_path"] = Global.GetInstance().CurrentPath;
                    data3["content_id"] = item.ContentId;
                    data3["category_type"] = contentViewModel.GetSortType();
                    data3["select_play"] = "ALL";
                    data3["album"] = item.Album;
                    data3["genre"] = item.Genre;
                    data3["duration"] = item.Duration;
                    data3["description"] = item.DisplayName;
                    data3["albumArtPath"] = item.FilePath;

                    if (selectPlay)
                    {
                        data3["prepare_data"] = contentViewModel.GetPrepareData();
                        data3["select_play"] = "SELECTED";
                    }

                    // DLNA and SmartView sources pass the DLNA id to the music player's own
                    // LaunchParamters singleton, other sources pass the mount path; the device
                    // fields are copied afterwards in every case.
                    if (LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DLNA)
                    {
                        if (Global.GetInstance().GetPathStackDepth() > 0)
                        {
                            data3["folder_id"] = Global.GetInstance().PeekMediaIdPath();
                        }
                        else
                        {
                            data3["folder_id"] = "/";
                        }
                        data3["device_type"] = "SOURCE_DLNA";
                        MyContents.Musicplayer.LaunchParamters.GetInstance().DLNAId = LaunchParamters.GetInstance().DLNAId;
                    }
                    else if (LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SMARTVIEW ||
                            LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SECMOBILE)
                    {
                        List<string> list = contentViewModel.getSmartView2ndFolderId();
                        if (list.Count > 1)
                        {
                            data3["folder_id"] = list[1];
                        }
                        else
                        {
                            data3["folder_id"] = list[0];
                        }
                        Logger.E("Play smart view music folderId:" + data3["folder_id"]);
                        data3["device_type"] = "SOURCE_DLNA";
                        MyContents.Musicplayer.LaunchParamters.GetInstance().DLNAId = LaunchParamters.GetInstance().DLNAId;
                    }
                    else
                    {
                        data3["device_type"] = "SOURCE_MSC";
                        MyContents.Musicplayer.LaunchParamters.GetInstance().MountPath = LaunchParamters.GetInstance().MountPath;
                    }

                    MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceTypeValue = LaunchParamters.GetInstance().DeviceTypeValue;
                    MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceName = LaunchParamters.GetInstance().DeviceName;
                    MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceType = LaunchParamters.GetInstance().DeviceType;
                    MyContents.Musicplayer.LaunchParamters.GetInstance().CalledApp = "MyContents";
                    EventMediator.Trigger("HideMain");
                    Logger.E("[ContentViewBase] hide main view before show musicplayer view, or musicplayer view will overlap the browser view");
                    // The grid's widget id is saved as the return focus, which ResumeView turns
                    // into a SetFocus "ContentGridList" event.
                    ViewInfo viewInfor = new ViewInfo();
                    viewInfor.navigateViewInfo.ParentView = mainView.GetRootView();
                    viewInfor.navigateViewInfo.IsDestroyView = true;
                    viewInfor.currentViewInfo.focusWidgetID = "ContentGridList";
                    viewInfor.currentViewInfo.Parameter = data3;
                    Router.GetInstance().Navigate("MusicPlayerView", viewInfor);
                    AppStatus.GetInstance().IsContentMusicPlayerExist = true;
                }
            }
        }

        /// <summary>
        /// Shows an information popup instead of playing a UHD video; FilterBy is saved as the
        /// return focus and ResumeView restores it.
        /// </summary>
        private void playUHDVideo()
        {
            Logger.E("[ContentViewBase] playUHDVideo, only filter button existed");
            ViewInfo infor = new ViewInfo();
            infor.currentViewInfo.focusWidgetID = "FilterBy";
            infor.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            infor.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
            infor.navigateViewInfo.IsDestroyView = true;

            SubListInfo info = new SubListInfo();
            info.msgStyle = "oneButton";
            info.msgTitle = "Information";
            info.msgContentText = TextResources.TextResources.Resources.TV_SID_FILE_NOT_SUPPORTE_UHD_2014_2016;
            info.msgDescription = "play UHD item";
            info.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;
            infor.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("CommonPopupView", infor);

        }

        /// <summary>
        /// Turns checkbox mode on or off for every loaded, enabled cell in every group; switching
        /// off also clears the checked state. Dimmed and unloaded cells are left alone.
        /// </summary>
        private void showCheckBox(bool flag)
        {
            Logger.E("[ContentViewBase] showCheckBox : " + flag);
            if (gridListView == null)
            {
                Logger.E("[ContentViewBase] showCheckBox  gridListView is null return");
                return;
            }
            if (gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] showCheckBox  gridListView is null return");
                return;
            }

            for (int i = 0; i < gridListView.GetList().GetGroupCount(); i++)
            {
                for (int j = 0; j < gridListView.GetList().GetItemCount(i); j++)
                {
                    ImageItem imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(i, j);
                    if (imageItem != null)
                    {
                        if (imageItem.StateEnabled)
                        {
                            imageItem.StateEditabled = flag;
                            if (flag == false)
                            {
                                imageItem.StateSelected = flag;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enters edit mode with the edit type in the payload: selection and size are reset and,
        /// when a grid exists, counts are published, cells are dimmed, the buttons are enabled or
        /// disabled and checkboxes are shown. Without a grid only the flags change, and
        /// onContentDataReady publishes the counters once data arrives.
        /// </summary>
        private void enterEdit(object o)
        {
            Logger.E("[ContentViewBase] enterEdit o :" + o);
            editType = (int)o;
            firstEnterEdit = true;
            contentViewModel.DeSelectAllItems();
            selTotalSize = 0;
            isInEdit = true;
            if (gridListView != null)
            {
                Logger.E("[ContentViewBase] gridListView != null!");
                Logger.I("for send data for EditModeView, for play voice text while no need to request data");
                getEachTypeCount();
                gridListView.SetEditStatus(isInEdit, editType);
                // Dimming comes before showCheckBox, which skips disabled cells, so unselectable
                // items never get a checkbox.
                dimUnselectableItem();

                Logger.E("[ContentViewBase] enterEdit recordingCount = " + recordingCount);

                if (checkAllItemIsUnableToselect())
                {
                    Logger.E("[[ContentViewBase]] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E("[ContentViewBase] disable selectAll and operation!");
                }
                else
                {
                    Logger.E("[ContentViewBase] item exist, enable selectAll button!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }

                showCheckBox(true);
            }
            else
            {
                Logger.E("[ContentViewBase] gridListView == null， getting data is not finished in XXXContentView, recordingCount = " + recordingCount);
            }
        }

        /// <summary>
        /// Leaves edit mode and resets the edit state. exitMultiSelectView re-enables every loaded
        /// cell before showCheckBox(false) runs, because showCheckBox skips disabled cells and
        /// would otherwise leave them in edit state.
        /// </summary>
        private void exitEdit(object o = null)
        {
            Logger.E("[ContentViewBase] exitEdit");
            isInEdit = false;
            firstEnterEdit = false;
            editType = -1;

            if (gridListView != null)
            {
                gridListView.SetEditStatus(isInEdit, editType);
            }
            exitMultiSelectView();
            showCheckBox(false);
        }

        /// <summary>
        /// Clears each model's selection flag and re-enables every loaded cell that
        /// dimUnselectableItem may have disabled.
        /// </summary>
        private void exitMultiSelectView()
        {
            Logger.E("[ContentViewBase] exitMultiSelectView()");
            if (gridListView == null)
            {
                return;
            }

            ImageItem imageItem = null;

            int totalCount = contentViewModel.GetDataList().Count;
            List<Object> list = contentViewModel.GetDataList();
            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itemBase = list[i] as ContentBaseModel;
                if (itemBase != null)
                {
                    itemBase.IsSelected = false;
                }

                int gropIndex = 0;
                int inGroupIndex = 0;
                getGroupAndIndex(out gropIndex, out inGroupIndex, i);
                Logger.E("[ContentViewBase] exitMultiSelectView gropIndex: " + gropIndex);
                Logger.E("[ContentViewBase] exitMultiSelectView indexInGroup: " + inGroupIndex);

                if (gridListView.GetList() != null)
                {
                    imageItem = gridListView.GetList().GetLoadedItemView(gropIndex, inGroupIndex) as ImageItem;
                }
                if (imageItem != null)
                {
                    imageItem.StateEnabled = true;
                }
            }
        }

        /// <summary>
        /// True when edit mode has nothing to select: an empty list, or one of only folders, upper
        /// folders and empty entries. For sending, records also count as unselectable; for
        /// deleting, recording items do instead of empty entries. Delete mode with 5 entries of
        /// which 1 folder, 1 upper folder and 3 recording gives true.
        /// </summary>
        public bool checkAllItemIsUnableToselect()
        {
            bool flag = false;

            int totalCount = 0;
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            Logger.E("[ContentViewBase] checkAllItemIsUnableToselect there is no content or not!");
            contentViewModel.GetEachCount(out totalCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount, out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);

            Logger.E("checkAllItemIsUnableToselect totalCount:" + totalCount + ", folderCount:" + folderCount);
            Logger.E("checkAllItemIsUnableToselect upperFolderCount:" + upperFolderCount + ", imagecount:" + imageCount);
            Logger.E("checkAllItemIsUnableToselect musiccount:" + musicCount + ", recordcount:" + recordCount);
            Logger.E("checkAllItemIsUnableToselect scsacount:" + scsaCount + ", uhdcount:" + uhdCount);
            Logger.E("checkAllItemIsUnableToselect videocount:" + videoCount);
            Logger.E("checkAllItemIsUnableToselect emptycount:" + emptyCount);
            Logger.E("checkAllItemIsUnableToselect video360count:" + video360Count);
            Logger.E("checkAllItemIsUnableToselect image360count:" + image360Count);

            if (totalCount == 0 || ((totalCount != 0) && ((folderCount + upperFolderCount + emptyCount) == totalCount)))
            {
                flag = true;
            }
            else
            {
                if (editType == 1)
                {
                    if ((folderCount + upperFolderCount + recordCount + emptyCount) == totalCount)
                    {
                        flag = true;
                    }
                }
                else if (editType == 2)
                {
                    Logger.E("[ContentViewBase] checkAllItemIsUnableToselect recordingCount = " + recordingCount);
                    if ((folderCount + upperFolderCount + recordingCount) == totalCount)
                    {
                        flag = true;
                    }
                    else
                    {
                        Logger.E("[ContentViewBase] folderCount + upperFolderCount + recordingCount != totalCount");
                        Logger.E("[ContentViewBase] the record item existed for selecting of deleting , so return false");
                    }
                }
            }
            Logger.E("[checkAllItemIsUnableToselect]  ret = " + flag);
            return flag;
        }

        /// <summary>
        /// Builds groupBorder as running totals of group sizes, [3, 7, 9] for sizes 3, 4 and 2, or
        /// sets it to null without groups. The first group is read directly, so a non-null group
        /// list is expected to be non-empty; a non-group entry leaves its slot 0.
        /// </summary>
        private void genGroupBorder()
        {
            int groupCount = 0;
            Logger.E("[ContentViewBase] genGroupBorder ");
            List<Object> groupList = contentViewModel.GetGropList();
            Logger.E("genGroupBorder list is null: " + (groupList == null));
            if (groupList != null)
            {
                List<Object> dataList = contentViewModel.GetDataList();
                groupCount = groupList.Count;
                groupBorder = new int[groupCount];
                ContentGroupModel item = groupList[0] as ContentGroupModel;
                if (item != null)
                {
                    groupBorder[0] = item.Size;
                    Logger.E("groupBorder [0]: " + groupBorder[0]);
                    for (int i = 1; i < groupCount; i++)
                    {
                        item = groupList[i] as ContentGroupModel;
                        if (item != null)
                        {
                            groupBorder[i] = groupBorder[i - 1] + item.Size;
                        }
                        Logger.E("groupBorder " + i + ":" + groupBorder[i]);
                    }
                }
            }

            else
            {
                groupBorder = null;
            }
        }

        /// <summary>
        /// Flat index from (group, index): with [3, 7, 9], group 2 index 1 gives 7 + 1 = 8; without
        /// groups, or in group 0, the in-group index is returned.
        /// </summary>
        private int getIndexInCollection(int groupIndex, int indexInGroup)
        {
            Logger.E("[ContentViewBase] getIndexInCollection groupIndex:" + groupIndex + " indexInGroup:" + indexInGroup);
            int indexInCollection = 0;
            if (groupBorder == null || groupIndex == 0)
            {
                indexInCollection = indexInGroup;
            }
            else
            {
                indexInCollection = groupBorder[groupIndex - 1] + indexInGroup;
            }
            Logger.E("[ContentViewBase] getIndexInCollection return index:" + indexInCollection);
            return indexInCollection;
        }

        /// <summary>
        /// Inverse of getIndexInCollection: the group is the first border larger than the flat
        /// index. With [3, 7, 9], 8 gives group 2 index 1. A flat index at or past the last border
        /// finds no group and comes back unchanged as group 0.
        /// </summary>
        protected void getGroupAndIndex(out int groupIndex, out int indexInGroup, int indexInCollection)
        {
            int group = 0;
            int groupCount = 0;
            Logger.E("[ContentViewBase] getGroupAndIndex indexInCollection:" + indexInCollection);
            if (groupBorder != null)
            {
                groupCount = groupBorder.Length;
                Logger.E("getGroupAndIndex groupCount:" + groupCount);

                for (int i = 0; i < groupCount; i++)
                {
                    Logger.E("getGroupAndIndex groupBorder[" + i + "]:" + groupBorder[i]);
                    if (indexInCollection < groupBorder[i])
                    {
                        group = i;
                        break;
                    }
                }
                if (group > 0)
                {
                    indexInGroup = indexInCollection - groupBorder[group - 1];
                }
                else
                {
                    indexInGroup = indexInCollection;
                }
                groupIndex = group;
            }
            else
            {
                indexInGroup = indexInCollection;
                groupIndex = 0;
            }
            Logger.E("getGroupAndIndex indexInCollection:" + indexInCollection);
        }

        /// <summary>
        /// Disables the loaded cells of items that cannot be selected in the current edit type.
        /// Item types 5, 8, 9 and 10 are always disabled; type 3 is disabled for sending, and for
        /// deleting only when recording.
        /// </summary>
        private void dimUnselectableItem()
        {
            Logger.E("[ContentViewBase] dimUnselectableItem");
            ImageItem imageItem = null;
            if (gridListView == null)
            {
                Logger.E("[ContentViewBase] dimUnselectableItem gridListView is null, return ");
                return;
            }
            List<Object> list = contentViewModel.GetDataList();
            int count = contentViewModel.GetDataList().Count;
            Logger.E("[ContentViewBase] dimUnselectableItem gridListView is not null, itemCount = " + count);

            for (int i = 0; i < count; i++)
            {
                int itemType = -1;
                int groupIndex = 0;
                int indexInGroup = 0;
                ContentBaseModel itemBase = list[i] as ContentBaseModel;
                if (itemBase != null)
                {
                    itemType = itemBase.MediaItemType;
                }
                getGroupAndIndex(out groupIndex, out indexInGroup, i);
                Logger.E("[ContentViewBase] dimUnselectableItem gropIndex: " + groupIndex);
                Logger.E("[ContentViewBase] dimUnselectableItem indexInGroup: " + indexInGroup);
                Logger.E("[ContentViewBase] dimUnselectableItem itemType = " + itemType);

                switch (itemType)
                {
                    case 5:
                    case 8:
                    case 9:
                    case 10:
                        if (gridListView.GetList() != null)
                        {
                            imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup) as ImageItem;
                        }
                        if (imageItem != null)
                        {
                            imageItem.StateEnabled = false;
                            Logger.E("[ContentViewBase] dimUnselectableItem set imageItem state to false");
                        }
                        break;

                    case 3:
                        if (editType == 1)
                        {
                            if (gridListView.GetList() != null)
                            {
                                imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup) as ImageItem;
                            }
                            if (imageItem != null)
                            {
                                imageItem.StateEnabled = false;
                            }
                        }
                        else if (editType == 2)
                        {
                            bool isRecording = itemBase.IsRecording;
                            if (isRecording)
                            {
                                if (gridListView.GetList() != null)
                                {
                                    imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup) as ImageItem;
                                }
                                if (imageItem != null)
                                {
                                    imageItem.StateEnabled = false;
                                    Logger.E("[ContentViewBase] dimUnselectableItem recording index = " + i);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Opens a folder. The media id is pushed for every source. USB, USB PVR and disc sources
        /// also extend CurrentPath and check for the UHD folder, DLNA and PTP only push the name,
        /// and then the list is reloaded.
        /// </summary>
        private void enterFolder(ContentBaseModel item)
        {
            Logger.E("ContentViewBase enterFolder");

            Global.GetInstance().PushMediaId(item.ItemData.ContentId);

            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB
                || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR
                || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                string folderName = item.ItemData.DisplayName;

                Logger.E("[ContentViewBase] enterFolder folder： " + folderName);

                devicePath = LaunchParamters.GetInstance().MountPath;
                Logger.E("[ContentViewBase] enterFolder devicePath = " + devicePath);
                device = DeviceProvider.GetInstance().GetDeviceModel(devicePath);

                // Only a folder named "UHD Content" on a device whose model reports Uhd switches
                // on UHD mode; any other folder switches it off and restores the footer.
                if (device != null && folderName.Equals("UHD Content") && device.Uhd)
                {
                    Logger.E("[ContentViewBase]<enterFolder> enter UHD Content folder");
                    UHDContentFolder = true;
                    Global.GetInstance().UHDFlag = true;

                    Logger.E("[ContentViewBase]<enterFolder> enter UHD Content folder trigger: hide sortBy button");
                    EventMediator.Trigger("EnterUhd", folderName);
                }
                else
                {
                    Logger.E("[ContentViewBase] enterFolder UHD Content folder");
                    UHDContentFolder = false;
                    Global.GetInstance().UHDFlag = false;
                    EventMediator.Trigger("ExitUhd", folderName);
                }
                try
                {
                    Logger.E("[ContentViewBase] enterFolder device USB or PVR");
                    // On file-system sources CurrentPath grows by "/" + name; backFolder removes
                    // the name again with RemovePath.
                    Global.GetInstance().CurrentPath = Global.GetInstance().CurrentPath + "/" + folderName;
                    Global.GetInstance().PushPath(folderName);
                    EventMediator.Trigger("EventTypeAddFolderPath", folderName);
                }
                catch (Exception e)
                {
                    Logger.E("[ContentViewBase]<enterFolder>  exception error: " + e.Message);

                }
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
            {
                string folderName = item.ItemData.DisplayName;
                Global.GetInstance().PushPath(folderName);
                Logger.E("[ContentViewBase] DLNA/PTP enterFolder folder: " + folderName);
                EventMediator.Trigger("EventTypeAddFolderPath", folderName);
            }
            // Thumbnail requests are cancelled before the list is cleared because their results
            // carry indices into the old list.
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            try
            {
                removeGridlist();
                contentViewModel.ClearDataList();

                Logger.E("[ContentViewBase]<enterFolder>  clear informatrion");
                EventMediator.Trigger("ClearInfor", null);

                MakeDataSource(Global.GetInstance().CurrentPath);
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase]<enterFolder>  exception error: " + e.Message);

            }
        }

        /// <summary>
        /// Goes up one folder. It pops the path entry, trims CurrentPath on file-system sources,
        /// leaves UHD mode when the popped folder is "UHD Content" and reloads. An empty pop
        /// returns without reloading.
        /// </summary>
        private void backFolder()
        {
            Logger.E("[ContentViewBase] backFolder");
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            Logger.E("[ContentViewBase] backFolder path: " + Global.GetInstance().GetPathStack());
            int pathDepth = Global.GetInstance().GetPathStackDepth();
            Logger.E("[ContentViewBase] pathDepth: " + pathDepth);
            string folderName = Global.GetInstance().PopPath();
            Logger.E("[ContentViewBase] backFolder folder: " + folderName);
            if (folderName == null || folderName == "")
            {
                Logger.E("[ContentViewBase] backFolder folder is null return");
                return;
            }
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB
                || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR
                || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                Logger.E("[ContentViewBase] backFolder RemovePath");
                Global.GetInstance().RemovePath(folderName);
            }

            // The popped media id is the folder just left, so setGridListFocus puts focus back on
            // it in the parent list.
            lastFolderId = Global.GetInstance().PopMediaId();
            Logger.E("[ContentViewBase] backFolder to pop media ID ----lastFolderId： " + lastFolderId);
            devicePath = LaunchParamters.GetInstance().MountPath;
            Logger.E("-------0625---[ContentViewBase] backFolder  ----devicePath： " + devicePath);
            device = DeviceProvider.GetInstance().GetDeviceModel(devicePath);
            if (device != null)
            {
                Logger.E("-------0625---[ContentViewBase] backFolder device.Uhd is " + device.Uhd);
                if (folderName.Equals("UHD Content") && device.Uhd)
                {
                    Logger.E("[ContentViewBase] backFolder before Trigger EXIT_UHD");
                    Global.GetInstance().UHDFlag = false;
                    UHDContentFolder = false;
                    EventMediator.Trigger("ExitUhd");
                    Logger.E("[ContentViewBase] backFolder end Trigger EXIT_UHD");
                }
            }
            Logger.E("[ContentViewBase] backFolder");
            EventMediator.Trigger("EventTypeDelFolderPath");
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        /// <summary>
        /// Redraws the grid cell for a flat index whose thumbnail changed; UpdateItem takes the
        /// in-group index before the group.
        /// </summary>
        private void onThumbnailDone(object o)
        {
            StreamLineLog.Start(71, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "onThumbnailDone");
            int indexInCollection = (int)o;
            int groupIndex = 0;
            int indexInGroup = 0;
            Logger.E("ContentViewBase onThumbnailDone index:" + indexInCollection);
            getGroupAndIndex(out groupIndex, out indexInGroup, indexInCollection);
            //update GridlistView
            Logger.E("ContentViewBase onThumbnailDone index:" + indexInGroup);
            if (gridListView != null)
            {
                if (gridListView.GetList() != null)
                {
                    gridListView.GetList().UpdateItem(indexInGroup, groupIndex);
                }
            }
            StreamLineLog.End(71);
        }

        /// <summary>
        /// Requests an item thumbnail on demand, except on disc sources; the save path comes from
        /// the subclass's getThumbnailSavePath and the request is keyed by the flat index.
        /// </summary>
        private void onRequestThumbnail(object o)
        {
            StreamLineLog.Start(70, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "onRequestThumbnail");
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                Logger.E("contentviewbase OnRequestThumbnail BD disc not show thumbnail");
                return;
            }
            int indexInCollection = (int)o;
            Logger.E("contentviewbase onRequestThumbnail indexOfList:" + indexInCollection);

            int source = MyContentsUtility.GetInstance().GetCurrentSourceInt(LaunchParamters.GetInstance().DeviceType);
            Logger.I("contentviewbase onRequestThumbnail source:" + source);

            ContentBaseModel item = contentViewModel.GetItem(indexInCollection);
            if (item == null)
            {
                StreamLineLog.End(70);
                return;
            }
            string mediaId = item.ItemData.ContentId;
            Logger.E("contentviewbase onRequestThumbnail mediaId:" + mediaId);
            string thumbnailPath = getThumbnailSavePath(source, mediaId);
            Logger.E("contentviewbase onRequestThumbnail thumbnailPath:" + thumbnailPath);
            contentViewModel.requestThumbnail(indexInCollection, thumbnailPath, source);
            StreamLineLog.End(70);
        }

        /// <summary>
        /// Requests a 109×79 folder thumbnail with onFolderThumbDone as callback. Folders for which
        /// IsBRAVATRAFolder returns 1, 2 or 3, and DLNA, SmartView, PTP and disc sources, are
        /// skipped. A zero return_ecode stores the returned handle against the folder's index.
        /// </summary>
        protected void OnRequestFolderThumbnail(object o)
        {
            int folderIndex = (int)o;
            int source = MyContentsUtility.GetInstance().GetCurrentSourceInt(LaunchParamters.GetInstance().DeviceType);
            Logger.E("[ContentViewBase]OnRequestFolderThumbnail folderIndex = " + folderIndex);
            Logger.I("[ContentViewBase]OnRequestFolderThumbnail source = " + source);
            if (contentViewModel.GetDataList() == null)
            {
                Logger.E("OnRequestFolderThumbnail Gridlist is null");
                return;
            }

            ContentBaseModel item = contentViewModel.GetItem(folderIndex);
            int isBravatraFolderRet = MyContentsUtility.GetInstance().IsBRAVATRAFolder(item.ItemData.DisplayName, LaunchParamters.GetInstance().DeviceType);
            if (isBravatraFolderRet == 1 || isBravatraFolderRet == 2 || isBravatraFolderRet == 3)
            {
                Logger.E("OnRequestFolderThumbnail BRAVATRA folder " + item.ItemData.DisplayName);
                return;
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA ||
                    LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW ||
                    LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW ||
                    LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP ||
                    LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                Logger.E("OnRequestFolderThumbnail not support folder thumbnail in CSF, no need to request thumbnail");
                return;
            }
            else
            {
                JsonData result = contentViewModel.requestFolderThumbnail(folderIndex, 109, 79,
                                     source, onFolderThumbDone, contentType);

                Logger.E("[ContentViewBase] OnRequestFolderThumbnai result: " + result);
                if (result != null)
                {
                    if (int.Parse(result["return_ecode"].ToString()) == 0)
                    {
                        Logger.E("[ContentViewBase] OnRequestFolderThumbnai result[return_data].ToString()" + result["return_data"].ToString());
                        folderThumbnailHandle.Add(result["return_data"].ToString(), folderIndex);
                    }
                }
                else
                {
                    Logger.E("OnRequestFolderThumbnail return value is null");
                }
            }
        }

        /// <summary>
        /// Completes a folder thumbnail: the handle in folder_thumb_hande is looked up to find the
        /// folder index, and unknown handles are ignored. On error a default image chosen by
        /// contentType is used with FolderType -1; on success type 0 takes the first saved path,
        /// and types 1 and 2 only set FolderType. ThumbnailDone then redraws the cell.
        /// </summary>
        private void onFolderThumbDone(JsonData InValue)
        {
            int folderIndex = -1;
            Logger.E("onFolderThumbDone InValue " + InValue);
            if (folderThumbnailHandle.ContainsKey(InValue["folder_thumb_hande"].ToString()) == true)
            {
                Logger.E("[ContentViewBase] OnupdateFolderIcon folderThumbnailHandle folder_thumb_hande= " + InValue["folder_thumb_hande"].ToString());
                folderIndex = folderThumbnailHandle[InValue["folder_thumb_hande"].ToString()];
                Logger.E("[ContentViewBase] OnupdateFolderIcon folderThumbnailHandle folderIndex= " + folderIndex);
            }
            if (folderIndex == -1)
            {
                Logger.E("Can't find folder index");
                return;
            }

            ContentBaseModel item = contentViewModel.GetItem(folderIndex);
            if (contentViewModel.GetDataList() == null)
            {
                Logger.E("updateFolderIcon GridList is null");
                return;
            }
            int errCode = (int)InValue["folder_thumb_error_code"];
            Logger.E("updateFolderIcon eventCode =" + errCode);
            if (errCode != 0)
            {
                Logger.I("updateFolderIcon eventCode fail contentType =" + contentType);

                string folderImage = null;
                // Content types outside the five listed leave a null thumbnail path.
                if (contentType.Equals("CONTENT-FOLDER"))
                {
                    folderImage = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_thumb_default.png";
                }
                else if (contentType.Equals("CONTENT-MUSIC"))
                {
                    folderImage = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_music.png";

                }
                else if (contentType.Equals("CONTENT-VIDEO"))
                {
                    folderImage = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                }
                else if (contentType.Equals("CONTENT-PVR"))
                {
                    folderImage = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                }
                else if (contentType.Equals("CONTENT-IMAGE"))
                {
                    folderImage = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_photo.png";
                }

                Logger.I("updateFolderIcon eventCode fail folderImage =" + folderImage);

                item.ItemData.FolderType = -1;
                item.ItemData.ThumbnailPath = folderImage;
                Logger.I("updateFolderIcon eventCode fail thumbnail done  ");
                EventMediator.Trigger("ThumbnailDone", folderIndex);
            }
            else
            {
                Logger.E("updateFolderIcon eventcode success folder_thumb_type = " + (int)InValue["folder_thumb_type"]);
                int folderThumbType = (int)InValue["folder_thumb_type"];
                if (folderThumbType == 0)
                {
                    Logger.E("updateFolderIcon success folder_thumb_save_paths = " + InValue["folder_thumb_save_paths"]);
                    JsonData folderImage = InValue["folder_thumb_save_paths"];
                    item.ItemData.FolderType = folderThumbType;

                    JsonData folderImagData = InValue["folder_thumb_save_paths"];
                    item.ItemData.ThumbnailPath = folderImagData[0].ToString();
                }
                else if (folderThumbType == 1)
                {
                    item.ItemData.FolderType = folderThumbType;
                    Logger.E("updateFolderIcon success imageItem FolderType = " + item.ItemData.FolderType);
                }
                else if (folderThumbType == 2)
                {
                    item.ItemData.FolderType = folderThumbType;
                    Logger.E("updateFolderIcon success imageItem FolderType = " + item.ItemData.FolderType);
                }
                Logger.I("updateFolderIcon eventCode success thumbnail done  ");
                //ThumbnailDone is used to update grouplist thumbnail now
                EventMediator.Trigger("ThumbnailDone", folderIndex);
            }

        }

        /// <summary>
        /// Overridden to start loading scanPath, normally through one of the request helpers below;
        /// partialUpdate is passed on as RequestOption.partialUpdate in requestUSBData.
        /// </summary>
        public virtual void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
        }

        /// <summary>
        /// Restores the browser when it is shown again after a player. SealApi is recreated unless
        /// PauseType is 2 and the status is rewritten. DMR statuses only clear the share info.
        /// Otherwise the player's db/player/shareinfo JSON chooses between a reload, refocusing the
        /// played item or just showing the grid, and the share info is always cleared at the end.
        /// </summary>
        private void onResumeFromPlayer(object o = null)
        {
            Logger.E("[contentviewbase] onResumeFromPlayer");
            string palyer = "";
            if (o != null)
            {
                palyer = o as string;
            }
            Logger.E("[contentviewbase] onResumeFromPlayer player: " + palyer);
            StreamLineLog.Start(185, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "new sealapi");
            Logger.E("[contentviewbase] Global.GetInstance().PauseType = " + Global.GetInstance().PauseType);
            //Dmr musicplayer will be created new sealwrap, it is not required to create the sealApi in contentView
            if (Global.GetInstance().PauseType != 2)
            {
                sealAPI = new SealApi();
                sealAPI.Initialize();
            }
            else
                Logger.E("[contentviewbase] onResumeFromPlayer. Dmr musicplayer, no need to init sealApi again");
            StreamLineLog.End(185);
            MenuController.DisableMenu();
            MyContentsUtility.GetInstance().WriteMycontentStatusBD();
            MyContentsUtility.GetInstance().WriteMycontentStatus(
                                              "on",
                                              LaunchParamters.GetInstance().DeviceName,
                                              LaunchParamters.GetInstance().DeviceTypeValue);

            if (LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SMARTVIEW ||
                LaunchParamters.GetInstance().DeviceType == MyContentsUtility.SOURCE_DMS_SECMOBILE)
            {
                contentViewModel.clearSmartViewData();
            }

            if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerDmr ||
                MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatusMachine.StatusType.MusicPlayerTVDmr)
            {
                Logger.E("[contentviewbase] Current status is DMR, do not refresh cotnent list, clear player infor & return");
                Tizen.TV.System.Vconf.SetString("db/player/shareinfo", "");
                return;
            }

            Logger.E("[contentviewbase] onResumeFromPlayer  isFocusActive " + Global.GetInstance().FocusFlag);
            if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null)
            {
                Logger.E("[contentviewbase] onResumeFromPlayer contentView.GetGridList!= null");
                string value = Tizen.TV.System.Vconf.GetString("db/player/shareinfo");
                Logger.E("[contentviewbase] onResumeFromPlayer db/player/shareinfo: " + value);
                // With no share info the grid is shown and focused, except while a send or delete
                // progress view is current or the grid is marked for destruction.
                if (string.IsNullOrEmpty(value))
                {
                    IBaseView currentView = RouterController.GetInstance().GetCurrentView();
                    if (currentView != null)
                    {
                        string currentViewName = currentView.ToString();
                        Logger.E("vconf value for db/player/shareinfo is null, CurrentViewName is " + currentViewName);
                        // when config changed, the progress view may be created. in this condition, show gridlist and set focus on it is not right
                        if (!currentViewName.Equals("MyContents.Browser.SendProgressBarView") &&
                            !currentViewName.Equals("MyContents.Browser.DeleteProgressBarView"))
                        {
                            if (!gridListReadyToDestroy)
                            {
                                mainView.GetContentView().GetGridList().ShowList();
                            }
                            if (Global.GetInstance().FocusFlag)
                            {
                                SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());

                            }
                            else
                            {
                                SAFFocusMgr.GetInstance().DeactiveFocusedView = mainView.GetContentView().GetGridList().GetList();
                            }

                        }
                    }
                }
                else
                {
                    string focusMediaId = "";
                    bool needToUpdate = false;
                    if (!string.IsNullOrEmpty(value))
                    {
                        JsonData data = LitJson.JsonMapper.ToObject(value);
                        if (palyer != null)
                        {
                            // Returning from the music player, share info written by another app
                            // is discarded without changing focus.
                            if (palyer.Equals("MUSICPLAYER"))
                            {
                                string appName = (string)data["app_name"];
                                if (!appName.Equals("musicplayer"))
                                {
                                    Logger.E(" MUSICPLAYER ,appName is not music player ");
                                    Tizen.TV.System.Vconf.SetString("db/player/shareinfo", "");
                                    return;
                                }
                            }

                        }
                        else
                        {
                            Logger.E("[contentviewbase] onResumeFromPlayer player is null ");

                        }
                        focusMediaId = (string)data["media_id"];
                        Logger.E("[contentviewbase] mediaid : " + focusMediaId);
                        int index = -1;
                        int gropIndex = 0;
                        int indexInGroup = 0;
                        StreamLineLog.Start(186, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "calc focus index");
                        List<Object> dataList = contentViewModel.GetDataList();
                        // The played media id is matched against IndexOfCsf; on a match it is also
                        // kept in lastFolderId for a possible reload.
                        int indexOfList = contentViewModel.GetPageIndex(focusMediaId);
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            ContentBaseModel litem = dataList[i] as ContentBaseModel;
                            if (litem != null)
                            {
                                if (litem.IndexOfCsf == indexOfList)
                                {
                                    Logger.E("[contentviewbase] set mediaid:");
                                    lastFolderId = focusMediaId;
                                    index = i;
                                    break;
                                }
                            }
                        }
                        StreamLineLog.End(186);
                        if (data.ContainsKey("need_update"))
                        {
                            needToUpdate = (bool)data["need_update"];
                            Logger.E("[contentviewbase] need_update :" + needToUpdate);
                        }

                        // need_update destroys the grid and reloads; lastFolderId still holds the
                        // played id, so setGridListFocus returns focus to it.
                        if (needToUpdate)
                        {
                            Logger.E("[contentviewbase] Update :");
                            gridListView.Destroy();
                            gridListView = null;
                            contentViewModel.ClearDataList();
                            Logger.E("[contentviewbase]Global.GetInstance().CurrentPath =  " + Global.GetInstance().CurrentPath);
                            EventMediator.Trigger("ClearInfor", null);
                            MakeDataSource(Global.GetInstance().CurrentPath, true);
                        }
                        else
                        {

                            Logger.E("[contentviewbase] index : " + index);

                            // Without a reload the id is applied directly, so lastFolderId is
                            // cleared.
                            lastFolderId = "";
                            if (index > -1)
                            {
                                getGroupAndIndex(out gropIndex, out indexInGroup, index);
                                Logger.E("[contentviewbase] onResumeFromPlayer ShowView focusIndex: " + indexInGroup + ", focusGroupIndex:" + gropIndex);
                                Logger.E("[contentviewbase]onResumeFromPlayer ShowView gridListView = null :" + (gridListView == null));
                                if (gridListView != null && gridListView.GetList() != null)
                                {
                                    gridListView.GetList().SetFoucsItemIndex(indexInGroup, gropIndex);
                                    gridListView.ShowList();
                                    if (Global.GetInstance().FocusFlag)
                                    {
                                        SAFFocusMgr.GetInstance().SetFocus(gridListView.GetList());
                                    }
                                    else
                                    {
                                        SAFFocusMgr.GetInstance().DeactiveFocusedView = mainView.GetContentView().GetGridList().GetList();
                                    }
                                }

                            }
                            else
                            {
                                // this only happens when usb folder is delected during playing
                                // so in this case, just set focus on last
                                Logger.E("[contentviewbase]  Can not find file, just set focus to last postion ");
                                mainView.GetContentView().GetGridList().ShowList();
                                if (Global.GetInstance().FocusFlag)
                                {
                                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                                }
                                else
                                {
                                    SAFFocusMgr.GetInstance().DeactiveFocusedView = mainView.GetContentView().GetGridList().GetList();
                                }


                            }

                        }
                    }
                    else
                    {
                        mainView.GetContentView().GetGridList().ShowList();
                        if (Global.GetInstance().FocusFlag)
                        {
                            SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                        }
                        else
                        {
                            SAFFocusMgr.GetInstance().DeactiveFocusedView = mainView.GetContentView().GetGridList().GetList();
                        }
                        Logger.E("[contentviewbase]  value == null ");
                    }
                    Tizen.TV.System.Vconf.SetString("db/player/shareinfo", "");

                }
            }
        }


        /// <summary>
        /// PauseType 1, set by playItem for external players and the UHD popup, resumes as
        /// OTHER_PLAYER; any other value resumes as MUSICPLAYER.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[contentviewbase]ShowView! contentType:" + contentType);
            if (Global.GetInstance().PauseType == 1)
            {
                onResumeFromPlayer("OTHER_PLAYER");
            }
            else
            {
                onResumeFromPlayer("MUSICPLAYER");
            }

        }
        /// <summary>
        /// Only the no-content label is removed; the grid is kept.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[contentviewbase]HideView! content type:" + contentType);
            try
            {
                hideNoContent();
            }
            catch (Exception e)
            {
                Logger.E("[contentviewbase]HideView e:" + e.Message);
            }
        }
        /// <summary>
        /// Stops, detaches, disposes and nulls each predecode timer that exists, so a stopped timer
        /// never fires and the next focus move creates fresh ones.
        /// </summary>
        private void stopPredecodeTimer()
        {
            Logger.E("[contentviewbase] stopTimer");
            if (timerForVideoPredecode != null)
            {
                timerForVideoPredecode.Stop();
                timerForVideoPredecode.Tick -= timerCallback;
                timerForVideoPredecode.Dispose();
                timerForVideoPredecode = null;
            }
            if (timerForPhoto != null)
            {
                timerForPhoto.Stop();
                timerForPhoto.Tick -= photoTimerCallback;
                timerForPhoto.Dispose();
                timerForPhoto = null;
            }

            if (timerForMusic != null)
            {
                timerForMusic.Stop();
                timerForMusic.Tick -= musicTimerCallback;
                timerForMusic.Dispose();
                timerForMusic = null;
            }
        }

        /// <summary>
        /// Stops timers, removes every handler added in the constructor, destroys the grid and
        /// cancels thumbnail requests.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[contentviewbase]DestroyView! contentType:" + contentType);
            stopPredecodeTimer();
            EventMediator.Remove("ContentDataReady", onContentDataReady);
            EventMediator.Remove("EnterPtpFolder", onEnterPtPFolder);
            EventMediator.Remove("RequstThumbnail", onRequestThumbnail);
            EventMediator.Remove("RequstFolderThumbnail", OnRequestFolderThumbnail);
            EventMediator.Remove("ThumbnailDone", onThumbnailDone);
            EventMediator.Remove("GridListViewItemPress", onItemPress);
            EventMediator.Remove("GridListViewPlaykey", onPlayKey);
            EventMediator.Remove("GridListViewReturnKey", onReturn);
            EventMediator.Remove("FootviewReturn", onReturn);
            EventMediator.Remove("SortChange", onSortIndex);
            EventMediator.Remove("EnterMultiSelection", enterEdit);
            EventMediator.Remove("ExitMultiSelection", exitEdit);
            EventMediator.Remove("PlaySelected", onPlaySelected);
            EventMediator.Remove("SelectAll", onSelectAll);
            EventMediator.Remove("DeleteSelected", onDeleteSelected);
            EventMediator.Remove("EnterUhd", onEnterUhd);
            EventMediator.Remove("ExitUhd", onExitUhd);
            EventMediator.Remove("DeleteUpdate", onDeleteUpdate);
            EventMediator.Remove("Refresh", onRefresh);
            EventMediator.Remove("LongPressDelete", onLongViewDeletePress);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.Remove("ResumeFromPlayer", onResumeFromPlayer);
            EventMediator.Remove("SendToUSB", onSend);
            EventMediator.Remove("GetItem", onGetItem);
            EventMediator.Remove("GridViewVoiceNaviCmd", onProcessVoiceNavCmd);
            EventMediator.Remove("VoiceNavigation", onVoiceNavigation);
            EventMediator.Remove("VoiceNavigationKeyOneToNine", onVoiceNavigationKeyOneToNine);
            EventMediator.Remove("AddNewRecording", onAddNewRecording);

            if (gridListView != null)
            {
                gridListView.Destroy();
                gridListView = null;
            }

            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            Logger.E("[contentviewbase]DestroyView! end");
        }

        private void cancelAllFolderThumbRequest()
        {
            contentViewModel.cancelRequestFolderThumb();
        }

        private void cancelAllThumbnailRequest()
        {
            contentViewModel.CancelAllThumbnailRequest();
        }

        /// <summary>
        /// Sets directional focus links. In edit mode Up from the select, operation and cancel
        /// buttons goes to the grid and Down from the grid goes to the select button. Otherwise
        /// device types 1, 2 and 3 link the grid with filter, sort and options; DLNA with filter
        /// and options; PTP with filter if present, else options; SmartView with options below and
        /// its tab above.
        /// </summary>
        protected void setFocusRule(int deviceType)
        {
            Logger.E("Content view base setFocusRule ");
            Logger.E("Content view base setFocusRule isInEdit = " + isInEdit);
            if (isInEdit)
            {
                if (mainView.EditModeView.GetSelecButton() != null && mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null)
                {
                    Logger.E("Content view base setFocusRule selectbutton");
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.EditModeView.GetSelecButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.EditModeView.GetoprationBtn(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.EditModeView.GetCancelBtn(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.GetContentView().GetGridList().GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, mainView.EditModeView.GetSelecButton());
                }
                else
                {
                    Logger.E("Content view base setFocusRule selectbutton or contentview is null");
                }
            }
            else
            {
                if (gridListView == null)
                {
                    Logger.E("setFocusRule  gridListView == null  just return");
                    return;
                }
                if (deviceType == 1 || deviceType == 2 || deviceType == 3)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, footView.GetFilterButton(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetFilterButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetSortButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                }
                else if (deviceType == MyContentsUtility.SOURCE_DLNA)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, footView.GetFilterButton(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetFilterButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                }
                else if (deviceType == MyContentsUtility.SOURCE_PTP)
                {
                    if (footView.GetFilterButton() != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetFilterButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                        SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, footView.GetFilterButton(), false);
                    }
                    else
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, footView.GetOptionButton(), false);
                    }
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                }
                else if (deviceType == MyContentsUtility.SOURCE_DMS_SMARTVIEW ||
                        deviceType == MyContentsUtility.SOURCE_DMS_SECMOBILE)
                {
                    SmartView = Global.GetInstance().MainViewInstance.GetSmartView();
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, footView.GetOptionButton(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(), Tizen.NUI.BaseComponents.View.FocusDirection.Up, SmartView.GetTab(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(SmartView.GetTab(), Tizen.NUI.BaseComponents.View.FocusDirection.Down, gridListView.GetList(), false);
                }
            }

        }

        /// <summary>
        /// Builds the USB list request. Date sort uses CATEGORY-FOLDER-DATE, channel sort
        /// CATEGORY-FOLDER-CHANNEL_NUM, and anything else CATEGORY-FOLDER-TITLE, which alone sets
        /// param_is_partial. UHD mode replaces the category, in_folder follows path depth, and the
        /// options go to the view model after the loading indicator is shown.
        /// </summary>
        protected void requestUSBData(string scanPath, string contentType, string thumbnailBase, bool partialUpdate = false)
        {
            RequestOption option = new RequestOption();
            option.param_scan_path = scanPath;
            option.param_content_type = contentType;
            option.param_is_partial = false;
            option.partialUpdate = partialUpdate;

            Logger.E("[ContentViewBase] requestUSBData contentType: " + contentType);
            Logger.E("[ContentViewBase] requestUSBData mainView.GetFootView().SortByLastIndex = " + mainView.GetFootView().SortByLastIndex);
            // The sort is identified by comparing the footer's selected sort text with localized
            // strings, not by an id.
            if (OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_DATE)
            {
                option.param_sort_category = "CATEGORY-FOLDER-DATE";
            }
            else if (OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_CHANNEL)
            {
                option.param_sort_category = "CATEGORY-FOLDER-CHANNEL_NUM";
            }
            else
            {
                option.param_sort_category = "CATEGORY-FOLDER-TITLE";
                option.param_is_partial = true;
            }

            if (Global.GetInstance().UHDFlag)
            {
                Logger.E("[ContentViewBase] requestUSBData UHDContentFolder = true, set ro.param_is_uhd = true;-----------------");
                option.param_is_uhd = true;
                option.param_sort_category = "CATEGORY-UHD-FOLDER-WITHUPFOLDER";
                Logger.E("[ContentViewBase] requestUSBData set ro.param_is_uhd = true");
            }
            else
            {
                option.param_is_uhd = false;
                Logger.E("[ContentViewBase]requestUSBData set ro.param_is_uhd = false");
            }
            option.param_prepare_data = "mycontents";
            option.param_source_name = "SOURCE_MSC";
            option.thumbnailBase = thumbnailBase;

            Logger.E("Global.GetInstance().GetPathStackDepth() = " + Global.GetInstance().GetPathStackDepth());
            if (Global.GetInstance().GetPathStackDepth() > 0)
            {
                option.in_folder = true;
            }
            else
            {
                option.in_folder = false;
            }
            mainView.showLoading(!isMusicPlayerUI());

            contentViewModel.RequestListOption = option;
        }

        /// <summary>
        /// DLNA lists always sort by title; the folder comes from the media-id stack, with "/" at
        /// root.
        /// </summary>
        protected void requestDLNAData(string scanPath, string contentType, string thumbnailBase)
        {
            RequestOption option = new RequestOption();
            option.param_scan_path = scanPath;
            option.param_sort_category = "CATEGORY-FOLDER-TITLE";
            option.param_content_type = contentType;
            option.param_prepare_data = "mycontents";
            option.param_source_name = "SOURCE_DLNA";
            option.thumbnailBase = thumbnailBase;
            if (Global.GetInstance().GetMediaIdStackDepth() > 0)
            {
                option.in_folder = true;
                option.param_folder_id = Global.GetInstance().PeekMediaIdPath();
            }
            else
            {
                option.in_folder = false;
                option.param_folder_id = "/";
            }

            mainView.showLoading(!isMusicPlayerUI());
            contentViewModel.RequestListOption = option;
        }

        /// <summary>
        /// SmartView requests always start at folder "/" and remove any no-content label first.
        /// </summary>
        protected void requestSmartViewData(string scanPath, string contentType, string thumbnailBase)
        {
            Logger.E("[ContentViewBase] requestSmartViewData");
            hideNoContent();
            RequestOption option = new RequestOption();
            option.param_scan_path = scanPath;
            option.param_sort_category = "CATEGORY-FOLDER";
            option.param_content_type = contentType;
            option.param_prepare_data = "mycontents";
            option.param_source_name = "SOURCE_DLNA";
            option.thumbnailBase = thumbnailBase;
            option.param_folder_id = "/";
            mainView.showLoading(!isMusicPlayerUI());
            contentViewModel.RequestListOption = option;
        }

        /// <summary>
        /// PTP requests use fixed scan path "ptp" and the device's bus and address; the folder
        /// comes from the media-id stack, with "/" at root.
        /// </summary>
        protected void requestPTPData(string contentType, string thumbnailBase)
        {
            Logger.E("[Content View Base] requestPTPData");
            var addr = LaunchParamters.GetInstance().PtpAddress;
            var bus = LaunchParamters.GetInstance().PtpBus;


            RequestOption option = new RequestOption();
            option.param_source_name = "SOURCE_PTP";
            option.param_content_type = contentType;
            option.param_sort_category = "CATEGORY-FOLDER-TITLE";
            option.param_scan_path = "ptp";
            option.param_prepare_data = "test";
            option.param_model_name = "USB PTP Class Camera";
            option.param_bus_value = bus;
            option.param_device_value = addr;
            option.param_playlist_name = "";
            option.param_is_only_playlist = false;
            if (Global.GetInstance().GetMediaIdStackDepth() > 0)
            {
                option.in_folder = true;
                option.param_folder_id = Global.GetInstance().PeekMediaIdPath();
            }
            else
            {
                option.in_folder = false;
                option.param_folder_id = "/";
            }
            mainView.showLoading(!isMusicPlayerUI());
            contentViewModel.RequestListOption = option;
        }

        /// <summary>
        /// Unless the grid already has focus, the saved focus id is turned into a SetFocus event
        /// for FilterBy, SortBy, Options or ContentGridList, or DmrSetfocus for musicplayerDmr; a
        /// null view info or an unknown id changes nothing. The focus links are reset every time.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[CotnentViewBase] ResumeView! contentType:" + contentType);
            if (gridListView != null && gridListView.GetList() != null && gridListView.GetList().HasFocus())
            {
                Logger.E("if current focus is on Gridlist, do not set any focus");
            }
            else
            {


                string focusId = "";
                if (viewInfo != null)
                {
                    focusId = viewInfo.currentViewInfo.focusWidgetID;
                }
                Logger.E("[CotnentViewBase]ResumeView! focusId:" + focusId);
                if (focusId.Equals("FilterBy"))
                {
                    EventMediator.Trigger("SetFocus", "FilterBy");
                }
                else if (focusId.Equals("SortBy"))
                {
                    EventMediator.Trigger("SetFocus", "SortBy");
                }
                else if (focusId.Equals("Options"))
                {
                    EventMediator.Trigger("SetFocus", "Options");
                }
                else if (focusId.Equals("ContentGridList"))
                {
                    EventMediator.Trigger("SetFocus", "ContentGridList");
                }

                else if (focusId.Equals("musicplayerDmr"))
                {
                    Logger.E("focusid = musicplayerDmr");
                    EventMediator.Trigger("DmrSetfocus", null);
                }
                else if (focusId == "")
                {
                    Logger.E("[CotnentViewBase] focusid is null");
                }

            }
            setFocusRule(LaunchParamters.GetInstance().DeviceType);
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[CotnentViewBase] PauseView!");
        }

        /// <summary>
        /// Tells the video player's message port to drop any background decode started by
        /// preDecodeVideo.
        /// </summary>
        private void cancelDecodeVideo()
        {
            Logger.E("[CotnentViewBase] cancelDecodeVideo video file");
            Tizen.Applications.Bundle message = new Tizen.Applications.Bundle();
            if (message != null)
            {
                message.AddItem("init", "cancel-background-playback");
                Global.GetInstance().MessagePortInstance.Send(message, "org.tizen.mycontent-video-player-tv", "VIDEO_PLAYER_MESSAGE_PORT");
                message.Dispose();
                Logger.E("[CotnentViewBase] cancelDecodeVideo to dispose video message");
            }
        }

        /// <summary>
        /// Photo counterpart of cancelDecodeVideo, sent to the photo player's port.
        /// </summary>
        private void cancelDecodePhoto()
        {

            Logger.E("[CotnentViewBase] cancelDecodePhoto photo file");
            Tizen.Applications.Bundle message = new Tizen.Applications.Bundle();
            if (message != null)
            {
                message.AddItem("init", "cancel-background-playback");
                Global.GetInstance().PhotoMessagePortInstance.Send(message, "org.tizen.mycontent-photo-player-tv", "PHOTO_PLAYER_MESSAGE_PORT");
                message.Dispose();
                Logger.E("[CotnentViewBase] Dispose photo message");
            }
            Logger.E("[CotnentViewBase] cancelDecodePhoto send message end");
        }

        private void cancelDecodeMusic()
        {
            Logger.E("[CotnentViewBase] cancelDecodeMusic ");
            if (sealAPI != null)
            {
                sealAPI.CancelDecodeMusic();
            }
        }

        /// <summary>
        /// Sends a background-playback bundle for the item to the video player's port; invalid
        /// items produce no bundle and nothing is sent.
        /// </summary>
        private void preDecodeVideo(ContentBaseModel item)
        {
            Logger.E("[ContentViewBase] preDecodeVideo");
            Tizen.Applications.Bundle message = buildBundle(item);
            if (message != null)
            {
                Logger.E("[CotnentViewBase] cancelDecodeVideo to dispose video message");
                Global.GetInstance().MessagePortInstance.Send(message, "org.tizen.mycontent-video-player-tv", "VIDEO_PLAYER_MESSAGE_PORT");
                message.Dispose();
            }
        }

        private void preDecodePhoto(ContentBaseModel item)
        {
            Logger.E("[ContentViewBase] preDecodePhoto");
            Tizen.Applications.Bundle message = buildBundle(item);
            if (message != null)
            {
                Logger.E("[CotnentViewBase] cancelDecodeVideo to dispose Photo message");
                Global.GetInstance().PhotoMessagePortInstance.Send(message, "org.tizen.mycontent-photo-player-tv", "PHOTO_PLAYER_MESSAGE_PORT");
                message.Dispose();
            }
        }

        /// <summary>
        /// Builds the background-playback message for a predecode: source, file, sort, storage id
        /// as device_id, path and 360 flags. A null item or ItemData disposes the bundle and
        /// returns null.
        /// </summary>
        private Tizen.Applications.Bundle buildBundle(ContentBaseModel item)
        {
            Tizen.Applications.Bundle message = new Tizen.Applications.Bundle();

            if (item == null || item.ItemData == null)
            {
                Logger.E("[ContentViewBase] buildBundle item is null, invalid parameter");
                if (message != null)
                {
                    Logger.E("[CotnentViewBase] buildBundle dispose message");
                    message.Dispose();
                }
                return null;
            }

            message.AddItem("app_id", "mycontents");
            message.AddItem("init", "background-playback");
            message.AddItem("source_type", MyContentsUtility.GetInstance().GetCurrentSource(LaunchParamters.GetInstance().DeviceType));
            message.AddItem("file_name", item.ItemData.DisplayName);
            message.AddItem("content_type", contentType);
            message.AddItem("category_type", contentViewModel.GetSortType());
            message.AddItem("device_id", storageId);
            message.AddItem("folder_id", "");
            message.AddItem("full_path", item.ItemData.FilePath);
            if (item.ItemData.StitchType == 1)
            {
                message.AddItem("stitch_type", "1");
            }
            else if (item.ItemData.StitchType == 2)
            {
                message.AddItem("stitch_type", "0");
            }

            if (item.MediaItemType == ContentItemType.eItem360Photo || item.MediaItemType == ContentItemType.eItem360Video)
            {
                message.AddItem("360_content", "1");
            }
            else
            {
                message.AddItem("360_content", "0");
            }

            if (item.MediaItemType == ContentItemType.eItem360Video || item.MediaItemType == ContentItemType.eItemVideo || item.MediaItemType == ContentItemType.eItemUHDVideo)
            {
                Logger.E("[ContentViewBase] buildBundle video item.ItemData.Width: " + item.ItemData.Width);
                Logger.E("[ContentViewBase] buildBundle video item.ItemData.Height: " + item.ItemData.Height);
                if (item.ItemData.Width > 4096 || item.ItemData.Height > 2160)
                {
                    message.AddItem("360_content", "0");
                }
            }
            Logger.E("[ContentViewBase] buildBundle check if it is 360 content");
            message.AddItem("media_id", item.ItemData.ContentId);
            message.AddItem("root_path", LaunchParamters.GetInstance().MountPath);
            message.AddItem("group_index", "0");
            message.AddItem("device_name", LaunchParamters.GetInstance().DeviceName);
            message.AddItem("thumbnail_path", item.ItemData.ThumbnailPath);
            message.AddItem("thumbnail_folder_path", ThumbFolderUtil.GetThumbnailBasePath() + storageId);
            message.AddItem("url", item.ItemData.FilePath);
            return message;
        }

        /// <summary>
        /// Voice command "select N": the number is parsed from the text and focus moves to the Nth
        /// item counting from the first on-screen item. Date and channel sorts count across groups;
        /// other sorts count within one list and stop at the last on-screen item.
        /// </summary>
        private void onProcessVoiceNavCmd(object o)
        {
            string cmd = (string)o;
            Logger.E("[CotnentViewBase] onProcessVoiceNavCmd cmd: " + cmd);
            int startGroupIndex = 0;
            int startItemIndex = 0;
            int endGroupIndex = 0;
            int endItemIndex = 0;
            int cmdNum = 0;
            List<Object> _list;

            int groupIndex = 0;
            int itemIndex = 0;
            int grpCount = 0;

            if (gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("ContentViewBase  processVoiceCmd gridlist is null");
                return;
            }

            cmdNum = MyContentsUtility.GetInstance().GetNumberFromText(cmd);

            gridListView.GetList().GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);
            Logger.E("onProcessVoiceNavCmd startGroupIndex: " + startGroupIndex + ", startItemIndex: " + startItemIndex);
            Logger.E("onProcessVoiceNavCmd endGroupIndex: " + endGroupIndex + ", endItemIndex: " + endItemIndex);
            if (OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_DATE
                || OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_CHANNEL)
            {
                _list = contentViewModel.GetGropList();
                if (_list == null)
                {
                    return;
                }
                grpCount = _list.Count;
                Logger.E("onProcessVoiceNavCmd, totalGroupCount: " + grpCount);
                if (startGroupIndex > _list.Count - 1)
                {
                    Logger.E(" processVoiceCmd group count is out of scope ");
                    return;
                }
                ContentGroupModel group = _list[startGroupIndex] as ContentGroupModel;
                int groupTempIndex = startGroupIndex;

                itemIndex = startItemIndex;
                Logger.E("onProcessVoiceNavCmd----itemIndex: " + itemIndex);
                // Counting is 1-based and one is subtracted at the end. Groups [3, 4], start group
                // 0 item 0, N = 5: items 1 to 3 stay in group 0, item 4 wraps to group 1 item 1,
                // item 5 is group 1 item 2, which becomes index 1.
                for (int i = 1; i <= cmdNum; i++)
                {
                    group = _list[groupTempIndex] as ContentGroupModel;
                    if (group == null)
                    {
                        Logger.E("onProcessVoiceNavCmd group : " + i + " is null,  continue");
                        continue;
                    }
                    itemIndex++;
                    Logger.E("onProcessVoiceNavCmd----itemIndex: " + itemIndex);
                    if (itemIndex > group.Size)
                    {
                        groupTempIndex++;
                        itemIndex = 1;
                    }
                    Logger.E("onProcessVoiceNavCmd-----groupTempIndex: " + groupTempIndex);
                    // Counting past the last group parks on the last group's final item.
                    if (groupTempIndex >= grpCount)
                    {
                        groupTempIndex = grpCount - 1;
                        itemIndex = group.Size;
                    }
                }
                itemIndex--;
                groupIndex = groupTempIndex;
            }
            else
            {
                //no group
                groupIndex = 0;
                // Without groups, start 6 and N = 3 give index 8, limited to the last on-screen
                // index.
                itemIndex = startItemIndex + cmdNum - 1;
                if (itemIndex > endItemIndex)
                {
                    itemIndex = endItemIndex;
                }
            }
            Logger.E(" onProcessVoiceNavCmd itemIndex: " + itemIndex + " groupIndex: " + groupIndex);
            gridListView.GetList().SetFoucsItemIndex(itemIndex, groupIndex);
        }

        /// <summary>
        /// Numeric-key form of onProcessVoiceNavCmd with the number given directly as an int; the
        /// counting and limits are the same.
        /// </summary>
        private void onVoiceNavigationKeyOneToNine(object o)
        {
            int cmdNum = (int)o;
            Logger.E("[ContentViewBase] onVoiceNavigationKeyOneToNine cmdNum: " + cmdNum);
            int startGroupIndex = 0;
            int startItemIndex = 0;
            int endGroupIndex = 0;
            int endItemIndex = 0;

            int groupIndex = 0;
            int itemIndex = 0;
            int grpCount;
            List<Object> _list;
            if (gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] onVoiceNavigationKeyOneToNine gridlist is null");
                return;
            }

            gridListView.GetList().GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);
            Logger.E("onVoiceNavigationKeyOneToNine startGroupIndex: " + startGroupIndex + ", startItemIndex: " + startItemIndex);
            Logger.E("onVoiceNavigationKeyOneToNine endGroupIndex: " + endGroupIndex + ", endItemIndex: " + endItemIndex);
            if (OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_DATE ||
                OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_CHANNEL)

            {
                _list = contentViewModel.GetGropList();
                if (_list == null)
                {
                    return;
                }
                grpCount = _list.Count;
                Logger.E("onVoiceNavigationKeyOneToNine, totalGroupCount: " + grpCount);
                if (startGroupIndex > _list.Count - 1)
                {
                    Logger.E(" onVoiceNavigationKeyOneToNine group count is out of scope ");
                    return;
                }
                ContentGroupModel group = _list[startGroupIndex] as ContentGroupModel;
                int groupTempIndex = startGroupIndex;
                itemIndex = startItemIndex;
                Logger.E("onVoiceNavigationKeyOneToNine itemIndex: " + itemIndex);
                for (int i = 1; i <= cmdNum; i++)
                {
                    group = _list[groupTempIndex] as ContentGroupModel;
                    itemIndex++;
                    Logger.E("onVoiceNavigationKeyOneToNine----itemIndex: " + itemIndex);
                    if (group == null)
                    {
                        Logger.E("onVoiceNavigationKeyOneToNine group is null, continue");
                        continue;
                    }
                    if (itemIndex > group.Size)
                    {
                        groupTempIndex++;
                        itemIndex = 1;
                    }
                    Logger.E("onVoiceNavigationKeyOneToNine-----groupTempIndex: " + groupTempIndex);
                    if (groupTempIndex >= grpCount)
                    {
                        groupTempIndex = grpCount - 1;
                        itemIndex = group.Size;
                    }
                }
                itemIndex--;
                groupIndex = groupTempIndex;
            }
            else
            {
                Logger.I("onVoiceNavigationKeyOneToNine no group");
                groupIndex = 0;
                itemIndex = startItemIndex + cmdNum - 1;
                if (itemIndex > endItemIndex)
                {
                    itemIndex = endItemIndex;
                }
            }
            Logger.E(" onVoiceNavigationKeyOneToNine set focus to itemIndex: " + itemIndex + " groupIndex: " + groupIndex);
            gridListView.GetList().SetFoucsItemIndex(itemIndex, groupIndex);
        }

        /// <summary>
        /// Voice list navigation. Home goes to the first item, End to the last on-screen item, and
        /// up and down call the grid's Move. Left and right by N treat the grid as two rows: even
        /// indices in one, odd in the other, so a column is index / 2 and one column is two
        /// indices.
        /// </summary>
        private void onVoiceNavigation(object o)
        {
            JsonData voiceNav = (JsonData)o;
            Logger.I("[ContentViewBase] onVoiceNavigation voiceNav: " + voiceNav);
            string action = "";
            if (voiceNav == null)
            {
                Logger.E("[ContentViewBase] onVoiceNavigation voiceNav is null, return");
                return;
            }
            action = (string)voiceNav["action"];
            Logger.I("[ContentViewBase] onVoiceNavigation action: " + action);

            if (string.IsNullOrEmpty(action))
            {
                Logger.I("[ContentViewBase] onVoiceNavigation action is null return");
                return;
            }

            int startGroupIndex = 0;
            int startItemIndex = 0;
            int endGroupIndex = 0;
            int endItemIndex = 0;
            List<Object> _list = null;
            int groupIndex = 0;
            int itemIndex = 0;
            int grpCount = 0;
            int currentGroupIndex = 0;
            int currentItemIndex = 0;
            int step = 0;
            int itemCountInGroup = 0;
            int groupSize = 0;
            int groupColumn = 0;
            int leftStep = 0;
            int leftItem = 0;
            int leftColumn = 0;
            bool findIndex = false;
            bool hasGroup = false;
            if (gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] onVoiceNavigation gridlist is null");
                return;
            }

            if (OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_DATE ||
                    OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_CHANNEL)
            {
                hasGroup = true;
                _list = contentViewModel.GetGropList();
                if (_list == null)
                {
                    return;
                }
                grpCount = _list.Count;
                Logger.E("[ContentViewBase] onVoiceNavigation, totalGroupCount: " + grpCount);
            }
            else
            {
                Logger.I("[ContentViewBase] onVoiceNavigation no group");
                hasGroup = false;
            }

            gridListView.GetList().GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);
            Logger.E("[ContentViewBase] onVoiceNavigation startGroupIndex: " + startGroupIndex + ", startItemIndex: " + startItemIndex);
            Logger.E("[ContentViewBase] onVoiceNavigation endGroupIndex: " + endGroupIndex + ", endItemIndex: " + endItemIndex);

            gridListView.GetList().GetFocusItemIndex(out currentGroupIndex, out currentItemIndex);
            Logger.E("[ContentViewBase] onVoiceNavigation currentGroupIndex: " + currentGroupIndex + ", currentItemIndex: " + currentItemIndex);

            int itemCount = 0;
            bool findLast = false;
            Tizen.TV.NUI.GridView gridList = gridListView.GetList();
            itemCount = contentViewModel.GetDataList().Count;
            switch (action)
            {
                // Home always targets group 0 item 0, with or without groups.
                case "XF86ListHome":
                    Logger.E("[ContentViewBase] onVoiceNavigation XF86ListHome move to first item");
                    groupIndex = 0;
                    itemIndex = 0;
                    Logger.E("[ContentViewBase] onVoiceNavigation XF86ListHome groupIndex: " + groupIndex + ", itemIndex: " + itemIndex);
                    break;
                case "XF86ListEnd":
                    Logger.E("[ContentViewBase] onVoiceNavigation XF86ListEnd move to last item");
                    if (hasGroup)
                    {
                        Logger.E("[ContentViewBase] onVoiceNavigation move to last item of current screen");
                        groupIndex = endGroupIndex;
                        itemIndex = endItemIndex;
                        Logger.E("[ContentViewBase] onVoiceNavigation move to last item of current screen, groupIndex: " + groupIndex + ", itemIndex: " + itemIndex);
                    }
                    else
                    {
                        groupIndex = 0;
                        itemIndex = endItemIndex;
                        Logger.E("[ContentViewBase] onVoiceNavigation no group, groupIndex: " + groupIndex + ", itemIndex: " + itemIndex);
                    }
                    break;
                case "MOVE_UP_BY_N":
                    Logger.E("[ContentViewBase] onVoiceNavigation MOVE_UP_BY_N");
                    gridList.Move("Up");
                    break;
                case "MOVE_DOWN_BY_N":
                    Logger.E("[ContentViewBase] onVoiceNavigation MOVE_DOWN_BY_N");
                    gridList.Move("Down");
                    break;
                case "MOVE_RIGHT_BY_N":
                    step = (int)voiceNav["step"];
                    Logger.I("[ContentViewBase] onVoiceNavigation move right by N: " + step);
                    itemCount = contentViewModel.GetDataList().Count;

                    if (hasGroup)
                    {
                        _list = contentViewModel.GetGropList();
                        if (_list == null)
                        {
                            return;
                        }
                        grpCount = _list.Count;
                        Logger.E("o[ContentViewBase] nVoiceNavigation, totalGroupCount: " + grpCount);
                        if (currentGroupIndex > grpCount - 1)
                        {
                            Logger.E("[ContentViewBase] onVoiceNavigation group count is out of scope ");
                            return;
                        }
                        ContentGroupModel group = _list[currentGroupIndex] as ContentGroupModel;
                        groupSize = -1;
                        if (group != null)
                        {
                            Logger.E("[ContentViewBase] onVoiceNavigation group != null ");
                            groupSize = group.Size;
                        }
                        int groupTempIndex = currentGroupIndex;
                        Logger.E("[ContentViewBase] onVoiceNavigation groupTempIndex: " + groupTempIndex);
                        // Within the current group, moving right N columns adds 2N and keeps the
                        // row.
                        itemIndex = currentItemIndex + step * 2;
                        Logger.E("[ContentViewBase] onVoiceNavigation after step itemIndex: " + itemIndex);
                        if (itemIndex < groupSize)
                        {
                            groupIndex = currentGroupIndex;
                            Logger.E("[ContentViewBase] onVoiceNavigation after step groupIndex: " + groupIndex);
                            findIndex = true;
                            break;
                        }
                        else
                        {
                            // Otherwise the columns left in this group are taken off and later
                            // groups are walked, each using ceil(size / 2) columns. Groups [5, 4],
                            // group 0 index 2, N = 2: index 6 is past the group, one column
                            // remains (leftStep 1) and group 1 has 2, so focus lands on group 1
                            // index 0.
                            leftItem = groupSize - 1 - currentItemIndex;
                            Logger.E("[ContentViewBase] onVoiceNavigation leftItem: " + leftItem);
                            if (currentItemIndex % 2 == 0)
                            {
                                leftColumn = leftItem / 2;
                            }
                            else if (leftItem % 2 != 0)
                            {
                                leftColumn = leftItem / 2 + 1;
                            }
                            else
                            {
                                leftColumn = leftItem / 2;
                            }
                            Logger.E("[ContentViewBase] onVoiceNavigation move right by N, current group leftColumn: " + leftColumn);
                            leftStep = step - leftColumn;
                            Logger.E("[ContentViewBase] onVoiceNavigation move right by N, leftStep: " + leftStep);
                            for (int i = groupTempIndex + 1; i <= grpCount - 1; i++)
                            {
                                Logger.I("[ContentViewBase] leftStep: " + leftStep);
                                group = _list[i] as ContentGroupModel;
                                itemCountInGroup = gridList.GetItemCount(i);
                                Logger.E("[ContentViewBase] onVoiceNavigation find itemCountInGroup: " + itemCountInGroup);
                                groupSize = -1;
                                groupColumn = -1;
                                if (group != null)
                                {
                                    groupSize = group.Size;
                                    groupColumn = groupSize % 2 == 0 ? groupSize / 2 : groupSize / 2 + 1;
                                    Logger.E("[ContentViewBase] onVoiceNavigation find group.Size: " + group.Size);
                                }
                                Logger.E("[ContentViewBase] onVoiceNavigation find groupColumn: " + groupColumn);
                                if (leftStep < 1)
                                {
                                    Logger.I("[ContentViewBase] leftStep <= 0, break the circle ");
                                    break;
                                }
                                if (leftStep <= groupColumn)
                                {
                                    Logger.I("[ContentViewBase] onVoiceNavigation  " + leftStep);
                                    groupIndex = i;
                                    if (currentItemIndex % 2 == 0)
                                    {
                                        itemIndex = leftStep * 2 - 2;
                                        Logger.I("[ContentViewBase] onVoiceNavigation line 1 dest itemIndex" + itemIndex);
                                    }
                                    else
                                    {
                                        itemIndex = leftStep * 2 - 1;
                                        Logger.E("[ContentViewBase] onVoiceNavigation  line 2 dest itemIndex: " + (itemIndex));
                                        // Landing in the odd row of a group with an odd size is
                                        // limited to that group's last item.
                                        if (itemIndex > groupSize - 1)
                                        {
                                            itemIndex = groupSize - 1;
                                            Logger.E("[ContentViewBase] onVoiceNavigation  line 2 dest change itemIndex to its previous: " + (itemIndex));
                                        }
                                    }
                                    findIndex = true;
                                    break;
                                }
                                leftStep = leftStep - groupColumn;
                            }
                            Logger.I("[ContentViewBase] onVoiceNavigation find steo end");
                            // When the walk runs out of groups, focus stays where it was.
                            if (!findIndex)
                            {
                                Logger.I("[ContentViewBase] onVoiceNavigation move right find index fail, not change focus index");
                                groupIndex = currentGroupIndex;
                                itemIndex = currentItemIndex;
                                Logger.I("[ContentViewBase] onVoiceNavigation move right find index fail, groupIndex: " + groupIndex);
                                Logger.I("[ContentViewBase] onVoiceNavigation move right find index fail, itemIndex: " + itemIndex);
                            }
                        }
                    }
                    else
                    {
                        Logger.I("[ContentViewBase] onVoiceNavigation move right with no group");
                        groupIndex = 0;
                        Logger.I("[ContentViewBase] onVoiceNavigation move right with no group, itemCount: " + itemCount);
                        if (currentItemIndex > itemCount - 1)
                        {
                            Logger.I("[ContentViewBase] onVoiceNavigation move right with no group, noneffective currentItemIndex");
                            return;
                        }
                        Logger.I("[ContentViewBase] onVoiceNavigation with no group, currentItemIndex: " + currentItemIndex);
                        // Without groups, right by N adds 2N in either row; a target past the end
                        // leaves focus unchanged.
                        if (currentItemIndex % 2 == 0)
                        {
                            itemIndex = currentItemIndex + 2 * step;
                            Logger.I("onVoiceNavigation with no group, line 1 , itemIndex: " + itemIndex);
                            if (itemIndex > itemCount - 1)
                            {
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation dest index is not exist, not change itemIndex: " + itemIndex);
                            }
                        }
                        else
                        {
                            itemIndex = currentItemIndex + 2 * step;
                            Logger.I("onVoiceNavigation with no group, line 2 , itemIndex: " + itemIndex);
                            if (itemIndex > itemCount - 1)
                            {
                                Logger.I("onVoiceNavigation with no group, line 2, itemIndex: " + itemIndex);
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation dest index is not exist, not change focus index: " + itemIndex);
                            }
                        }
                    }
                    break;
                case "MOVE_LEFT_BY_N":
                    step = (int)voiceNav["step"];
                    Logger.I("onVoiceNavigation move left by N: " + step);
                    itemCount = contentViewModel.GetDataList().Count;
                    if (hasGroup)
                    {
                        _list = contentViewModel.GetGropList();
                        grpCount = _list.Count;
                        Logger.E("onVoiceNavigation move left , totalGroupCount: " + grpCount);
                        if (currentGroupIndex > grpCount - 1)
                        {
                            Logger.E(" onVoiceNavigation move left  group count is out of scope ");
                            return;
                        }
                        ContentGroupModel group = _list[currentGroupIndex] as ContentGroupModel;
                        // Within the current group, moving left N columns subtracts 2N and keeps
                        // the row.
                        itemIndex = currentItemIndex - step * 2;
                        Logger.E("onVoiceNavigation move left  after step itemIndex: " + itemIndex);

                        if (itemIndex >= 0)
                        {
                            groupIndex = currentGroupIndex;
                            itemIndex = currentItemIndex - step * 2;
                            Logger.E("onVoiceNavigation move left after step groupIndex: " + groupIndex);
                            findIndex = true;
                            break;
                        }

                        int leftPlaceInGroup = 0;
                        int groupTempIndex = currentGroupIndex;
                        leftPlaceInGroup = currentItemIndex;
                        leftItem = leftPlaceInGroup;
                        Logger.E("onVoiceNavigation move left leftItem: " + leftItem);
                        if (groupTempIndex == 0)
                        {
                            groupIndex = currentGroupIndex;
                            itemIndex = currentItemIndex;
                            Logger.E("onVoiceNavigation move left, no group in the left, not change focus ");

                        }
                        else
                        {
                            // Otherwise earlier groups are walked backwards, landing at column
                            // (columns - leftStep) in the same row. Groups [5, 4], group 1 index
                            // 1, N = 2: group 0 has 3 columns and leftStep 2, so focus lands on (3
                            // - 2) * 2 + 1 = index 3.
                            leftColumn = leftItem / 2;
                            Logger.E("onVoiceNavigation move left leftColumn: " + leftColumn);
                            leftStep = step - leftColumn;
                            Logger.E("onVoiceNavigation move left leftStep: " + leftStep);
                            for (int i = groupTempIndex - 1; i >= 0; i--)
                            {
                                Logger.I("leftStep: " + leftStep);
                                group = _list[i] as ContentGroupModel;
                                itemCountInGroup = gridList.GetItemCount(i);
                                Logger.E("onVoiceNavigation move left itemCountInGroup: " + itemCountInGroup);
                                if (group == null)
                                {
                                    Logger.E("onVoiceNavigation move left, group is null, continue");
                                    continue;
                                }
                                Logger.E("onVoiceNavigation move left group.Size: " + group.Size);
                                groupSize = group.Size;
                                groupColumn = groupSize % 2 == 0 ? groupSize / 2 : groupSize / 2 + 1;
                                Logger.E("onVoiceNavigation move left groupColumn: " + groupColumn);
                                if (leftStep < 1)
                                {
                                    Logger.I("leftStep <= 0, break the circle ");
                                    break;
                                }
                                if (leftStep <= groupColumn)
                                {

                                    Logger.I("onVoiceNavigation  " + leftStep);
                                    groupIndex = i;
                                    if (currentItemIndex % 2 == 0)
                                    {
                                        itemIndex = (groupColumn - leftStep) * 2;
                                        Logger.I("onVoiceNavigation line 1 dest itemIndex" + itemIndex);
                                    }
                                    else
                                    {
                                        itemIndex = (groupColumn - leftStep) * 2 + 1;
                                        Logger.E("onVoiceNavigation  line 2 dest itemIndex: " + (itemIndex));
                                        if (itemIndex > groupSize - 1)
                                        {
                                            groupIndex = i;
                                            itemIndex = groupSize - 1;
                                            Logger.E("onVoiceNavigation  line 2 dest item: " + itemIndex);
                                        }
                                    }
                                    findIndex = true;
                                    break;
                                }
                                leftStep = leftStep - groupColumn;
                            }
                            Logger.I("move left by N end for ");
                            if (!findIndex)
                            {
                                Logger.I("onVoiceNavigation move left by N find index fail, not change focus");
                                groupIndex = currentGroupIndex;
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation move left by N find index fail, groupIndex: " + groupIndex);
                                Logger.I("onVoiceNavigation move left by N find index fail, itemIndex: " + itemIndex);
                            }
                        }

                    }
                    else
                    {
                        Logger.I("onVoiceNavigation move left with no group");
                        groupIndex = 0;
                        Logger.I("onVoiceNavigation move left with no group, itemCount: " + itemCount);
                        // Without groups, left from the first item or past the start leaves focus
                        // unchanged.
                        if (currentItemIndex == 0)
                        {
                            Logger.I("onVoiceNavigation move left with no group, noneffective currentItemIndex");
                            itemIndex = currentItemIndex;
                            break;
                        }
                        Logger.I("[ContentViewBase] onVoiceNavigation move left with no group, currentItemIndex: " + currentItemIndex);
                        if (currentItemIndex % 2 == 0)
                        {
                            itemIndex = currentItemIndex - 2 * step;
                            Logger.I("onVoiceNavigation with no group, move left line 1 , itemIndex: " + itemIndex);
                            if (itemIndex < 0)
                            {
                                Logger.I("onVoiceNavigation with no group, line 1, move to first one of line 1 ");
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation with no group, line 1, itemCount: " + itemCount + ", itemIndex: " + itemIndex);
                            }
                        }
                        else
                        {
                            itemIndex = currentItemIndex - 2 * step;
                            Logger.I("onVoiceNavigation with no group, line 2 , itemIndex: " + itemIndex);
                            if (itemIndex < 0)
                            {
                                Logger.I("onVoiceNavigation with no group, line 2, move to first one of line 2 ");
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation with no group, line 2, itemCount: " + itemCount + ", itemIndex: " + itemIndex);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Up and down were already applied by Move, so focus is set only for the other
            // actions; an unrecognized action leaves both indices 0 and moves focus to the first
            // item.
            if (itemIndex < 0 || groupIndex < 0)
            {
                Logger.E("[ContentViewBase] onVoiceNavigation itemIndex < 0 or groupIndex < 0, return");
            }

            else if (action.Equals("MOVE_UP_BY_N") || action.Equals("MOVE_DOWN_BY_N"))
            {
                Logger.E("[ContentViewBase] onVoiceNavigation no need to set focus ");
            }

            else
            {
                Logger.E("[ContentViewBase] onVoiceNavigation set focus on groupIndex: " + groupIndex + ", itemIndex: " + itemIndex);
                gridListView.GetList().SetFoucsItemIndex(itemIndex, groupIndex);
            }

        }

        /// <summary>
        /// A new recording refreshes the list only for USB sources, and only at root or inside a
        /// folder named "CONTENTS".
        /// </summary>
        private void onAddNewRecording(object o)
        {
            Logger.E("[ContentViewBase] onAddNewRecording currentFolderName:" + currentFolderName);

            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)
            {
                int depth = Global.GetInstance().GetPathStackDepth();
                Logger.E("[ContentViewBase] onAddNewRecording path = " + depth);

                if (depth == 0 || currentFolderName.Equals("CONTENTS"))
                {
                    Logger.E("[ContentViewBase] onAddNewRecording to refresh items");
                    onRefresh(o);
                }
                Logger.E("[ContentViewBase] onAddNewRecording end");
            }
        }
    }
}
