/*
 * Base view for browsing media on a connected device: it shows a grid of items from a view model,
 * reacts to key, voice and event-mediator messages, and launches the matching player. RenderView
 * binds to the shared main view and starts the first load; onContentDataReady then builds the
 * grid, or a no-content label, once data arrives. Folder navigation pushes names and media ids
 * onto global stacks. Most reloads follow one order: cancel thumbnail requests, hide the grid,
 * clear the data, then request again. Edit mode tracks selection and total size, and flat data
 * indices are converted to grid (group, index) pairs through groupBorder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using Tizen.TV.Service.Settings;
using TextResources;


namespace org.tizen.mycontents
{
    /// <summary>
    /// The base view 
    /// </summary>
    public class ContentViewBase : IBaseView
    {
        // main and foot view
        protected View bgView = null;
        /// <summary>
        /// Shared main view, set in RenderView from the global instance. The foot view, smart view
        /// and edit mode view are all taken from it there, so none of them is usable before
        /// RenderView runs.
        /// </summary>
        protected MainView mainView = null;
        protected FootView footView = null;
        /// <summary>
        /// Grid of items for the current list. It can still be null while data is loading, so edit,
        /// voice and focus handlers check it for null before use.
        /// </summary>
        protected GridListView gridListView = null;
        /// <summary>
        /// View model that owns the data list, the group list, the selection state and the
        /// thumbnail requests. Every reload clears it and refills it through MakeDataSource.
        /// </summary>
        protected ContentViewModel contentViewModel = null;
        protected SmartView SmartView = null;

        protected View parentView = null;

        /// <summary>
        /// Storage id of the current path, filled only for device types 1 and 2. It names the
        /// per-device thumbnail cache folder that is sent to the video player and to the pre-decode
        /// message; for other device types it stays empty.
        /// </summary>
        protected string storageId = "";
        protected int deviceType = LaunchParamters.DEVICE_TYPE_USB_OTG;
        /// <summary>
        /// Scan path, overwritten in the constructor by the global current path. RenderView and
        /// onEnterPtPFolder load from this field, while most other reloads use Global CurrentPath
        /// directly.
        /// </summary>
        protected string path = "/opt/media/USBDriveA";
        protected bool isInEdit = false;
        /// <summary>
        /// Content id to focus after the next load. It is set when going back out of a folder,
        /// before a partial reload and on return from a player, and setGridListFocus resets it to
        /// empty once it has been used.
        /// </summary>
        protected string lastFolderId = "";
        /// <summary>
        /// Content filter string such as "CONTENT-FOLDER". It is compared with Equals in several
        /// places, so a null value makes those calls throw.
        /// </summary>
        protected string contentType;
        /// <summary>
        /// True while the current USB, misc or PVR folder is the one named "UHD Content"; Global
        /// UHDFlag is set and cleared at the same points.
        /// </summary>
        protected bool UHDContentFolder = false;
        /// <summary>
        /// Current edit operation, compared with the MycontentConstants EDIT_TYPE values. It is -1
        /// outside edit mode, and exitEdit restores -1.
        /// </summary>
        protected int editType = -1;
        /// <summary>
        /// One-shot delay timer that pre-decodes an item of media type 0 once focus has rested on
        /// it for 300 ms. Each focus change disposes it and creates a new one.
        /// </summary>
        private Timer timer = null;

        // the group border
        private int[] groupBorder = null;

        // editmode view
        private EditModeView editModeView = null;
        // select total sizein editmode
        private long selTotalSize = 0;

        /// <summary>
        /// Maps the handle returned by a folder thumbnail request to the list index of that folder.
        /// The asynchronous onFolderThumbDone result uses it to find the item to update.
        /// </summary>
        private Dictionary<string, int> folderThumbnailHandle = new Dictionary<string, int>();

        // image for folder in none edit mode
        private ImageView folderPreviewImage = null;
        /// <summary>
        /// These image views are only returned by the getters and cleared in DestroyView; nothing
        /// in this class assigns them.
        /// </summary>
        private ImageView folderFolderImage = null;
        private ImageView folderNoneImage = null;
        private ImageView Folderthumnail = null;
        /// <summary>
        /// Item under focus, set by gridViewFocusChange. The pre-decode timer, long-press delete
        /// and the partial reload read it, and it stays null until the first focus change.
        /// </summary>
        private ContentBaseModel focusedItem = null;

        /// <summary>
        /// Centered message shown when a list is empty. createNoContent creates it and
        /// hideNoContent disposes it, and it hangs under the content background rather than under
        /// bgView.
        /// </summary>
        private TextLabel noContentTxt = null;
        /// <summary>
        /// Last text sent to speech. The voice helpers and createNoContent overwrite it before each
        /// Play call.
        /// </summary>
        private string voiceText = "";
        /// <summary>
        /// True until the first spoken focus in edit mode; that first focus adds the operation
        /// label and the item count in front of the item text.
        /// </summary>
        private bool firstEnterEdit = true;
        /// <summary>
        /// Group and index of the previous focus. A change of group makes the spoken text include
        /// the new group title, and lastGroup is set to -1 on each load so that the first focus
        /// always counts as a group change.
        /// </summary>
        private int lastGroup = -1;
        private int lastIndex = -1;
        /// <summary>
        /// firstEnter gives the device introduction once at the root, and firstEnterFolder gives
        /// the folder introduction once inside a folder. setFirstEnterFlag sets both again.
        /// </summary>
        private bool firstEnter = true;
        private bool firstEnterFolder = true;
        /// <summary>
        /// Set by setChangeTypeFlag; in this class it is only written to the log.
        /// </summary>
        private bool ChangeType = false;

        // relase high contrast font color 
        float[] color = new float[4];
        /// <summary>
        /// Timer that clears Global BlockFlag 3000 ms after a player launch. Until it fires,
        /// further launches of non-music items are ignored.
        /// </summary>
        private Timer timerBlockFlag = null;

        /// <summary>
        /// The constructor of ContentViewBase
        /// </summary>
        public ContentViewBase()
        {
            // Creates the view model and takes the current path. For device types 1 and 2 it looks
            // up the storage id, on the first entry only it starts the cache cleanup, and then it
            // subscribes every handler.
            Logger.E("ContentViewBase new ");
            contentViewModel = new ContentViewModel();
            path = Global.GetInstance().CurrentPath;
            try
            {
                // The check uses the raw values 1 and 2, while the comment names USB OTG and misc
                // devices; other device types leave storageId empty.
                if (LaunchParamters.GetInstance().DeviceType == 1 || LaunchParamters.GetInstance().DeviceType == 2) // usb otg/ misc device
                {
                    storageId = DeviceProvider.GetInstance().GetStorageId(path);
                }
                if (Global.GetInstance().FirstEnterFlag)
                {
                    // The task body only logs. deleteThumbnail runs in the callback passed as the
                    // second argument.
                    ThreadMgr.StartNewTask(() =>
                    {
                        Logger.E("USB delete thumbnail temp folder");

                    }, (t) =>
                    {
                        deleteThumbnail();

                    }, true);
                }
                // Cleared after the check so that later instances skip the cache cleanup.
                Global.GetInstance().FirstEnterFlag = false; 

            }
            catch (Exception e)
            {
                Logger.E("ContentViewBase new  error: " + e.Message);
            }
            // Each subscription made here is removed again in DestroyView. A handler added here
            // needs a matching Remove there, or a destroyed view keeps receiving events.
            EventMediator.On("ContentDataReady", onContentDataReady);
            EventMediator.On("EnterPtpFolder", onEnterPtPFolder);
            EventMediator.On("RequstThumbnail", onRequestThumbnail);
            EventMediator.On("RequstFolderThumbnail", OnRequestFolderThumbnail);
            EventMediator.On("ThumbnailDone", onThumbnailDone);
            EventMediator.On("SortChange", onSortIndex);
            EventMediator.On("GridListViewItemPress", onItemPress);
            EventMediator.On("LongPressDelete", onLongViewDeletePress);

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

            //player to resume
            EventMediator.On("ResumeFromPlayer", onResumeFromPlayer);

            EventMediator.On("BixbyBackFolder", onBixbyBackFolder);

            EventMediator.On("GridViewVoiceNaviCmd", onProcessVoiceNavCmd);
            EventMediator.On("VoiceNavigationKeyOneToNine", onVoiceNavigationKeyOneToNine);
            EventMediator.On("VoiceNavigation", onVoiceNavigation);

            Logger.E("ContentViewBase new end ");
        }
        private void deleteThumbnail()
        {
            // Removes thumbnail cache subfolders whose name matches no storage id among the USB
            // devices listed now, so caches of storages that are no longer attached are deleted.
            // The "nonecache" folder is skipped, and nothing is removed when the device list is
            // null.
            Logger.E("[ContentViewBase]deleteThumbnail temp folder start");
            List<object> deviceList = DeviceProvider.GetInstance().GetUsbDeviceList();
            if(deviceList == null)
            {
                Logger.E("[ContentViewBase]deleteThumbnail deviceList is null, return");
                return;
            }
            string thumbnailCachPath = "/opt/usr/home/owner/share/mycontents_temp/app/";
            if(Directory.Exists(thumbnailCachPath))
            {
                bool isMounted = false;
                // GetFileSystemEntries returns full paths. That is why each entry is compared with
                // the cache path joined to a storage id, not with a bare folder name.
                string[] thumbnailCachFolders = Directory.GetFileSystemEntries(thumbnailCachPath);
                Logger.E("[ContentViewBase]deleteThumbnail USB delete thumbnail temp folder thumbnailCachFolders count: " + thumbnailCachFolders.Length);
                foreach(string folderPath in thumbnailCachFolders)
                {
                    // Reset for each cache folder. The inner loop sets it when any listed device's
                    // storage id folder equals this entry.
                    isMounted = false;
                    Logger.E("USB delete thumbnail temp folder: " + folderPath);
                    if(folderPath.Equals("/opt/usr/home/owner/share/mycontents_temp/app/nonecache"))
                    {
                        Logger.E("[ContentViewBase]deleteThumbnail None cach folder will removed when mycontent exit");
                        continue;
                    }
                    for(int i = 0; i < deviceList.Count; i++)
                    {
                        DeviceModel deviceModel = deviceList[i] as DeviceModel;
                        if(deviceModel != null)
                        {
                            // The cache folder of a device is the fixed cache path plus the
                            // storage id of its mount path.
                            string thumbnailCachFolderPath = thumbnailCachPath + DeviceProvider.GetInstance().GetStorageId(deviceModel.MountPath);
                            if(folderPath == thumbnailCachFolderPath)
                            {
                                isMounted = true;
                            }
                        }
                    }
                    if(!isMounted)
                    {
                        // Deletes the folder and everything under it.
                        if(Directory.Exists(folderPath))
                        {
                            Directory.Delete(folderPath, true);
                        }
                    }
                }
            }
        }

        private void onBixbyBackFolder(object o)
        {

            // Back requests of this kind are ignored while editing.
            if (isInEdit)
            {
                Logger.E("[ContentViewBase] onBixbyBackFolder is in edit");
                return;
            }
            // Reports whether the path stack is at the root (depth 0) through a JSON parameter
            // event. It goes back one folder only when the view is not at the root.
            JsonData ret;
            {
                if (Global.GetInstance().GetPathStackDepth() == 0)
                {
                    Logger.E("ContentViewBase is root");
                    ret = new JsonData();
                    ret["paramName"] = "CureentDepth";
                    ret["paramAttr"] = "IsTop";
                    ret["paramAttrValue"] = "Yes";
                    EventMediator.Trigger("BixbyProcessNLG", ret);
                }
                else
                {
                    ret = new JsonData();
                    ret["paramName"] = "CureentDepth";
                    ret["paramAttr"] = "IsTop";
                    ret["paramAttrValue"] = "No";
                    EventMediator.Trigger("BixbyProcessNLG", ret);
                    backFolder();
                }
            }
        }

        private void onGetItem(object o)
        {
            Logger.E("ContentviewBase onGetItem");
            // Passes the index to the view model and ignores the returned item. A null argument is
            // only logged.
            int index = 0;
            if(o == null)
            {
                Logger.E("onGetItem o is null ");
            }
            else
            {
                index = (int)o;
                Logger.E("onGetItem index : " + index);
                contentViewModel.GetItem(index);
            }

        }

        private void onHighcontrastChange(object o)
        {
            // Recolors the no-content label only when it exists: white at full alpha in high
            // contrast, otherwise #262626 with alpha 230. createNoContent uses alpha 255 for that
            // same color when it first draws the label.
            if (noContentTxt != null)
            {
                if (Utility.GetInstance().Ishightcontrast)
                {
                    float[] colorRelease = new float[4];
                    colorRelease = Utility.GetInstance().GetColor("#ffffff", 255);
                    noContentTxt.TextColor = new Color(colorRelease[0], colorRelease[1], colorRelease[2], colorRelease[3]);
                }
                else
                {
                    color = Utility.GetInstance().GetColor("#262626", 230);
                    noContentTxt.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
        }

        private bool timerCallback(object timer, EventArgs eventArgs)
        {
            // Fires once, 300 ms after focus settles on an item of media type 0, and pre-decodes
            // that item. Returning false stops the NUI timer so it does not repeat, and errors are
            // logged instead of being rethrown from the tick.
            Logger.E("[ContentViewBase] preDecodeVideo timerCallback title:" + focusedItem.ItemData.DisplayName);
            try
            {
                preDecodeVideo(focusedItem);
            }
            catch(Exception e)
            {
                Logger.E("[ContentViewBase] preDecodeVideo error: " + e.Message);
            }
            return false;
        }

        public ImageView GetfolderPreviewImage()
        {
            return folderPreviewImage;
        }
        public ImageView GetfolderFolderImage()
        {
            return folderFolderImage;
        }
        public ImageView GetfolderNoneImage()
        {
            return folderNoneImage;
        }
        public ImageView GetFolderthumnail()
        {
            return Folderthumnail;
        }

        public string getEditType(int type)
        {
            // Returns the localized label of the edit operation, which is spoken as a prefix on
            // the first focus in edit mode. Any other type, -1 included, gives an empty string.
            string editTypeText = "";
            Logger.E("[ContentViewType] getEditType type: " + type);
            if (type == MycontentConstants.EDIT_TYPE_PLAY)
            {
                editTypeText = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            }
            else if (type == MycontentConstants.EDIT_TYPE_DEL)
            {
                editTypeText = TextResources.TextResources.Resources.COM_SID_DELETE;
            }
            else if (type == MycontentConstants.EDIT_TYPE_MV)
            {
                editTypeText = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE;
            }

            return editTypeText;
        }

        /// <summary>
        /// Render View
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            // Binds to the shared main view, registers this object as its content view and adds a
            // 1920x710 background at y 200 under the content background. It then starts loading
            // from path; the grid is built later in onContentDataReady.
            Logger.E("[ContentViewType] RenderView viewInfo:" + viewInfo);
            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetContentBgView();
            footView = mainView.GetFootView();
            SmartView = mainView.GetSmartView();
            // After this, onResumeFromPlayer and setFocusRule reach this object through
            // mainView.GetContentView().
            mainView.SetContentView(this);
            editModeView = mainView.EditModeView;
            // background view
            bgView = new View();
            bgView.Size2D = new Size2D(1920, 710);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Position = new Position(0, 200, 0);
            parentView.Add(bgView);

            // make data source
            MakeDataSource(path);
        }

        /// <summary>
        /// Get the GridList View
        /// </summary>
        /// <returns>GridListView</returns>
        public GridListView GetGridList()
        {
            return gridListView;
        }

        /// <summary>
        /// Get the no content text label
        /// </summary>
        /// <returns>TextLabel</returns>
        public TextLabel GetNoContentTxt()
        {
            return noContentTxt;
        }

        public void setFirstEnterFlag(bool flag)
        {
            // Enables both one-time spoken introductions again: the device introduction at the
            // root and the folder introduction inside a folder.
            firstEnter = flag;
            firstEnterFolder = flag;
        }
        public void setChangeTypeFlag(bool flag)
        {
            ChangeType = flag;
        }
        /// <summary>
        /// Focus changed handle event
        /// </summary>
        /// <param name="toGroup">The current position group</param> 
        /// <param name="toIndex">The current position index</param>
        protected void gridViewFocusChange(int toGroup, int toIndex)
        {
            // Runs on each focus move. It drops any pending pre-decode, cancels background
            // playback in the video player, finds the flat index of the new focus, schedules a
            // pre-decode for media type 0 and speaks the item. lastGroup and lastIndex are saved
            // at the end so the next call can tell whether the group changed.
            Logger.E("[ContentViewBase] gridViewFocusChange  toGroup:" + toGroup + " toIndex:" + toIndex);
            // Disposing the pending timer means that moving quickly across several items never
            // pre-decodes the ones passed over.
            if(timer != null)
            {
                timer.Dispose();
                timer = null;
            }

            // The cancel message is sent on every move, whether or not a pre-decode was started.
            try
            {
                cancelDecodeVideo();
            }
            catch(Exception e)
            {
                Logger.E("[ContentViewBase] gridViewFocusChange cancelDecodeVideo error: "+e.Message);
            }

            // With group borders 4, 9 and 12, focus on group 2 index 1 maps to flat index 9 + 1 =
            // 10, which is then used to fetch the model.
            int indexInCollection = getIndexInCollection(toGroup, toIndex);
            focusedItem = contentViewModel.GetItem(indexInCollection);
            if(focusedItem == null)
            {
                Logger.E("[ContentViewBase] focusedItem is null");
                return;
            }
            ContentModel item = focusedItem.ItemData;
            // Only media type 0 gets a pre-decode; other types just get the voice text.
            if (item.MediaItemType == 0)
            {
                // timerCallback reads focusedItem when it fires. That is still this item, because
                // any later move disposes this timer first.
                timer = new Timer(300);
                timer.Tick += timerCallback;
                timer.Start();
            }

            // Focus on the upper-folder entry, recognized by its localized display name, clears
            // the info panel.
            if (item.DisplayName == TextResources.TextResources.Resources.SID_UPPER_FOLDER)
            {
                EventMediator.Trigger("ClearInfor",null);
            }

            Logger.E("[ContentViewBase]gridViewFocusChange isInEdit: " + isInEdit.ToString());
            // Edit mode speaks the check state; otherwise the item and any introduction are
            // spoken.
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
            // Saved after speaking, because the voice helpers compare these old values with the
            // new position.
            lastGroup = toGroup;
            lastIndex = toIndex;
        }

        private void playVoiceGuideInEdit(ContentBaseModel itemBase, int toGroup, int toIndex, int fromGroup, int fromIndex)
        {
            // Builds the spoken text for focus in edit mode. The first call after enterEdit adds
            // the operation label and the item count. A disabled cell adds the disabled and
            // cannot-be-selected phrases, an enabled one adds its checkbox state, and a change of
            // group adds the group title.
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
            string contentText = "";
            int itemType = -1;
            int groupIndex = 0;
            int itemIndex = 0;
            string editTypeString = "";
            int groupCount = 0;
            string groupTitle = "";
            List<object> groupModelList = null;
            int totalCount = 0;
            string strItemCount = "";
            string switchDeviceText = "";
            string deviceInfoText = "";

            try
            {
                int deviceType = LaunchParamters.GetInstance().DeviceType;
                switchDeviceText = Global.GetInstance().getDeviceTypeString(deviceType);
                deviceInfoText = LaunchParamters.GetInstance().DeviceName;
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit error: " + e.Message);
            }
            // The device strings and the depth are read but do not enter the edit-mode text.
            int depth = Global.GetInstance().GetPathStackDepth();

            Logger.E("[ContentViewBase] playVoiceGuideInEdit item.DisplayName" + item.DisplayName);
            // A null data list returns without speaking.
            List<object> dataList = contentViewModel.GetDataList();
            if (dataList == null)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit datalist is null");
                return;
            }
            try
            {
                totalCount = dataList.Count;
                // The group title comes from the title widget in the grid, not from the group
                // model, so it is empty when the grid has no title view for that group or the
                // index is past the group count.
                List<object> groupModelListener = contentViewModel.GetGropList();
                Logger.E("[ContentViewBase]playVoiceGuideInEdit grouplist: " + groupModelListener);
                if (groupModelListener == null)
                {
                    groupCount = 0;
                }
                else
                {
                    groupCount = groupModelListener.Count;
                    TextLabel groupTitleText = null;
                    if (toGroup < groupCount)
                    {
                        ContentGroupModel itemModel = (ContentGroupModel)groupModelListener[toGroup];
                        Logger.E("[ContentViewBase]playVoiceGuideInEdit itemModel: " + itemModel);
                        groupTitleText = gridListView.GetList().GetGroupTitle(toGroup) as TextLabel;
                    }
                    else
                    {
                        groupTitleText = null;
                    }

                    if (groupTitleText != null)
                    {
                        groupTitle = groupTitleText.Text;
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
            Logger.E("[ContentViewBase]playVoiceGuideinEdit item.IsSelected = " + itemBase.IsSelected.ToString());
            Logger.E("[ContentViewBase]playVoiceGuideinEdit groupCount: " + groupCount);
            // Count phrase: 2 or more uses the plural word, exactly 1 the singular, and 0 leaves
            // it empty, giving for example "5, items".
            if (dataList.Count > 1)
            {
                strItemCount = (dataList.Count).ToString() + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS;
            }
            else
            {
                if (dataList.Count == 1)
                {
                    strItemCount = (dataList.Count).ToString() + ", " + TextResources.TextResources.Resources.COM_ITEM;
                }
            }
            // The group title is spoken only when groups exist and the group differs from the
            // previous focus. Since lastGroup is -1 after a load, the first focus always includes
            // it.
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
            // Maps the item's Index back to a (group, index) pair to fetch its loaded cell. The
            // cell's StateEnabled, set by dimUnselectableItem, decides which text is built.
            getGroupAndIndex(out groupIndex, out itemIndex, item.Index);

            editTypeString = getEditType(editType);
            // Returns without speaking when the cell is not loaded in the grid.
            ImageItem imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, itemIndex) as ImageItem;
            if (imageItem == null)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit imageItem is null");
                return;
            }
            Logger.E("[ContentViewBase] imageItem.StateEnabled = " + imageItem.StateEnabled.ToString());
            // Disabled cells are announced by name with the disabled phrases and never with a
            // check state.
            if (!imageItem.StateEnabled)
            {
                Logger.E("[ContentViewBase] playVoiceGuideInEdit State disabled = " + checkStatus);
                string itemStateText = "";
                itemStateText = item.DisplayName + "," + TextResources.TextResources.Resources.TV_SID_DISABLED + "," + TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                // firstEnterEdit is cleared on first use, so only the first focus after entering
                // edit mode gets the operation and count prefix.
                if (firstEnterEdit)
                {
                    Logger.E("first enter edit editTypeText: "+editTypeString);
                    voiceText = editTypeString + "," + strItemCount + "," + contentText + "," + itemStateText;
                    firstEnterEdit = false;
                }
                else
                {
                    Logger.E("not first enter edit");
                    voiceText = contentText + "," + itemStateText;
                }
                Logger.E("[playVoiceGuideInEdit]voiceText: " + voiceText);
            }
            else
            {
                // The check state comes from the model's IsSelected flag, which selectItems,
                // select-all and deselect-all keep in step with the view model.
                if (itemBase.IsSelected)
                {
                    checkStatus = TextResources.TextResources.Resources.TV_SID_CHECKBOX_ACC+ "," + TextResources.TextResources.Resources.TV_SID_CHECKED;
                }
                else
                {
                    checkStatus = TextResources.TextResources.Resources.TV_SID_CHECKBOX_ACC + "," + TextResources.TextResources.Resources.TV_SID_UNCHECKED;
                }
                Logger.E("[playVoiceGuideInEdit]checkStatus= " + checkStatus);
                // Example of a first-focus text: operation label, "3, items", group title (or
                // empty), checkbox phrase and checked state, then the display name, joined by
                // commas.
                if (firstEnterEdit)
                {
                    voiceText = editTypeString + "," + strItemCount + "," + contentText + "," + checkStatus + "," + item.DisplayName;
                    firstEnterEdit = false;
                }
                else
                {
                    voiceText = contentText + "," + checkStatus + "," + item.DisplayName;
                }
            }
            // Played without the second argument that the introduction texts in playVoiceGuide
            // pass as true.
            Tts.Play(voiceText);
        }

        private void playVoiceGuide(ContentBaseModel itemBase, int toGroup, int toIndex, int fromGroup, int fromIndex)
        {
            // Builds the spoken text for focus outside edit mode. At the root, or at depth 1 on a
            // PTP device, the first focus announces device type, device name, item count and the
            // item, and logs a KPI event. Inside a folder the first focus announces the folder
            // name and the count. Later moves speak only the item, with the group title when the
            // group changed.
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
            string infoText = "";
            string statusText = "";
            string deviceText = "";
            int groupCount = 0;
            string groupTitleString = "";

            // Device type string and name are used only in the first-entry root text.
            int deviceType = LaunchParamters.GetInstance().DeviceType;
            infoText = Global.GetInstance().getDeviceTypeString(deviceType);
            string deviceName = LaunchParamters.GetInstance().DeviceName;

            // Depth decides whether the root or the folder introduction applies.
            int depth = Global.GetInstance().GetPathStackDepth();
            string contentText = "";
            try
            {
                // The group title is read from the grid's title widget, as in the edit version.
                List<object> groupModelList = contentViewModel.GetGropList();
                Logger.E("[ContentViewBase]playVoiceGuide grouplist: " + groupModelList);
                if (groupModelList == null)
                {
                    groupCount = 0;
                }
                else
                {
                    groupCount = groupModelList.Count;
                    Logger.E("[ContentViewBase]playVoiceGuide groupCount: " + groupCount);
                    TextLabel groupTiteText = null;
                    if (toGroup < groupCount)
                    {
                        ContentGroupModel itemModel = (ContentGroupModel)groupModelList[toGroup];
                        Logger.E("[ContentViewBase]playVoiceGuide itemModel: " + itemModel);
                        groupTiteText = gridListView.GetList().GetGroupTitle(toGroup) as TextLabel;
                    }
                    else
                    {
                        groupTiteText = null;
                    }
                    Logger.E("[ContentViewBase]playVoiceGuide groupTiteText: " + groupTiteText);
                    if (groupTiteText == null)
                    {
                        groupTitleString = "";
                    }
                    else
                    {
                        groupTitleString = groupTiteText.Text;
                    }
                }
                Logger.E("[ContentViewBase]get group list groupTitle: " + groupTitleString);
                List<object> dataList = contentViewModel.GetDataList();
                if (dataList == null)
                {
                    Logger.E("[ContentViewBase] error: datalist is null");
                    return;
                }
                // Unlike the edit version, a count of 0 still gives "0, " followed by the singular
                // word.
                if (dataList.Count > 1)
                {
                    statusText = (dataList.Count).ToString() + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS;
                }
                else
                {
                    statusText = (dataList.Count).ToString() + ", " + TextResources.TextResources.Resources.COM_ITEM;
                }
                // With groups, the title comes before the name only when the focus entered a new
                // group.
                if (groupCount > 0)
                {
                    Logger.E("[ContentViewBase]playVoiceGuide fromGroup = " + fromGroup + ", toGroup = " + toGroup);
                    if (fromGroup != toGroup)
                    {
                        contentText = groupTitleString + "," + item.DisplayName;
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
                // PTP devices at depth 1 count as the root here, so the first focus there also
                // gets the device introduction.
                if ((depth == 0 || (depth == 1 && LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE)))
                {
                    // Example: device type string, device name, "4, items" and the item name,
                    // joined with ", ".
                    if (firstEnter)
                    {

                        deviceText = infoText + ", " + deviceName;
                        voiceText = deviceText + ", " + statusText + ", " + contentText;
                        // Cleared before speaking so that the device introduction plays once per
                        // view; setFirstEnterFlag enables it again.
                        firstEnter = false;

                        // for KPI performance logging
                        Logger.I("[ContentViewBase] playVoiceGuide set KPILogger event infor for first selected item");
                        string itemType = "Content";
                        Logger.I("[ContentViewBase] playVoiceGuide itemType: " + itemType);
                        string page = "FIRST_SELECT_ITEM";
                        string eventID = "EV001";
                        string description = "item=" + itemType;
                        Logger.I("[ContentViewBase] playVoiceGuide description: " + description);
                        // KPI event EV001 is sent once per introduction, with the item type
                        // "Content" here; createNoContent sends it with the options button name.
                        KpiLogger.Instance.Send(page, eventID, description);                        

                        // Returns early so that the short text at the end of the method is not
                        // played over the introduction.
                        Tts.Play(voiceText, true);
                        Logger.E("[ContentViewBase] first set focus in root, wait for last playing, then voiceText = " + voiceText);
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
                    Logger.E("[ContentViewBase]firstEnterFolder = " + firstEnterFolder.ToString());
                    Logger.E("[ContentViewBase]ChangeType = " + ChangeType.ToString());
                    Logger.E("[ContentViewBase]in folder contentText = " + contentText);
                    // First focus inside a folder announces the folder name taken from the top of
                    // the path stack.
                    if (firstEnterFolder)
                    {
                        Logger.E("in folder firstEnter = " + firstEnterFolder.ToString());
                        string folderName = Global.GetInstance().PeekPath();
                        Logger.E("[ContentViewBase]folderName = " + folderName);
                        // A one-entry list inside a folder is the same case in which
                        // onContentDataReady shows the no-content label. The introduction then
                        // says the folder is empty and how to go back before naming the entry.
                        if (dataList.Count == 1)
                        {
                            string noContentText = "";
                            if (contentType.Equals("CONTENT-FOLDER"))
                            {
                                noContentText = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                            }
                            else
                            {
                                noContentText = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                            }
                            voiceText = folderName + ", " + noContentText + ", " +
                                        TextResources.TextResources.Resources.TV_SID_PRESS_RETURN_PREVIOUS_SCREEN + ", " + contentText;
                        }
                        else
                        {
                            voiceText = folderName + "," + statusText + ", " + contentText;
                        }
                        // Cleared so that later moves inside this folder speak only the item.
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
                Logger.E("[ContentViewBase]get group list error: " + e.Message);
            }
            // Reached for ordinary moves and after a caught error. After an error, voiceText may
            // still hold the text of an earlier call.
            Tts.Play(voiceText);
            Logger.E("[ContentViewBase] move focus on item, voice text: " + voiceText);
        }

        /// <summary>
        /// set focus ruler for gridlist and footview buttons
        /// </summary>
        protected void setGridListFocus(bool isInEdit)
        {
            // Places grid focus after a load. In edit mode it does nothing when the list holds one
            // entry or none, leaving focus where the edit view put it. Otherwise it focuses the
            // item named by the player's LastMediaID, or else by lastFolderId, each cleared after
            // one use; with neither, the item whose IndexOfCsf is 0 is looked for.
            int indexOfList = 0;
            int focusIndex = 0;
            int focusGroupIndex = 0;
            int indexOfCsf = 0;
            Logger.E("[ContentViewBase]setGridListFocus isInEdit: " + isInEdit.ToString());
            List<object> dataList = contentViewModel.GetDataList();
            Logger.E("[ContentViewBase] setGridListFocus datalist: " + dataList);
            if (dataList == null)
            {
                Logger.E("[ContentViewBase] setGridListFocus datalist = null, return");
                return;
            }
            
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int totalCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            // The isInEdit parameter hides the field of the same name, so the caller decides which
            // rule applies.
            contentViewModel.GetEachCount(out totalCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount,
                out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);
            // A single entry, with or without the upper-folder entry, or an empty list leaves
            // focus untouched in edit mode.
            if (isInEdit) {
                Logger.E("[ContentViewBase] setGridListFocus in edit");
                if (totalCount == 1 && upperFolderCount == 0)
                {
                    Logger.E("[ContentViewBase] setGridListFocus set focus on cancel button in root");
                    return;
                }
                if (totalCount == 1 && upperFolderCount == 1)
                {
                    Logger.E("[ContentViewBase] setGridListFocus set focus on cancel button in subfolder");
                    return;
                }
                // If the current content folder is empty in the root or sub folder
                if (totalCount == 0 && upperFolderCount == 0)
                {
                    Logger.E("[ContentViewBase] setGridListFocus no content");
                    return;
                }
            }
           
            Logger.E("setGridListFocus lastFolderId:"+lastFolderId);
            Logger.E("setGridListFocus LastMediaID:"+LaunchParamters.GetInstance().LastMediaID);
            // GetPageIndex turns a content id into an IndexOfCsf value, and the loop below finds
            // the data position that holds that value. If nothing matches, indexOfCsf stays 0 and
            // the first position gets focus.
            if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().LastMediaID)) {
                indexOfList = contentViewModel.GetPageIndex(LaunchParamters.GetInstance().LastMediaID);
                LaunchParamters.GetInstance().LastMediaID = "";
            } else {
                if (!string.IsNullOrEmpty(lastFolderId)) {
                    indexOfList = contentViewModel.GetPageIndex(lastFolderId);
                    lastFolderId = "";
                }
            }

            Logger.E("setGridListFocus SetFoucsItemIndex index of CSF: " + indexOfCsf);
            for (int i = 0; i < dataList.Count; i++)
            {
                ContentBaseModel itemBase = dataList[i] as ContentBaseModel;
                if (itemBase != null && itemBase.IndexOfCsf == indexOfList)
                {
                    Logger.E("[contentviewbase] set mediaid:");
                    indexOfCsf = i;
                    break;
                }
            }
            Logger.E("[ContentViewBase]setGridListFocus SetFoucsItemIndex index of collection: " + indexOfCsf);
            // Converts the flat position into a group and an in-group index through groupBorder,
            // which genGroupBorder filled before the grid was created.
            getGroupAndIndex(out focusGroupIndex, out focusIndex, indexOfCsf);
            Logger.E("setGridListFocus SetFoucsItemIndex focusIndex: " + focusIndex + ", focusGroupIndex:" + focusGroupIndex);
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
                // SetFoucsItemIndex takes the in-group index first and the group second, the
                // reverse of getGroupAndIndex's outputs.
                gridListView.GetList().SetFoucsItemIndex(focusIndex, focusGroupIndex);
                Logger.E("[ContentViewBase] setGridListFocus set focus on group: " + focusGroupIndex + ", focusIndex: " + focusIndex);
                SAFFocusMgr.GetInstance().SetFocus(gridListView.GetList());
                Logger.E("[ContentViewBase] setGridListFocus set focus on gridlist");
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] setGridListFocus error: " + e.Message);
            }
            Logger.E("end [ContentViewBase] setGridListFocus");
        }

        /// <summary>
        /// Handle the event that signals data is ready
        /// </summary>
        /// <param name="eventCode">It indicates type of the events</param>
        private void onContentDataReady(object eventCode)
        {
            // Codes 32 and 34 mean a partial result: the list is rebuilt from the current path
            // with partialUpdate set, and the focused item's id goes to lastFolderId so focus can
            // return to it. Any other code is a finished load: loading and popups are hidden, the
            // count is sent out, and the grid or the no-content label is built. Both paths then
            // send type counts, plus a KPI event when the filter changed.
            Logger.E("[ContentViewBase] onContentDataReady dataReady eventCode: " + (int)eventCode);
            if ((int)eventCode == 32||(int)eventCode == 34)
            {
                try
                {
                    // focusedItem is null before the first focus change. The exception that
                    // follows is caught and logged, and the reload does not run in that case.
                    lastFolderId = focusedItem.ItemData.ContentId;
                    removeGridlist();
                    // clear the datasource
                    contentViewModel.ClearDataList();
                    Logger.E("[ContentViewBase] partial list ready get new ");
                    EventMediator.Trigger("ClearInfor",null);
                    MakeDataSource(Global.GetInstance().CurrentPath, true);
                }
                catch(Exception e)
                {
                    Logger.E("[ContentViewBase]<enterFolder>  exception error: " + e.Message);
                }
            }
            else
            {
                // The loading indicator shown by the request methods is hidden only here, on a
                // finished result.
                mainView.hideLoading();
                EventMediator.Trigger("HidePopup", null);
                // A reload in edit mode also refreshes the selected count shown in the edit view.
                if (isInEdit)
                {
                    Logger.E("[ContentViewBase] onContentDataReady is in edit for bixby refresh files!");
                    updateSelectItems();
                }
                // ContentCountChange gets 0 when the data list is null.
                if (contentViewModel.GetDataList() != null)
                {
                    int count = contentViewModel.GetDataList().Count;
                    EventMediator.Trigger("ContentCountChange", count);
                }
                else
                {
                    EventMediator.Trigger("ContentCountChange", 0);
                }

                if (contentViewModel.GetDataList() != null && contentViewModel.GetDataList().Count > 0)
                {
                    Logger.E("[ContentViewBase] onContentDataReady create list");
                    // Borders are rebuilt before the grid is created and focused, since focus and
                    // voice code convert indices through groupBorder.
                    genGroupBorder();
                    // Reset so that the first spoken focus after a load includes the group title.
                    lastGroup = -1;

                    // UHD contentfolder, don't need update the option/sortby btn
                    if (Global.GetInstance().UHDFlag)
                    {
                        Logger.E("[ContentViewBase]UHD Content folder, no need to update buttons--------");
                    }
                    else
                    {
                        footView.UpdateButton(LaunchParamters.GetInstance().DeviceType, false);
                    }

                    // createGridlist is empty in this class; the grid comes from the override.
                    createGridlist();

                    //for disable scroll
                    Global.GetInstance().KeyBlock = false;
                    Logger.E("[ContentViewBase] reset keybloack");
                    // Inside a folder, a one-entry list gets the no-content label on top of the
                    // grid (havefocus true). At the root, an empty or null list gets only the
                    // label.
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
            // Runs for both partial and finished results, so the edit view always gets current
            // counts.
            getEachTypeCount();
            // send data for KpiLogger
            Logger.I("[ContentViewBase] Global.GetInstance().PrevoiusFilter:" + Global.GetInstance().PrevoiusFilter);
            Logger.I("[ContentViewBase] Global.GetInstance().CurrentFilter:" + Global.GetInstance().CurrentFilter);
            // When the previous and current filters differ, EV004 is sent with both filters, the
            // item count, the depth and the device string, for example "pf=...; sf=...;
            // content=12; depth=1; dv=...".
            if (Global.GetInstance().PrevoiusFilter != Global.GetInstance().CurrentFilter)
            {
                Logger.I("[ContentViewBase]onContentDataReady send KPILogger event EV004 when filter change");
                string previousFilter = Global.GetInstance().getFilterString(Global.GetInstance().PrevoiusFilter);
                string setFilter = Global.GetInstance().getFilterString(Global.GetInstance().CurrentFilter);
                int depth = Global.GetInstance().GetPathStackDepth();
                int deviceType = LaunchParamters.GetInstance().DeviceType;
                int itemCount = 0;
                string dvice = Global.GetInstance().getDeviceTypeString(deviceType);
                if (contentViewModel.GetDataList() != null)
                {
                    itemCount = contentViewModel.GetDataList().Count;
                }
                string page = "SELECT_FILTER";
                string eventID = "EV004";
                string description = "pf=" + previousFilter + "; " + "sf=" + setFilter
                    + "; " + "content=" + itemCount.ToString() + "; "
                    + "depth=" + depth + "; "
                    + "dv=" + dvice;
                Logger.I("[ContentViewBase]onContentDataReady description: " + description);
                KpiLogger.Instance.Send(page, eventID, description);
            }
        }

        protected void hideNoContent()
        {
            // Hides, disposes and clears the label so createNoContent can make a new one. It does
            // nothing when no label exists, so it can be called on every hide and reload.
            if(noContentTxt != null)
            {
                noContentTxt.Hide();
                noContentTxt.Dispose();
                noContentTxt = null;
            }
        }


        private void createNoContent(bool havefocus)
        {
            // Creates the no-content message. With havefocus true (a folder whose list has one
            // entry) it only sets the text. Otherwise it depends on the filter. The folder filter,
            // or a PTP device that fails the DeviceProvider check on its address and bus, speaks
            // the message with the options button and fires RootNoContent. Other filters speak the
            // message, or in edit mode disable select-all, and fire FilterNoContent.
            noContentTxt = new SAFTextLabel();
            //incontent or outside
            if (havefocus && contentViewModel.GetDataList() != null)
            {
                Logger.E("[ContentViewBase] in subfolder data is not null!");
                // enter folder
                if (contentType.Equals("CONTENT-FOLDER") || 
                    (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE && !DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus)))
                {
                    // Folder view or a non-matching PTP device gets "no content found"; any other
                    // filter suggests choosing a different filter.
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
                // no content in root folder
                Logger.E("[ContentViewBase] in root or datalist is null!");
                // Same condition as above, taken when the view is at the root or the data list is
                // null.
                if (contentType.Equals("CONTENT-FOLDER") || (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE && !DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus)))
                {
                    noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                    voiceText = noContentTxt.Text + "," + TextResources.TextResources.Resources.COM_SID_OPTIONS + "," + TextResources.TextResources.Resources.TV_SID_BUTTON; 
                    Logger.E("[ContentViewBase]createNoContent in root voiceText: " + voiceText);
                    int deviceType = LaunchParamters.GetInstance().DeviceType;
                    string infoText = "";

                    infoText = Global.GetInstance().getDeviceTypeString(deviceType);
                    Logger.E("[ContentViewBase]createNoContent deviceType: " + infoText);
                    string deviceName = LaunchParamters.GetInstance().DeviceName;
                    // The first entry at an empty root speaks the device type and name, the
                    // message, the return hint and the options button, and logs EV001 once.
                    if (firstEnter)
                    {
                        string deviceText = infoText + ", " + deviceName;
                        Logger.E("[createNoContent]in root deviceInfo: " + deviceText);
                        voiceText = deviceText + ", " + noContentTxt.Text + ", " +
                                    TextResources.TextResources.Resources.TV_SID_PRESS_RETURN_PREVIOUS_SCREEN + ", " + TextResources.TextResources.Resources.COM_SID_OPTIONS + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                        Logger.E("[createNoContent]in root voiceText: " + voiceText);

                        // for KPI performance logging
                        Logger.I("[ContentViewBase]createNoContent set KPILogger event infor for first selected item");
                        string itemType = TextResources.TextResources.Resources.COM_SID_OPTIONS;
                        Logger.I("[ContentViewBase]createNoContent itemType: " + itemType);
                        string page = "FIRST_SELECT_ITEM";
                        string eventID = "EV001";
                        string description = "item=" + itemType;
                        Logger.I("[ContentViewBase]createNoContent description: " + description);
                        KpiLogger.Instance.Send(page, eventID, description);

                        firstEnter = false;
                    }
                    Tts.Play(voiceText);
                    // RootNoContent is fired whether or not this was the first entry.
                    EventMediator.Trigger("RootNoContent", null);
                }
                else
                {
                    // SMARTVIEW device types always say "no content found" and fire
                    // SmartViewNoContent instead of suggesting a filter.
                    if(LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1
                        || LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2)
                    {
                        noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                        EventMediator.Trigger("SmartViewNoContent", null);
                    }
                    else
                    {
                        noContentTxt.Text = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                    }

                    voiceText = noContentTxt.Text;
                    // In edit mode the text is not spoken; select-all is disabled instead, since
                    // there is no grid to select from.
                    if(!isInEdit)
                    {
                        Logger.I("[createNoContent] in root, not filter by all, voiceText: " + voiceText);
                        Tts.Play(voiceText);
                    }
                    else
                    {
                        Logger.I("[createNoContent] in root, request data is null and no create gridList, create no content in edit, disable selectAll button");
                        EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    }
                    // FilterNoContent is fired in both the edit and non-edit cases of this branch.
                    EventMediator.Trigger("FilterNoContent", null);
                }
               
            }
            // Centered across a 1920x100 box at the left-center of the content background, at 30
            // points.
            noContentTxt.ParentOrigin = ParentOrigin.CenterLeft;
            noContentTxt.PivotPoint = PivotPoint.CenterLeft;
            noContentTxt.Position = new Position(0, 0, 0);
            noContentTxt.Size2D = new Size2D(1920, 100);
            noContentTxt.PointSize = 30;
            noContentTxt.FontFamily = "QuavilorOneUI_400 30px";
            // release high contrast font color 
            color = Utility.GetInstance().GetColor("#262626", 255);
            // The default color is set first and replaced with white in high contrast, which
            // matches what onHighcontrastChange does on a later toggle.
            noContentTxt.TextColor = new Color(color[0], color[1], color[2], color[3]);

            noContentTxt.VerticalAlignment = VerticalAlignment.Center;
            noContentTxt.HorizontalAlignment = HorizontalAlignment.Center;
            if (Utility.GetInstance().Ishightcontrast)
            {
                float[] colorRelease = new float[4];
                colorRelease = Utility.GetInstance().GetColor("#ffffff", 255);
                noContentTxt.TextColor = new Color(colorRelease[0], colorRelease[1], colorRelease[2], colorRelease[3]);
            }
            // Added to the content background, not to bgView, which is why HideView calls
            // hideNoContent separately.
            parentView.Add(noContentTxt);

        }

        private void onEnterPtPFolder(object o)
        {
            Logger.E("[ContentViewBase] onPTPDataReady dataReady:");
            // Enters the fixed "DCIM" folder on a PTP device. The given media id goes onto the id
            // stack, which requestPTPData reads as the folder id, and the name goes onto the path
            // stack and the breadcrumb. The list is reloaded from the path field, not from the
            // global current path.
            string lastMediaId = (string)o;
            // push the new path to media ID stack
            Global.GetInstance().PushMediaId(lastMediaId);
            EventMediator.Trigger("ClearInfor", null);
            string folerName = "DCIM";
            Global.GetInstance().PushPath(folerName);
            EventMediator.Trigger("EventTypeAddFolderPath", folerName);
            // Unlike enterFolder, the grid and the data are not cleared before this request.
            MakeDataSource(path);
        }

        private void onSortIndex(object o)
        {
            // The new index is only logged; requestUSBData reads the sort choice from the foot
            // view's SortByLastIndex when the request is built.
            Logger.E("[ContentViewBase] onSortIndex");
            int index = (int)o;
            Logger.E("[ContentViewBase] onSortIndex :index " + index);
            // Reload order shared with delete, refresh, enter and back: thumbnail requests are
            // canceled first, since their results address items by list index and the list is
            // about to be cleared. Then the grid is hidden, the data cleared, the info panel
            // cleared and the data requested again.
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            // clear the datasource
            contentViewModel.ClearDataList();
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        private void onDeleteUpdate(object o)
        {
            // Same reload as a sort change, run after items were deleted so the list matches what
            // remains.
            Logger.E("[ContentViewBase] onDeleteUpdate :");
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            Logger.E("[onDeleteUpdate]Global.GetInstance().CurrentPath =  " + Global.GetInstance().CurrentPath);
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        private void onRefresh(object o)
        {
            // Same reload as a sort change, started by the Refresh event.
            Logger.E("[ContentViewBase] onRefresh");
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            // need clear sumview fixedDataList 
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 || LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2)
            {
                // SMARTVIEW device types also clear the view model's SMARTVIEW data before the
                // reload, as onResumeFromPlayer does.
                contentViewModel.clearSmartViewData();
            }
            Logger.E("[ContentViewBase] onRefresh & CurrentPath = " + Global.GetInstance().CurrentPath);
            EventMediator.Trigger("ClearInfor", null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }

        /// <summary>
        /// Empty here; onContentDataReady calls it after genGroupBorder once data exists.
        /// </summary>
        protected virtual void createGridlist() { }

        /// <summary>
        /// Remove grid list
        /// </summary>
        protected void removeGridlist()
        {
            // Only hides the grid; it is destroyed in DestroyView.
            if (gridListView != null)
            {
                gridListView.Hide();
            }
            // Forces a full garbage collection on every reload.
            GC.Collect();
        }

        protected virtual string getThumbnailSavePath(int source, string mediaId)
        {
            // Returns null here; onRequestThumbnail passes whatever this returns as the save path.
            return null;
        }

        private int getCurrentSourceInt(int deviceType)
        {
            // Numeric source code sent with thumbnail requests. USB, misc and PVR share one value,
            // DLNA and both SMARTVIEW types another, PTP a third, and unknown types fall back to
            // the USB value.
            int sourceValue = 102;
            switch (deviceType)
            {
                case LaunchParamters.DEVICE_TYPE_USB_OTG:
                case LaunchParamters.DEVICE_TYPE_MISC_DEVICE:
                case LaunchParamters.DEVICE_TYPE_PVR:
                    sourceValue = 102;
                    break;
                case LaunchParamters.DEVICE_TYPE_DLNA:
                case LaunchParamters.DEVICE_TYPE_SMARTVIEW_1:
                case LaunchParamters.DEVICE_TYPE_SMARTVIEW_2:
                    sourceValue = 115;
                    break;
                case LaunchParamters.DEVICE_TYPE_PTPDEVICE:
                    sourceValue = 103;
                    break;
            }
            return sourceValue;
        }

        /// <summary>
        /// Handle the event of play key
        /// </summary>
        /// <param name="o">The GridView whose focused item is played.</param>
        private void onPlayKey(object o)
        {
            // Handles the play key. It reads the focused cell from the GridView sender, takes its
            // model through the bridge and plays it, except for type 8 (entered as a folder on OK)
            // and type 10 (goes back on OK). In edit mode the key does nothing, since selection is
            // done by item press.
            int groupIndex = 0;
            int itemIndex = 0;
            ContentBaseModel item = null;
            GridView view = null;
            Logger.E("[ContentViewBase] onPlayKey");
            if (o == null)
            {
                Logger.E("[ContentViewBase] onPlayKey o = null, return");
                return;
            }

            view = o as GridView;
            Logger.E("[ContentViewBase] onPlayKey o: is exist");
            if (view == null)
            {
                Logger.E("[ContentViewBase] onPlayKey view is null");
                return;
            }

            try
            {
                // Focus comes from the sender, so the key acts on whichever grid raised it.
                view.GetFocusItemIndex(out groupIndex, out itemIndex);
                Logger.E("[ContentViewBase] onPlayKey groupIndex: " + groupIndex + "itemIndex: " + itemIndex);
                // GetData takes the in-group index first and the group second.
                item = view.GetBridge().GetData(itemIndex, groupIndex) as ContentBaseModel;
                if (item == null)
                {
                    Logger.E("[ContentViewBase] onItemPress item is null");
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] onPlayKey error: " + e.Message);
            }

            try
            {
                ContentModel fileItem = item.ItemData;
                if (fileItem == null)
                {
                    Logger.E("[ContentViewBase]onPlayKey item is null, return");
                    return;
                }
                // Types 8 and 10 are ignored by this key; onItemPress handles them.
                if (fileItem.MediaItemType != 8 && fileItem.MediaItemType != 10)
                {
                    // play a item
                    if (isInEdit)
                    {
                        Logger.E("ContentViewBase onPlayKey is in edit set selected flag");
                    }
                    else
                    {
                        playItem(item);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] onPlayKey exception error: " + e.Message);
            }
        }

        private void onReturn(object o)
        {
            Logger.E("ContentViewBase onReturn");
            // Return in edit mode leaves edit, shows the foot and folder path views again and
            // navigates the router back. Inside a folder it goes up one level, and at the root it
            // asks whether to exit.
            if (isInEdit)
            {
                exitEdit();
                Global.GetInstance().MainViewInstance.GetFootView().ShowView();
                Global.GetInstance().MainViewInstance.GetFolderPathView().ShowView();
                Router.GetInstance().Back();
                return;
            }
            // Depth above 0 means at least one folder name is on the path stack.
            if(Global.GetInstance().GetPathStackDepth() > 0)
            {
                backFolder();
                return;
            }
            onShowExitPopup();
        }

        private void onShowExitPopup()
        {
            // Opens a two-button exit popup. The name of the current focus is stored as
            // focusWidgetID so ResumeView can route focus back when the popup closes.
            Logger.E("ContentViewBase onShowExitPopup");
            ViewInfo viewInfo = new ViewInfo();
            // Requires a focused view, because GetFocus().Name is read directly.
            viewInfo.currentViewInfo.focusWidgetID = SAFFocusMgr.GetInstance().GetFocus().Name;
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            SubListInfo info = new SubListInfo();
            info.msgStyle = "twoButton";
            info.msgTitle = TextResources.TextResources.Resources.COM_SID_EXIT;
            info.msgContentText = TextResources.TextResources.Resources.TV_SID_DO_YOU_WANT_TO_EXIT;
            info.msgDescription = "Exit mycontent";
            info.btn1Text = TextResources.TextResources.Resources.COM_SID_EXIT;
            info.btn2Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            viewInfo.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("CommonPopupView", viewInfo);
        }

        /// <summary>
        /// Handle the event of item press
        /// </summary>
        /// <param name="o">The GridView whose item is pressed.</param>
        private void onItemPress(object o)
        {
            // Handles OK on a cell: type 8 enters the folder and type 10 goes back, both only
            // outside edit mode. Other items play, or in edit mode toggle their selection.
            int groupIndex = 0;
            int itemIndex = 0;
            ContentBaseModel item = null;
            GridView view = null;
            Logger.E("[ContentViewBase] onItemPress");
            if (o == null)
            {
                Logger.E("[ContentViewBase] onItemPress o = null, return");
                return;
            }

            view = o as GridView;
            Logger.E("[ContentViewBase] onItemPress o: is exist");
            if (view == null)
            {
                Logger.E("[ContentViewBase] onItemPress view is null");
                return;
            }

            try
            {
                view.GetFocusItemIndex(out groupIndex, out itemIndex);
                Logger.E("[ContentViewBase] onItemPress groupIndex: " + groupIndex + "itemIndex: " + itemIndex);
                item = view.GetBridge().GetData(itemIndex, groupIndex) as ContentBaseModel;
                if (item == null)
                {
                    Logger.E("[ContentViewBase] onItemPress item is null");
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] onItemPress error: " + e.Message);
            }

            try
            {
                ContentModel fileItem = item.ItemData;
                // Folder entry is refused in edit mode, so the selection stays inside one list.
                if (fileItem.MediaItemType == 8)
                {
                    if (isInEdit)
                    {
                        Logger.E("ContentViewBase is in edit");
                        return;
                    }
                    enterFolder(item);
                    return;
                }
                // Type 10 is the entry that leads back up, handled by backFolder.
                if (fileItem.MediaItemType == 10)
                {
                    if (isInEdit)
                    {
                        Logger.E("ContentViewBase is in edit");
                        return;
                    }

                    backFolder();
                    return;
                }

                // play a item
                if (isInEdit)
                {
                    Logger.E("ContentViewBase is in edit set selected flag");
                    // itemIndex and groupIndex are grid coordinates; selectItems uses them to get
                    // the flat selection index and to update the same cell.
                    selectItems(item, itemIndex, groupIndex);
                }
                else
                {
                    playItem(item);
                }

            }
            catch (Exception e)
            {
                Logger.E("[ContentViewBase] onItemPress exception error: " + e.Message);
            }
        }

        private void onLongViewDeletePress(object o)
        {
            Logger.E("[contentViewBase] LongViewDeletePress ");
            // Selects the focused item by its IndexOfCsf. focusedItem is read without a null
            // check, so a prior focus change is needed.
            int[] selItems = new int[1];
            selItems[0] = focusedItem.IndexOfCsf;
            setItemSelectStatus(selItems);
        }

        private void onEnterUhd(object o)
        {
            Logger.E("[contentViewBase] onEnterUhd :");
            // Hides the sort and option buttons and moves the filter button to the option button's
            // x, so the remaining button takes the freed slot.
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
                    // Moves the filter button only when the option button exists, because its x is
                    // the target.
                    footView.GetFilterButton().PositionX = footView.GetOptionButton().PositionX;
                } 
            }
            Logger.E("[contentViewBase] onEnterUhd end");
        }

        private void onExitUhd(object o)
        {
            Logger.E("[contentViewBase] onExitUhd");
            try
            {
                // Restores the buttons only when all three exist. The filter button goes back to x
                // 730 in a reversed layout and to x 0 otherwise, both at y 20.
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
        /// get the select status of the item
        /// </summary>
        /// <param name="index">the item index</param>
        /// <returns>true or false, means selected or not</returns>
        private bool getSelectState(int index)
        {
            // The index here is the one passed to setItemSelectStatus, not a grid coordinate.
            return contentViewModel.GetSelectStatus(index);
        }

        /// <summary>
        /// get the item whose is selected
        /// </summary>
        /// <returns>count</returns>
        private int getSelectCount()
        {
            return contentViewModel.GetSelectCount();
        }

        /// <summary>
        /// set select status 
        /// </summary>
        /// <param name="itemList"></param>
        private void setItemSelectStatus(int[] itemList)
        {
            contentViewModel.SetItemSelectStatus(itemList);
        }

        /// <summary>
        /// check if all itemmodel is selected
        /// </summary>
        /// <returns>true or false</returns>
        private bool checkAllItemIsSelect()
        {
            return false;
        }

        /// <summary>
        /// Handle the event that one of item press in multi selection model
        /// </summary>
        /// <param name="itemIndex">item index in one group</param>
        /// <param name="groupIndex">group index</param>
        private void selectItems(ContentBaseModel itemBase, int itemIndex, int groupIndex)
        {
            // Toggles one item in edit mode. The flat index is itemIndex plus the end of the
            // previous group from the grid's own border table. PVR items cannot be picked in move
            // mode, nor while recording in delete mode. The model flag, the view model state, the
            // size total, the edit view count, the cell mark and the spoken state are all updated
            // together.
            Logger.E("[ContentViewBase] selectItems itemIndex:" + itemIndex + ", groupIndex:" + groupIndex);
            if (itemBase == null)
            {
                Logger.E("[ContentViewBase] selectItems itemBase is null, return");
                return;
            }
            //get index in data adaptor according to groupIndex and itemIndex
            int index = 0;
            index = itemIndex;
            try
            {
                // Group 0 needs no offset, so the in-group index is used as is.
                if (groupIndex > 0)
                {
                    Logger.E("ContentViewBase, selectItems groupIndex = :" + groupIndex);
                    // This local array comes from the grid and hides the groupBorder field. With
                    // borders 4 and 9, a press at group 1 index 2 gives index 2 + 4 = 6.
                    int[] groupBorder = gridListView.GetgridGroupBorder();
                    index = index + groupBorder[(groupIndex - 1)];
                    Logger.E("ContentViewBase, selectItems index = :" + index);
                }
            }
            catch (Exception e)
            {
                Logger.E("ContentViewBase selectItems  error: " + e.Message);
            }
            ContentModel item = itemBase.ItemData;
            // PVR items are checked before any state changes, so a refused press leaves selection
            // and size untouched.
            if (item.MediaItemType == MycontentConstants.PVR)
            {
                bool isRecording = item.IsRecording;
                Logger.E("ContentViewBase,editModeItemPress isRecording:" + isRecording);
                if (editType == MycontentConstants.EDIT_TYPE_MV)
                {
                    return;
                }
                if (editType == MycontentConstants.EDIT_TYPE_DEL && isRecording)
                {
                    Logger.E("[ContentViewBase]selectItems itemRecording = " + isRecording.ToString());
                    return;
                }
            }

            // Size is read before the toggle so the same amount can be added or subtracted.
            long selectedItemSize = item.Size;
            //item idnex starts from 0
            int[] selItems = new int[1];
            // Both branches pass the same index to setItemSelectStatus. The state read here
            // decides whether the size goes up or down and which mark the cell gets.
            if (getSelectState(index))
            {
                Logger.E("[ContentViewBase], selectItems isSelect is true");
                itemBase.IsSelected = false;
                Logger.E("[ContentViewBase], index = " + index);
                selItems[0] = index;
                setItemSelectStatus(selItems);
                selTotalSize -= selectedItemSize;

                voiceText = TextResources.TextResources.Resources.TV_SID_UNCHECKED;
                Tts.Play(voiceText);
                updateSelectItems();
                ImageItem imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(groupIndex, itemIndex);
                imageItem.StateSelected = false;
            }
            else
            {
                Logger.E("[ContentViewBase], editModeItemPress isSelect is false");
                itemBase.IsSelected = true;
                Logger.E("[ContentViewBase], index = " + index);
                selItems[0] = index;
                setItemSelectStatus(selItems);
                selTotalSize += selectedItemSize;
                updateSelectItems();
                ImageItem imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(groupIndex, itemIndex);               
                imageItem.StateSelected = true;
                voiceText = TextResources.TextResources.Resources.TV_SID_CHECKED; 
                Tts.Play(voiceText);
            }
        }

        /// <summary>
        /// update selected numbers shown
        /// </summary>
        private void updateSelectItems()
        {
            int totalItemCount = 0;
            int totalCount = 0;
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            // Sends the selected count, the selected size, the number of selectable items and the
            // upper-folder count to the edit view through EditUpdateSelectedNum.
            int selectItemCount = getSelectCount();
            Logger.E("updateSelectItems selectItemCount:" + selectItemCount);
            contentViewModel.GetEachCount(out totalCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount,
                       out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);
            // Selectable items are the sum of the media type counts; folders, upper folders and
            // empty entries are left out. Example: 3 images, 2 videos and 4 recordings give 9.
            totalItemCount = imageCount + musicCount + recordCount + videoCount + uhdCount + scsaCount + image360Count + video360Count;
            // Move mode leaves recordings out, so the same example gives 5.
            if(editType == MycontentConstants.EDIT_TYPE_MV)
            {
                totalItemCount = imageCount + musicCount + videoCount + uhdCount + scsaCount + image360Count + video360Count;
            }
            JsonData data = new JsonData();
            data["selectItemCount"] = selectItemCount;
            data["selectTotalSize"] = selTotalSize;
            data["totalItemCount"] = totalItemCount;
            data["upfolderCount"] = upperFolderCount;

            Logger.E("[ContentViewBase]updateSelectItems: totalCount = " + totalCount);
            Logger.E("[ContentViewBase]updateSelectItems: folderCount = " + folderCount);
            Logger.E("[ContentViewBase]updateSelectItems: upperFolderCount = " + upperFolderCount);
            Logger.E("[ContentViewBase]updateSelectItems: emptycount = " + emptyCount);
            Logger.E("[ContentViewBase]updateSelectItems: imagecount = " + imageCount);
            Logger.E("[ContentViewBase]updateSelectItems: musiccount = " + musicCount);
            Logger.E("[ContentViewBase]updateSelectItems: recordcount = " + recordCount);
            Logger.E("[ContentViewBase]updateSelectItems: videocount = " + videoCount);
            Logger.E("[ContentViewBase]updateSelectItems: uhdcount = " + uhdCount);
            Logger.E("[ContentViewBase]updateSelectItems: scsacount = " + scsaCount);
            Logger.E("[ContentViewBase]updateSelectItems: video360count = " + video360Count);
            Logger.E("[ContentViewBase]updateSelectItems: image360count = " + image360Count);
            Logger.E("[ContentViewBase]updateSelectItems: totalItemCount = " + totalItemCount);
            // The edit view gets the counts as one JSON object.
            EventMediator.Trigger("EditUpdateSelectedNum", data);
        }

        private void getEachTypeCount()
        {
            int totalItemCount = 0;
            int totalCount = 0;
            int folderCount = 0;
            int upperFolderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int videoCount = 0;
            int emptyCount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            // Same totals as updateSelectItems, plus the overall and folder counts, sent as
            // EditDataReady. It runs after every load and on entering edit, so the edit view has
            // counts before anything is selected.
            int selectItemCount = getSelectCount();
            Logger.E("updateSelectItems selectItemCount:" + selectItemCount);
            contentViewModel.GetEachCount(out totalCount, out folderCount, out upperFolderCount, out imageCount, out musicCount, out recordCount,
                       out scsaCount, out uhdCount, out videoCount, out emptyCount, out video360Count, out image360Count);
            totalItemCount = imageCount + musicCount + recordCount + videoCount + uhdCount + scsaCount + image360Count + video360Count;
            if(editType == MycontentConstants.EDIT_TYPE_MV)
            {
                totalItemCount = imageCount + musicCount + videoCount + uhdCount + scsaCount + image360Count + video360Count;
            }
            JsonData data = new JsonData();
            data["selectItemCount"] = selectItemCount;
            data["selectTotalSize"] = selTotalSize;
            data["totalItemCount"] = totalItemCount;
            data["upfolderCount"] = upperFolderCount;

            // totalCount and folderCount are sent only in this event, not in the selection
            // updates.
            data["totalCount"] = totalCount;
            data["folderCount"] = folderCount;

            Logger.E("[ContentViewBase]updateSelectItems: totalCount = " + totalCount);
            Logger.E("[ContentViewBase]updateSelectItems: folderCount = " + folderCount);
            Logger.E("[ContentViewBase]updateSelectItems: upperFolderCount = " + upperFolderCount);
            Logger.E("[ContentViewBase]updateSelectItems: emptycount = " + emptyCount);
            Logger.E("[ContentViewBase]updateSelectItems: imagecount = " + imageCount);
            Logger.E("[ContentViewBase]updateSelectItems: musiccount = " + musicCount);
            Logger.E("[ContentViewBase]updateSelectItems: recordcount = " + recordCount);
            Logger.E("[ContentViewBase]updateSelectItems: videocount = " + videoCount);
            Logger.E("[ContentViewBase]updateSelectItems: uhdcount = " + uhdCount);
            Logger.E("[ContentViewBase]updateSelectItems: scsacount = " + scsaCount);
            Logger.E("[ContentViewBase]updateSelectItems: video360count = " + video360Count);
            Logger.E("[ContentViewBase]updateSelectItems: image360count = " + image360Count);
            Logger.E("[ContentViewBase]updateSelectItems: totalItemCount = " + totalItemCount);
            try
            {
                Logger.I("[ContentViewBase] send data for EditModeView ");
                // An exception from the receiving handler is logged instead of ending
                // onContentDataReady.
                EventMediator.Trigger("EditDataReady", data);
            }
            catch (Exception e)
            {
                Logger.I("[ContentViewBase] send data for EditModeView error: " + e.Message);
            }
        }

        /// <summary>
        /// select all recording item
        /// </summary>
        private void selectAllRecordItem(int totalCount)
        {
            // Select-all in delete mode. It walks every data position and selects only PVR items
            // that are not recording, skipping ones already selected so their size is not added
            // twice.
            Logger.E("[ContentViewBase.cs] selectAllRecordItem, totalCount = " + totalCount);
            Logger.E("[ContentViewBase] selectAllRecordItem is in folder, and depth = " + Global.GetInstance().GetPathStackDepth());
            int[] recItem = new int[1];
            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itemBase = contentViewModel.GetItem(i);
                if (itemBase == null)
                {
                    Logger.E("index: " + i + ", itemBase is null, continue");
                    continue;
                }
                ContentModel item = itemBase.ItemData;
                if (item == null)
                {
                    Logger.E("index: " + i + ", item is null, continue");
                    continue;
                }
                // Anything that is not a PVR item, or is a recording in progress, is skipped.
                if (item.MediaItemType != MycontentConstants.PVR || item.IsRecording)
                {
                    Logger.E("selectAllRecordItem item could not be selected, index = "+ i+ "& item.MediaItemType = "+ item.MediaItemType);
                    continue;
                }
                Logger.E("selectAllRecordItem index = " + i + ", item.MediaItemType = " + item.MediaItemType);
                // The data position itself is used as the selection index here.
                recItem[0] = i;
                //if selected, do not need to select
                if (!getSelectState(recItem[0]))
                {
                    Logger.E("item -> " + recItem[0] + " is not in selected");
                    // The size total grows only for items that were newly selected.
                    setItemSelectStatus(recItem);
                    selTotalSize += item.Size;
                    Logger.I("[ContentViewBase] selectAllRecordItem select: " + recItem);
                }
            }
            Logger.End("[ContentViewBase] selectAllRecordItem end");
        }

        /// <summary>
        /// select all item
        /// </summary>
        private void selectAllItem()
        {
            // Selects everything that the current edit type allows. Delete mode selects recordings
            // one by one; other modes give the view model a list of type codes and take back the
            // total size. Afterwards every model is flagged selected, the loaded check boxes are
            // ticked and the counts are sent. A null data list makes the first line throw.
            int totalCount = contentViewModel.GetDataList().Count;
            Logger.E("[ContentViewBase]selectAllItem count = " + totalCount);
            if(totalCount == 0)
            {
                Logger.E("[ContentViewBase] selectAllItem count is 0, no item, return");
                return;
            }

            // Delete mode only accepts recordings that are not in progress, so it uses the
            // item-by-item path.
            if (editType == MycontentConstants.EDIT_TYPE_DEL)
            {
                selectAllRecordItem(totalCount);
            }
            else
            {
                int[] selItems;
                // The move-mode list is the same as the other list without 6; the values are
                // passed to SetSelectAllItems unchanged.
                if (editType == MycontentConstants.EDIT_TYPE_MV)
                {
                    selItems = new int[] { 2, 3, 5, 10, 15, 16 };
                }
                else
                {
                    selItems = new int[] { 2, 3, 5, 6, 10, 15, 16 };
                }
                
                // The size total is replaced, not added to, because the view model returns the
                // size of the whole selection.
                long totalSize = contentViewModel.SetSelectAllItems(selItems);
                selTotalSize = totalSize;
                Logger.E("selectAllItem selTotalSize:" + selTotalSize);
            }
            List<object> dataList = contentViewModel.GetDataList();
            // Every model in the list gets IsSelected true, whether or not the view model selected
            // it.
            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itembase = dataList[i] as ContentBaseModel;
                Logger.E("[ContentViewBase]selectAllItem item " + i + " = " + itembase);
                if (itembase != null)
                {
                    itembase.IsSelected = true;
                }
            }
            // Check boxes are ticked before the count update so the screen and the edit view
            // change together.
            selectAllCheckBox(true);
            //update edit view selected number at the same time
            updateSelectItems();
            Logger.End("[ContentViewBase] selectAllItem");
        }

        private void selectAllCheckBox(bool flag)
        {
            Logger.E("[ContentViewBase] selectAllCheckBox");
            int group = 0;
            int indexInGroup = 0;
            // Only cells that are loaded and enabled change; dimmed items keep their state, and
            // cells not loaded return null and are skipped.
            for (int j = 0; j < contentViewModel.GetDataList().Count; j++)
            {
                getGroupAndIndex(out group, out indexInGroup, j);
                ImageItem imageItem = gridListView.GetList().GetLoadedItemView(group, indexInGroup) as ImageItem;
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
        /// deselect all item
        /// </summary>
        private void deselectAllItem()
        {
            // An empty list returns at once. Otherwise the view model selection, the size total,
            // every model flag and the loaded check boxes are cleared, and a zero count is sent.
            int totalCount = contentViewModel.GetDataList().Count;
            if (totalCount == 0)
            {
                Logger.E("[ContentViewBase] deselectAllItem() number is 0 ");
                return;
            }
            // The view model selection is cleared first so the count sent at the end is 0.
            contentViewModel.DeSelectAllItems();
            selTotalSize = 0;
            List<object> dataList = contentViewModel.GetDataList();
            for (int i = 0; i < totalCount; i++)
            {
                ContentBaseModel itembase = dataList[i] as ContentBaseModel;
                if (itembase != null)
                {
                    itembase.IsSelected = false;
                }
            }
            selectAllCheckBox(false);
            //update edit view selected number at the same time
            updateSelectItems();
        }

        /// <summary>
        /// Handle the event when select all button in edit view is pressed
        /// </summary>
        /// <param name="o"> select or deselect</param>
        private void onSelectAll(object o)
        {
            Logger.E("[ContentViewBase]onSelectAll");
            // The argument is the new select-all state: true selects everything allowed, false
            // clears the selection.
            bool selectStatus = (bool)o;
            string voiceText = "";
            if (selectStatus)
            {//select all
                selectAllItem();
                voiceText = TextResources.TextResources.Resources.COM_SID_SELECT_ALL + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else
            {//deselect all
                deselectAllItem();
                voiceText = TextResources.TextResources.Resources.COM_SID_DESELECT_ALL + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            Logger.End("[ContentViewBase]onSelectAll");
        }

        /// <summary>
        /// play the first selected item
        /// </summary>
        private void onPlaySelected(object o)
        {
            // Plays the first selected item with selectPlay set. With groups, each item's
            // selection index is its data position shifted by the number of earlier groups with an
            // odd size, and that index is checked. Without groups the data position is checked
            // directly.
            int totalCount = contentViewModel.GetDataList().Count;
            ContentBaseModel item = null;
            List<object> groupModelList = null;
            int groupCount = 0;
            int groupIndex;
            int groupLength;
            int tempEmptyCount = 0;
            Logger.E("[ContentViewBase]onPlaySelected");
            // A null group list means one ungrouped list and uses the simpler search below.
            groupModelList = contentViewModel.GetGropList();
            if (groupModelList != null)
            {
                groupLength = groupModelList.Count;

                Logger.E("[ContentViewBase]onPlaySelected groupLength = " + groupLength);
                int[] itemCountInEachGroup = new int[groupLength];
                for (int i = 0; i < groupLength; i++)
                {
                    ContentGroupModel groupModel = (ContentGroupModel)groupModelList[i];
                    int ItemCount = groupModel.Size;
                    // Groups of odd size are marked 1 and even size 0; sizes 3, 4 and 5 give 1, 0
                    // and 1.
                    if (ItemCount % 2 == 0)
                    {
                        itemCountInEachGroup[i] = 0;
                    }
                    else
                    {
                        itemCountInEachGroup[i] = 1;
                    }
                    Logger.E("[ContentViewBase]onPlaySelected itemCountInEachGroup in group: " + i + ":" + itemCountInEachGroup[i]);
                }
                // Items are checked in data order, so the first selected one wins.
                for (int i = 0; i < totalCount; i++)
                {
                    // Here groupCount receives the group and groupIndex the index inside it.
                    getGroupAndIndex(out groupCount, out groupIndex, i);
                    Logger.E("[ContentViewBase]onPlaySelected tempEmptyCount: " + tempEmptyCount);
                    Logger.E("[ContentViewBase]onPlaySelected groupIndex: " + groupCount);
                    Logger.E("[ContentViewBase]onPlaySelected itemIndex: " + groupIndex);
                    Logger.E("[ContentViewBase]onPlaySelected index: " + i);
                    if (groupCount == 0)
                    {
                        tempEmptyCount = 0;
                    }
                    else
                    {
                        // Counts the odd-sized groups before this one. With sizes 3, 4 and 5,
                        // position 8 is in group 2; one odd group comes before it, so the index
                        // checked is 8 + 1 = 9.
                        for (int j = 0; j < groupCount; j++)
                        {
                            if (itemCountInEachGroup[j] != 0)
                            {
                                tempEmptyCount++;
                            }
                        }
                    }

                    Logger.E("[ContentViewBase]startPlaySelItem tempEmptyCount: " + tempEmptyCount);
                    // The shifted index is only used for the selection check; the item itself is
                    // fetched by its data position.
                    int indexOfItemInSeal = tempEmptyCount + i;
                    Logger.E("[ContentViewBase]startPlaySelItem select index  in mycontent: " + i);
                    Logger.E("[ContentViewBase]startPlaySelItem select index  in indexOfItemInSeal: " + indexOfItemInSeal);
                    if (getSelectState(indexOfItemInSeal))
                    {
                        Logger.E("[ContentViewBase]startPlaySelItem  select status is true of item: " + indexOfItemInSeal);
                        item = contentViewModel.GetItem(i);
                        // Only the first selected item is launched. With selectPlay true, playItem
                        // adds the view model's prepare data, which carries the rest of the
                        // selection.
                        playItem(item, true);
                        break;
                    }
                    else
                    {
                        // Reset after each unselected item so the next item counts again from
                        // zero.
                        tempEmptyCount = 0;
                        continue;
                    }
                }
            }
            else
            {
                Logger.E("[ContentViewBase]startPlaySelItem no group");
                // Without groups the data position is also the selection index.
                for (int i = 0; i < totalCount; i++)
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
        /// Handle the event when send button is pressed
        /// </summary>
        /// <param name="o"> the destination</param>
        private void onSend(object o)
        {
            Logger.E("[ContentViewBase] onSend destination: "+o);
            // Sends the selection to the chosen destination, then opens the full-screen progress
            // view with the view model as its parameter.
            string destination = (string)o;
            // send data to tab view
            contentViewModel.SetNavigation(1);
            // send destination
            contentViewModel.Send(destination);
            // session popup to send progress bar
            ViewInfo viewInfo = new ViewInfo();
            // The progress view hangs under the main view and is destroyed when it closes; focus
            // is set back to the options button on return.
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.IsReplaceHistory = false;
            viewInfo.navigateViewInfo.ViewType = ViewType.Full;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            viewInfo.currentViewInfo.focusWidgetID = "Options";
            // send data model to progress bar
            viewInfo.navigateViewInfo.Parameter = contentViewModel;

            // Navigation runs right after Send is called, so the progress view opens while the
            // transfer is under way.
            Router.GetInstance().Navigate("SendProgressBarView", viewInfo);
        }

        /// <summary>
        /// Handle the event when delete button is pressed
        /// </summary>
        private void onDeleteSelected(object o)
        {
            // No delete call is made in this method. The progress view receives the view model
            // that holds the selection, and the count is only logged.
            int totalCount = contentViewModel.GetDataList().Count;
            Logger.E("[ContentViewBase]onDeleteSelected");
            // session popup to send progress bar
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.IsReplaceHistory = false;
            viewInfo.navigateViewInfo.ViewType = ViewType.Full;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            viewInfo.currentViewInfo.focusWidgetID = "Options";
            Logger.E("[ContentViewBase]onDeleteSelected count:" + totalCount);
            viewInfo.navigateViewInfo.Parameter = contentViewModel;
            // Same navigation settings as onSend, but for the delete progress view.
            Router.GetInstance().Navigate("DeleteProgressBarView", viewInfo);

        }

        private string getCurrentSource()
        {
            // String form of the grouping used by getCurrentSourceInt, sent to players as
            // source_type. Unknown types give "SOURCE_MSC".
            string sourceString = "SOURCE_MSC";
            switch (LaunchParamters.GetInstance().DeviceType)
            {
                case LaunchParamters.DEVICE_TYPE_USB_OTG:
                case LaunchParamters.DEVICE_TYPE_MISC_DEVICE:
                case LaunchParamters.DEVICE_TYPE_PVR:
                    sourceString = "SOURCE_MSC";
                    break;
                case LaunchParamters.DEVICE_TYPE_DLNA:
                case LaunchParamters.DEVICE_TYPE_SMARTVIEW_1:
                case LaunchParamters.DEVICE_TYPE_SMARTVIEW_2:
                    sourceString = "SOURCE_DLNA";
                    break;
                case LaunchParamters.DEVICE_TYPE_PTPDEVICE:
                    sourceString = "SOURCE_PTP";
                    break;
            }
            return sourceString;
        }


        private bool setBlockFlag(Object source, EventArgs e)
        {
            // Tick handler that lifts the launch block, then stops, unhooks and disposes its own
            // timer, so the true return value does not lead to another tick.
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
        /// Launch player to play item
        /// </summary>
        /// <param name="itemBase"> the item to play</param>
        private void playItem(ContentBaseModel itemBase, bool selectPlay = false)
        {
            // Launches the right player for an item. Non-music items first take a 3 second launch
            // block, so repeated presses start only one player. A JSON request is built with the
            // source, path, content id and folder id, and the folder id and name stacks are stored
            // under the last-info key. Types 1 and 7 go to the photo player; 0, 6 and UHD go to
            // the video player or a popup; PVR goes to the recording player; 2 opens the in-app
            // music view.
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

            // Type 2 is exempt because it opens a view inside this app rather than launching
            // another app.
            if (item.MediaItemType != 2)
            {
                if (Global.GetInstance().BlockFlag)
                {
                    Logger.E("[ContentViewBase] blockFlag = true");
                    return;
                }

                // While BlockFlag is set, every further playItem call for a non-music item returns
                // at once; setBlockFlag clears it after 3000 ms.
                Global.GetInstance().BlockFlag = true;
                timerBlockFlag = new Timer(3000);
                timerBlockFlag.Tick += setBlockFlag;
                timerBlockFlag.Start();
            }
            JsonData data = new JsonData();
            data["app_id"] = "mycontents";
            data["source_type"] = getCurrentSource();
            data["content_path"] = Global.GetInstance().CurrentPath;
            // save id path list default /
            // ex: mediaa id:/A/B/A-1.txt
            JsonData idObject = new JsonData();
            // Ids are copied from the bottom of the media id stack up to its depth.
            string[] array = Global.GetInstance().GetMediaIdArray();
            int idDepth = Global.GetInstance().GetMediaIdStackDepth();
            JsonData idArray = new JsonData();
            idArray.SetJsonType(JsonType.Array);
            for (int i = 0; i < idDepth; i++)
            {
                idArray.Add(array[i]);
            }
            // Example: two ids on the stack give folder_id_count "2" and folder_id_list holding a
            // two-element JSON array as a string.
            idObject["folder_id_count"] = idDepth.ToString();
            idObject["folder_id_list"] = idArray.ToString();
            // name path default "//"
            // ex:file name:A-1.txt
            string[] pathArray = Global.GetInstance().GetFolderPathArray();
            // Folder names are copied the same way from the path stack.
            int depth = Global.GetInstance().GetPathStackDepth();
            JsonData pathObject = new JsonData();
            pathObject.SetJsonType(JsonType.Array);
            for (int i = 0; i < depth; i++)
            {
                pathObject.Add(pathArray[i]);
            }
            idObject["folder_name_count"] = depth.ToString();
            idObject["folder_name_list"] = pathObject.ToString();
            // is_smartview is true for either SMARTVIEW device type.
            idObject["is_smartview"] = (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 || LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2);
            // Stored as one JSON string under the vconf key, written before any player is
            // launched.
            Vconf.SetString("memory/mycontents/last_info", idObject.ToString());
            data["device_type"] = LaunchParamters.GetInstance().DeviceTypeValue;
            data["media_id"] = item.ContentId;
            data["select_play"] = "ALL";
            // Select-play sends the view model's prepare data and "SELECTED"; otherwise
            // prepare_data is null and select_play stays "ALL".
            if (selectPlay)
            { // play select item
                data["prepare_data"] = contentViewModel.GetPrepareData();
                data["select_play"] = "SELECTED";
            }
            else
            { // don't need it
                data["prepare_data"] = null;
            }
            // Inside a folder the folder id is the top of the media id stack; at the root it is
            // "/".
            data["group_index"] = -1;
            // if folder is root
            if (Global.GetInstance().GetPathStackDepth() > 0)
            {
                data["folder_id"] = Global.GetInstance().PeekMediaIdPath();
            }
            else
            {
                data["folder_id"] = "/";
            }
            // smart view second folder id
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 || LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2)
            {
                // For SMARTVIEW types the folder id is the second entry of the view model's path
                // list, or the first when there is only one; it replaces the id set above.
                List<string> mediaIdPath = contentViewModel.getSmartView2ndFolderId();
                if (mediaIdPath.Count > 1)
                {
                    data["folder_id"] = mediaIdPath[1];
                }
                else
                {
                    data["folder_id"] = mediaIdPath[0];
                }
                Logger.E("Play smart view item folderId:" + data["folder_id"]);
            }
            // The root path and device name come from the launch parameters for every type.
            data["root_path"] = LaunchParamters.GetInstance().RootPath;
            data["xwindow_id"] = "0";
            data["device_name"] = LaunchParamters.GetInstance().DeviceName;
            // PTP launches also carry the bus and address, each twice under different keys.
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE)
            {
                data["device_busnumber"] = LaunchParamters.GetInstance().PtpBus.ToString();
                data["device_addressnumber"] = LaunchParamters.GetInstance().PtpAddress.ToString();
                data["bus_value"] = LaunchParamters.GetInstance().PtpBus.ToString();
                data["device_value"] = LaunchParamters.GetInstance().PtpAddress.ToString();
            }
            // The sort type and thumbnail are passed so the player can use the same order and
            // cover.
            data["category_type"] = contentViewModel.GetSortType();
            data["thumbnail_path"] = item.ThumbnailPath;
            data["url"] = item.FilePath;
            //playing content whether it is 360 content
            data["360_content"] = "0";
            // Stitch type 1 maps to "1" and 2 maps to "0"; any other value leaves stitch_type
            // unset.
            if (item.StitchType == 1) {
                data["stitch_type"] = "1";
            } else if (item.StitchType == 2) {
                data["stitch_type"] = "0";
            }
            data["content_type"] = contentType;
            int deviceType = LaunchParamters.GetInstance().DeviceType;
            string dvice = Global.GetInstance().getDeviceTypeString(deviceType);
            string entrypoint = LaunchParamters.GetInstance().EntryPoint;
            string itemString = Global.GetInstance().getItemTypeString(item.MediaItemType);
            string description = "type=" + itemString + "; "+"device=" + dvice + "; "+"ent= " + entrypoint;
            // EV002 is logged for every launch type before the dispatch below.
            KpiLogger.Instance.Send("CONTENT_CLICK", "EV002", description);
            // Types 1 and 7 are launched in the photo player, and 7 also sets 360_content to "1".
            if (item.MediaItemType == 7 || item.MediaItemType == 1)
            {
                if (item.MediaItemType == 7)
                {
                    data["360_content"] = "1";
                }
                // is_8k is "1" only when the width is above 3840 and the height above 2160; for
                // example 3840x2160 gives "0".
                if (item.Width > 3840 && item.Height > 2160)
                {
                    data["is_8k"] = "1";
                }
                else
                {
                    data["is_8k"] = "0";
                }
                // The photo extension list is sent as a JSON array written to a string.
                string[] extenSionArray = MimeType.GetInstance().GetPhotoFilter();
                JsonData extenSionObject = new JsonData();
                extenSionObject.SetJsonType(JsonType.Array);
                foreach (string extensionItem in extenSionArray)
                {
                    extenSionObject.Add(extensionItem);
                }
                data["media_extension_image"] = extenSionObject.ToString();
                Logger.E("[ContentViewBase] Launch photo player param:" + data);
                StreamLineLog.Start(64, Interop.Streamline.AnnotateColor.Red, "Mycontents.LauncherPhotoPlayer");
                // After the launch, PauseType is set to 1, which makes ShowView treat the return
                // as coming from an external player.
                SealAul.LaunchApp("org.tizen.mycontent-photo-player-tv", data);

                //UID split view
                Global.GetInstance().PauseType = 1;

                StreamLineLog.End(64);
            }
            else if (item.MediaItemType == 6
                || item.MediaItemType == 0
                || item.MediaItemType == MycontentConstants.UHD)
            {
                // Types 0, 6 and UHD use the video request; 6 also sets 360_content to "1".
                if (item.MediaItemType == 6)
                {
                    data["360_content"] = "1";
                }
                data["full_path"] = item.FilePath;
                // The thumbnail folder is the base path plus storageId, which is empty for device
                // types other than 1 and 2.
                data["thumbnail_folder_path"] = ThumbFolderUtil.GetThumbnailBasePath() + storageId;
                data["device_id"] = LaunchParamters.GetInstance().DLNAId;
                // The drive serial is looked up from the root path and sent as hdd_serial.
                string serial = DeviceProvider.GetInstance().GetSerial(LaunchParamters.GetInstance().RootPath);
                data["hdd_serial"] = serial;
                int xwinindow = 0;
                data["xwindow_id"] = xwinindow.ToString();
                string[] extenSionArray = MimeType.GetInstance().GetVideoFilter();
                JsonData extenSionObject = new JsonData();
                extenSionObject.SetJsonType(JsonType.Array);
                foreach (string extensionItem in extenSionArray)
                {
                    extenSionObject.Add(extensionItem);
                }
                data["media_extension_video"] = extenSionObject.ToString();
                Logger.E("[ContentViewBase] media_extension_video :" + data["media_extension_video"]);
                // UHD items are not launched; playUHDVideo shows a one-button information popup
                // instead.
                if (item.MediaItemType != MycontentConstants.UHD)
                {
                    Logger.E("Launch APP_ID_VIDEO_PLAYER player param:" + data);
                    SealAul.LaunchApp("org.tizen.mycontent-video-player-tv", data);
                }
                else//pass UHD type content
                {
                    playUHDVideo();
                }
                //UID split view
                Global.GetInstance().PauseType = 1;
            }
            else if (item.MediaItemType == MycontentConstants.PVR)
            {
                // PVR playback sends xwindow_id "-1" in place of the "0" set earlier.
                int xwinindow = -1;
                data["xwindow_id"] = xwinindow.ToString();
                // The file name is the text after the last '/'. A path without any '/' returns
                // before the launch, and the 3 second block set above still runs out.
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
                // For recordings, device_id carries the root path, not a DLNA id.
                data["device_id"] = LaunchParamters.GetInstance().RootPath;
                Logger.E("Launch APP_ID_PVR_PLAYER player param:" + data);
                SealAul.LaunchApp("org.tizen.pvrplayer", data);
                Logger.E("[ContentViewBase] Launch PVR player, param = " + data);
                //UID split view
                Global.GetInstance().PauseType = 1;
            }
            else if (item.MediaItemType == 2)
            {
                Logger.E("[ContentViewBase] Launch Musicplayer ####################");
                // Music plays inside this app: the status machine moves to 4, a separate request
                // is built, the music player's launch parameters are copied from this app's, and
                // the router opens MusicPlayerView.
                MyContentsStatusMachine.ChangeStatus(4);
                JsonData jsonData = new JsonData();
                jsonData["thumbnail_path"] = item.ThumbnailPath;
                jsonData["url"] = item.FilePath;
                jsonData["title"] = item.ContentTitle;
                jsonData["lastsaved"] = item.Data;
                jsonData["artist"] = item.Artist;
                jsonData["content_path"] = Global.GetInstance().CurrentPath;
                jsonData["content_id"] = item.ContentId;
                jsonData["category_type"] = contentViewModel.GetSortType();
                jsonData["select_play"] = "ALL";
                if (selectPlay)
                { // play select item
                    jsonData["prepare_data"] = contentViewModel.GetPrepareData();
                    jsonData["select_play"] = "SELECTED";
                }
                // DLNA uses the top of the id stack as the folder id (or "/" at the root).
                // SMARTVIEW uses the second path entry, as in the video case. Other devices copy
                // the mount path instead.
                if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_DLNA)
                {
                    // if folder is root
                    if (Global.GetInstance().GetPathStackDepth() > 0)
                    {
                        jsonData["folder_id"] = Global.GetInstance().PeekMediaIdPath();
                    }
                    else
                    {
                        jsonData["folder_id"] = "/";
                    }
                    jsonData["device_type"] = "SOURCE_DLNA";
                    musicplayer.LaunchParamters.GetInstance().DLNAId = LaunchParamters.GetInstance().DLNAId;
                }
                else if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 || LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2)
                {
                    List<string> mediaIdPath = contentViewModel.getSmartView2ndFolderId();
                    if (mediaIdPath.Count > 1)
                    {
                        jsonData["folder_id"] = mediaIdPath[1];
                    }
                    else
                    {
                        jsonData["folder_id"] = mediaIdPath[0];
                    }
                    Logger.E("Play smart view music folderId:" + jsonData["folder_id"]);
                    jsonData["device_type"] = "SOURCE_DLNA";
                    musicplayer.LaunchParamters.GetInstance().DLNAId = LaunchParamters.GetInstance().DLNAId;
                }
                else
                {
                    jsonData["device_type"] = "SOURCE_MSC";
                    musicplayer.LaunchParamters.GetInstance().MountPath = LaunchParamters.GetInstance().MountPath;
                }

                // Device type, value and name are copied for every source so the music view sees
                // the same device as this view.
                musicplayer.LaunchParamters.GetInstance().DeviceTypeValue = LaunchParamters.GetInstance().DeviceTypeValue;
                musicplayer.LaunchParamters.GetInstance().DeviceName = LaunchParamters.GetInstance().DeviceName;
                musicplayer.LaunchParamters.GetInstance().DeviceType = LaunchParamters.GetInstance().DeviceType;
                // the MY Music player has relaunched, the ordinary Music player need not exit
                musicplayer.LaunchParamters.GetInstance().CalledApp = "MyContents";
                // The music view hangs under the root view and returns focus to the content grid.
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.navigateViewInfo.ParentView = mainView.GetRootView();
                viewInfo.navigateViewInfo.IsDestroyView = true;
                viewInfo.currentViewInfo.focusWidgetID = "ContentGridList";
                viewInfo.currentViewInfo.Parameter = jsonData;
                Router.GetInstance().Navigate("MusicPlayerView", viewInfo);
                AppStatus.GetInstance().IsContentMusicPlayerExit = true;
            }
        }

        private void playUHDVideo()
        {
            // Shows a one-button information popup saying the UHD file is not supported; no
            // playback starts.
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.currentViewInfo.focusWidgetID = "Options";
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            SubListInfo info = new SubListInfo();
            info.msgStyle = "oneButton";
            info.msgTitle = "Information";
            info.msgContentText = TextResources.TextResources.Resources.TV_SID_FILE_NOT_SUPPORTE_UHD_2014_2016;
            info.msgDescription = "play UHD item";
            info.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;
            viewInfo.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("CommonPopupView", viewInfo);
        }

        private void showCheckBox(bool flag)
        {
            // Turns the check box display on or off for loaded, enabled cells; turning it off also
            // clears their selected mark. Cells that are not loaded return null and are skipped.
            Logger.E("[ContentViewBase] showCheckBox : " + flag.ToString());
            if (gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] showCheckBox  gridListView is null return");
                return;
            }
            // Walks every group and every item the grid reports, not the data list.
            for (int i = 0; i < gridListView.GetList().GetGroupCount(); i++)
            {
                for(int j = 0; j < gridListView.GetList().GetItemCount(i); j++)
                {
                    ImageItem imageItem = (ImageItem)gridListView.GetList().GetLoadedItemView(i, j);
                    if (imageItem != null)
                    {
                        if (imageItem.StateEnabled)
                        {
                            imageItem.StateEditabled = flag;
                            // Showing leaves the selected mark as it is; hiding clears it.
                            if(!flag)
                            {
                                imageItem.StateSelected = flag;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handle the event when multi selection button is pressed in option view
        /// </summary>
        /// <param name="o">edit type</param>
        private void enterEdit(object o)
        {
            Logger.E("[ContentViewBase] enter edit :"+o);
            // The argument is the edit operation. Selection, size and the first-entry flag are
            // reset before the counts are sent, so the edit view starts from zero. Without a grid
            // only this state is set and the grid work below is skipped.
            editType = (int)o;
            firstEnterEdit = true;
            contentViewModel.DeSelectAllItems();
            selTotalSize = 0;
            isInEdit = true;
            // gridListView is null while data is still loading.
            if(gridListView != null)
            {
                Logger.E("[ContentViewBase] gridListView != null!");
                Logger.I("for send data for EditModeView, for play voice text while no need to request data");
                // Sends the counts first so the edit view has totals before the first spoken
                // focus.
                getEachTypeCount();
                gridListView.SetEditStatus(isInEdit, editType);
                // Select-all, and the operation button too, are disabled when nothing in the list
                // can be picked for this operation.
                if(checkAllItemIsUnableToselect())
                {
                    //if the gridlist only folder and no item, disable selectAll button
                    Logger.E("[[ContentViewBase]] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E("[ContentViewBase] disable selectAll and operation!");
                }
                else
                {
                    Logger.E("[ContentViewBase] item exist!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
                // Dimming must come before showCheckBox, which shows check boxes only on cells
                // that are still enabled.
                dimUnselectableItem();
                showCheckBox(true);
            }
            else
            {
                Logger.E("[ContentViewBase] gridListView == null， getting data is not finished in XXXContentView");
            }
        }

        /// <summary>
        /// Handle the event when Cancel button is pressed in edit view
        /// </summary>
        private void exitEdit(object o=null)
        {
            // Leaves edit mode: flags and edit type are reset, the grid is told, every model is
            // unflagged and loaded cells are enabled again, then check boxes are hidden and
            // unticked. The optional argument lets onReturn call it directly and the event
            // mediator call it with its payload.
            Logger.E("[ContentViewBase] exitEdit");
            isInEdit = false;
            // firstEnterEdit is set to true again only by enterEdit.
            firstEnterEdit = false;
            editType = -1;
            if(gridListView != null)
            {
                gridListView.SetEditStatus(isInEdit, editType);  
            }
            
            // Cells are enabled again before the check boxes are hidden; showCheckBox only touches
            // enabled cells, so this order reaches the cells that were dimmed.
            exitMultiSelectView();
            showCheckBox(false);
        }

        /// <summary>
        /// Exit Multi Selection
        /// </summary>
        private void exitMultiSelectView()
        {
            // Undoes dimUnselectableItem for loaded cells and clears every model's IsSelected
            // flag. The view model's own selection is not cleared here; enterEdit clears it on the
            // next entry.
            Logger.E("[ContentViewBase] exitMultiSelectView()");
            ImageItem imageItem = null;
            
            if(gridListView == null)
            {
                return;
            }
            int totalCount = contentViewModel.GetDataList().Count;
            List<object> dataList = contentViewModel.GetDataList();
            // Each data position is mapped to its cell through groupBorder before the cell is
            // fetched.
            for (int k = 0; k < totalCount; k++)
            {
                ContentBaseModel itemBase = dataList[k] as ContentBaseModel;
                if (itemBase != null)
                {
                    itemBase.IsSelected = false;
                }
                int groupIndex = 0;
                int itemIndex = 0;
                getGroupAndIndex(out groupIndex, out itemIndex, k);
                Logger.E("[ContentViewBase] exitMultiSelectView gropIndex: " + groupIndex);
                Logger.E("[ContentViewBase] exitMultiSelectView indexInGroup: " + itemIndex);
                imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, itemIndex) as ImageItem;
                if (imageItem != null)
                {
                    imageItem.StateEnabled = true;
                }
            }
        }

        // check if selecte Invaild folder or no content
        public bool checkAllItemIsUnableToselect()
        {
            // Returns true when nothing in the list can be selected for the current edit type.
            // Folders, upper folders and empty entries never count, and move mode also leaves out
            // recordings. Delete mode adds getUnableDelPvrCount, which returns 0. Example with 2
            // folders, 1 upper folder and 3 recordings out of 6: true for move, false for delete.
            bool retValue = false;
            int totalCount = 0;
            int upfolderCount = 0;
            int folderCount = 0;
            int imageCount = 0;
            int musicCount = 0;
            int recordCount = 0;
            int videoCount = 0;
            int emptycount = 0;
            int scsaCount = 0;
            int uhdCount = 0;
            int video360Count = 0;
            int image360Count = 0;
            
            Logger.E("[ContentViewBase] checkAllItemIsUnableToselect there is no content or not!");
            contentViewModel.GetEachCount(out totalCount, out folderCount, out upfolderCount, out imageCount, out musicCount, out recordCount,
                        out scsaCount, out uhdCount, out videoCount, out emptycount, out video360Count, out image360Count);
            Logger.E("checkAllItemIsUnableToselect totalCount:" + totalCount + ", folderCount:" + folderCount);   
            Logger.E("checkAllItemIsUnableToselect upperFolderCount:" + upfolderCount + ", imagecount:" + imageCount);
            Logger.E("checkAllItemIsUnableToselect musiccount:" + musicCount + ", recordcount:" + recordCount);
            Logger.E("checkAllItemIsUnableToselect scsacount:" + scsaCount + ", uhdcount:" + uhdCount);
            Logger.E("checkAllItemIsUnableToselect videocount:" + videoCount);
            Logger.E("checkAllItemIsUnableToselect emptycount:" + emptycount);
            Logger.E("checkAllItemIsUnableToselect video360count:" + video360Count);
            Logger.E("checkAllItemIsUnableToselect image360count:" + image360Count);
            // An empty list, or one made only of folders, upper folders and empty entries, is
            // unselectable for every operation.
            if(totalCount == 0 || ((totalCount != 0) && ((folderCount + upfolderCount + emptycount) == totalCount)))
            {
                retValue = true;
            }
            else
            {
                // Play mode and -1 fall through both checks below and keep false.
                if(editType == MycontentConstants.EDIT_TYPE_MV)
                {
                    if ((folderCount + upfolderCount + recordCount) == totalCount)
                    {
                        retValue = true;
                    }
                }
                else if(editType == MycontentConstants.EDIT_TYPE_DEL)
                {
                    // Only folder kinds plus this count are compared with the total in delete
                    // mode.
                    int unableSel = getUnableDelPvrCount();
                    if((folderCount + upfolderCount + unableSel) == totalCount)
                    {
                        retValue = true;
                    }
                    else
                    {
                        Logger.E("[ContentViewBase] folderCount + upperFolderCount + recordingCount != totalCount---------");
                        Logger.E("[ContentViewBase] the record item existed for selecting of deleting , so return false---------");
                    }
                }
            }
            Logger.E("[checkAllItemIsUnableToselect]  ret = " + retValue.ToString());
            return retValue;
        }

        private int getUnableDelPvrCount()
        {
            int count = 0;
            return count;
        }

        // generate border of each group
        private void genGroupBorder()
        {
            // Builds groupBorder as running totals of group sizes, so entry i is the first flat
            // index after group i. Sizes 4, 5 and 3 give 4, 9 and 12. A null group list leaves it
            // null, and the index helpers then treat the data as one ungrouped list.
            int groupNum = 0;
            Logger.E("[ContentViewBase] genGroupBorder ");
            List<object> gropList = contentViewModel.GetGropList();
            Logger.E("genGroupBorder list is null: " + (gropList == null).ToString());
            if (gropList != null)
            {
                groupNum = gropList.Count;
                // One entry per group, matching the grid's group count.
                groupBorder = new int[groupNum];
                // The first group seeds the totals; if it is not a ContentGroupModel, the whole
                // array stays zero.
                ContentGroupModel groupmodel = gropList[0] as ContentGroupModel;
                if (groupmodel != null)
                {
                    groupBorder[0] = groupmodel.Size;
                    Logger.E("groupBorder [0]: " + groupBorder[0]);
                    for (int i = 1; i < groupNum; i++)
                    {
                        groupmodel = gropList[i] as ContentGroupModel;
                        if (groupmodel != null)
                        {
                            // Each border adds this group's size to the previous one; an entry
                            // that is not a ContentGroupModel keeps the value 0.
                            groupBorder[i] = groupBorder[i - 1] + groupmodel.Size;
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
        /// get index inmodel
        /// </summary>
        /// <returns>indexInmodel</returns>
        private int getIndexInCollection(int groupIndex, int indexInGroup)
        {
            // Flat index = end of the previous group + index in group. Group 0, or no groups,
            // returns the in-group index; group 2 index 1 with borders 4, 9 and 12 gives 10.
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
        /// get index of group and index in group with datacollection
        /// </summary>
        protected void getGroupAndIndex(out int groupIndex, out int indexInGroup, int indexInCollection)
        {
            // Reverse of getIndexInCollection: the first border greater than the flat index names
            // the group, and the previous border is subtracted. With borders 4, 9 and 12, index 6
            // gives group 1 index 2 and index 3 gives group 0 index 3. An index at or past the
            // last border matches no border and is returned unchanged in group 0.
            int i = 0;
            int groupCount = 0;
            Logger.E("[ContentViewBase] getGroupAndIndex indexInCollection:" + indexInCollection);
            if (groupBorder != null)
            {
                groupCount = groupBorder.Length;
                Logger.E("getGroupAndIndex groupCount:" + groupCount);
                // Borders rise, so the first border greater than the index is the group that holds
                // it.
                for (int j = 0; j < groupCount; j++)
                {
                    Logger.E("getGroupAndIndex groupBorder[" + j +"]:" + groupBorder[j]);
                    if (indexInCollection < groupBorder[j])
                    {
                        i = j;
                        break;
                    }
                }
                // Group 0 starts at flat index 0 and needs no subtraction.
                if (i > 0)
                {
                    indexInGroup = indexInCollection - groupBorder[i - 1];
                }
                else
                {
                    indexInGroup = indexInCollection;
                }
                groupIndex = i;
            }
            else
            {
                // Without borders everything is in group 0.
                indexInGroup = indexInCollection;
                groupIndex = 0;
            }
            Logger.E("getGroupAndIndex indexInCollection:" + indexInCollection);
        }

        /// <summary>
        /// dim item when edit
        /// </summary>
        private void dimUnselectableItem()
        {
            // Disables cells that cannot be picked in this edit mode: types 5, 8, 9 and 10 always,
            // PVR items always in move mode, and PVR items while recording in delete mode. Only
            // loaded cells change, and an entry that is not a model gets type -1 and is left
            // alone.
            Logger.E("[ContentViewBase] dimUnselectableItem()");
            ImageItem imageItem = null;
            if(gridListView == null)
            {
                Logger.E("[ContentViewBase] dimUnselectableItem gridListView is null, return ");
                return;
            }
            List<object> dataList = contentViewModel.GetDataList();
            int count = contentViewModel.GetDataList().Count;
            Logger.E("[ContentViewBase] dimUnselectableItem gridListView is not null, itemCount = " + count);
            for (int i = 0; i < count; i++)
            {
                // -1 matches no case below, so the cell keeps its state.
                int mediaTypeNum = -1;
                int groupIndex = 0;
                int indexInGroup = 0;
                ContentBaseModel itembase = dataList[i] as ContentBaseModel;
                if(itembase != null)
                {
                    mediaTypeNum = itembase.MediaItemType;    
                }
                
                getGroupAndIndex(out groupIndex, out indexInGroup, i);
                Logger.E("[ContentViewBase] dimUnselectableItem gropIndex: " + groupIndex);
                Logger.E("[ContentViewBase] dimUnselectableItem indexInGroup: " + indexInGroup);
                Logger.E("[ContentViewBase] dimUnselectableItem itemType = " + mediaTypeNum);
                // The disabled state is what showCheckBox, selectAllCheckBox and
                // playVoiceGuideInEdit read later.
                switch (mediaTypeNum)
                {
                    case 5:
                    case 8:
                    case 9:
                    case 10:
                        imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup) as ImageItem;
                        if (imageItem != null)
                        {
                            imageItem.StateEnabled = false;
                            Logger.E("[ContentViewBase] dimUnselectableItem set imageItem state to false");
                        }
                        break;
                    // PVR items depend on the edit type; in play mode they stay enabled.
                    case MycontentConstants.PVR:
                        if (editType == MycontentConstants.EDIT_TYPE_MV)
                        {
                            imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup) as ImageItem;
                            if (imageItem != null)
                            {
                                imageItem.StateEnabled = false;
                            }
                        }
                        else if (editType == MycontentConstants.EDIT_TYPE_DEL)
                        {
                            bool isRecording = itembase.IsRecording;
                            if (isRecording == true)
                            {
                                imageItem = gridListView.GetList().GetLoadedItemView(groupIndex, indexInGroup) as ImageItem;
                                if (imageItem != null)
                                {
                                    imageItem.StateEnabled = false;
                                }
                            }
                        }
                        break;
                }
            }
        }

        private void enterFolder(ContentBaseModel item)
        {
            // Opens a folder. Its id goes onto the media id stack for every device type. USB, misc
            // and PVR also append the name to CurrentPath and set or clear the UHD state by the
            // name "UHD Content". DLNA and PTP push only the name, and their requests read the id
            // stack. The shared reload sequence then runs.
            Logger.E("ContentViewBase enterFolder");
            // push the new path to media ID stack
            Global.GetInstance().PushMediaId(item.ItemData.ContentId);
            // Path-based devices navigate by file system path; the others by media id.
            if ((LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_USB_OTG) ||
                (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_MISC_DEVICE) ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PVR)
            {
                string folderName = item.ItemData.DisplayName;
                Logger.E("[ContentViewBase] enterFolder folder： " + folderName);
                // The exact name "UHD Content" switches the view into UHD mode.
                if (folderName.Equals("UHD Content"))
                {
                    Logger.E("[ContentViewBase]<enterFolder> enter UHD Content folder");
                    UHDContentFolder = true;
                    Global.GetInstance().UHDFlag = true;
                    Logger.E("[ContentViewBase]<enterFolder> enter UHD Content folder trigger: hide sortBy button");
                    // Handled by onEnterUhd in this same class, which hides the sort and option
                    // buttons.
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
                    // CurrentPath grows by "/" plus the name, so "/mnt/A" and "Photos" give
                    // "/mnt/A/Photos"; backFolder calls RemovePath with the same name for these
                    // device types.
                    Global.GetInstance().CurrentPath = Global.GetInstance().CurrentPath + "/" + folderName;
                    Global.GetInstance().PushPath(folderName);
                    EventMediator.Trigger("EventTypeAddFolderPath", folderName);
                }
                catch(Exception e)
                {
                    Logger.E("[ContentViewBase]<enterFolder>  exception error: " + e.Message);
                }
            }
            else if ((LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_DLNA) ||
                      (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE))
            {
                // The path stack only feeds the breadcrumb and folder names here; the request uses
                // the media id pushed above.
                string folderName = item.ItemData.DisplayName;
                Global.GetInstance().PushPath(folderName);
                Logger.E("[ContentViewBase] DLNA/PTP enterFolder folder: " + folderName);
                EventMediator.Trigger("EventTypeAddFolderPath", folderName);
            }
            // Reload order as in onSortIndex: cancel thumbnail work, then clear and request.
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
            catch(Exception e)
            {
                Logger.E("[ContentViewBase]<enterFolder>  exception error: " + e.Message);
            }
        }

        private void backFolder()
        {
            // Goes up one level. It cancels thumbnail work, clears the list and pops the folder
            // name; for USB, misc and PVR it also removes the name from the current path. The
            // popped media id becomes lastFolderId, so setGridListFocus puts focus back on the
            // folder just left. An empty pop returns after the list is already cleared.
            Logger.E("[ContentViewBase] backFolder");
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
            removeGridlist();
            contentViewModel.ClearDataList();
            Logger.E("[ContentViewBase] backFolder path: " + Global.GetInstance().GetPathStack());
            int depth = Global.GetInstance().GetPathStackDepth();
            Logger.E("[ContentViewBase] pathDepth: " + depth);
            // PopPath gives the name of the folder being left.
            string folderName = Global.GetInstance().PopPath();
            Logger.E("[ContentViewBase] backFolder folder: " + folderName);
            // The cast to object forces a reference null check before the empty-string test.
            if (((object)folderName == null) || (folderName == ""))
            {
                Logger.E("[ContentViewBase] backFolder folder is null return");
                return;
            }
            // Only path-based devices change CurrentPath, matching enterFolder.
            if ((LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_USB_OTG) ||
                (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_MISC_DEVICE) ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PVR)
            {
                Logger.E("[ContentViewBase] backFolder RemovePath");
                Global.GetInstance().RemovePath(folderName);
            }

            //delete last media ID of the folder after back
            lastFolderId = Global.GetInstance().PopMediaId();
            Logger.E("[ContentViewBase] backFolder to pop media ID ----lastFolderId： " + lastFolderId);
            // Leaving the UHD folder clears the UHD flag and triggers ExitUhd to bring the foot
            // buttons back.
            if (folderName.Equals("UHD Content"))
            {
                Logger.E("[ContentViewBase] backFolder before Trigger EXIT_UHD");
                Global.GetInstance().UHDFlag = false;
                UHDContentFolder = false;
                EventMediator.Trigger("ExitUhd");
                Logger.E("[ContentViewBase] backFolder end Trigger EXIT_UHD");
            }
            Logger.E("[ContentViewBase] backFolder");
            // Breadcrumb and info panel are cleared before the request, as in enterFolder.
            EventMediator.Trigger("EventTypeDelFolderPath", null);
            EventMediator.Trigger("ClearInfor",null);
            MakeDataSource(Global.GetInstance().CurrentPath);
        }


        /// <summary>
        /// Thumb nail calback
        /// </summary>
        private void onThumbnailDone(object o)
        {
            StreamLineLog.Start(71, Interop.Streamline.AnnotateColor.Red, "onThumbnailDone");
            // The payload is a flat list index. It is split into group and index so only that one
            // cell is redrawn; without a grid nothing happens.
            int listIndex = (int)o;
            int groupIndex = 0;
            int indexInGroup = 0;
            Logger.E("ContentViewBase onThumbnailDone index:" + listIndex);
            getGroupAndIndex(out groupIndex, out indexInGroup, listIndex);
            Logger.E("ContentViewBase onThumbnailDone index:" + indexInGroup);

            if (gridListView != null)
            {
                if (gridListView.GetList() != null)
                {
                    // UpdateItem takes the in-group index first and the group second.
                    gridListView.GetList().UpdateItem(indexInGroup, groupIndex);
                }
            }
            StreamLineLog.End(71);
        }

        /// <summary>
        /// Respond thumbnail request
        /// </summary>
        private void onRequestThumbnail(object o)
        {
            StreamLineLog.Start(70, Interop.Streamline.AnnotateColor.Red, "onRequestThumbnail");
            // The PVR device type never requests item thumbnails.
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PVR)
            {
                Logger.E("contentviewbase OnRequestThumbnail BD disc not show thumbnail");
                return;
            }

            int listIndex = (int)o;
            Logger.E("contentviewbase onRequestThumbnail indexOfList:"+listIndex);
            // The numeric source comes from getCurrentSourceInt.
            int source = getCurrentSourceInt(LaunchParamters.GetInstance().DeviceType);
            Logger.I("contentviewbase onRequestThumbnail source:"+ source);
            // An index with no item is ignored.
            ContentBaseModel item = contentViewModel.GetItem(listIndex);
            if (item != null)
            {
                string mediaId = item.ItemData.ContentId;
                Logger.E("contentviewbase onRequestThumbnail mediaId:" + mediaId);
                // The save path comes from getThumbnailSavePath, which returns null in this class;
                // the request is made at a fixed 218 by 218.
                String thumbnailPath = getThumbnailSavePath(source, mediaId);
                Logger.E("contentviewbase onRequestThumbnail thumbnailPath:" + thumbnailPath);
                // fixed 218 * 218
                contentViewModel.requestThumbnail(listIndex, 218, 218, thumbnailPath, source);
            }
            StreamLineLog.End(70);
        }

        protected void OnRequestFolderThumbnail(object o)
        {
            // Only USB and misc device types request folder thumbnails, at 109 by 79; DLNA,
            // SMARTVIEW, PTP and PVR skip it. The returned handle is stored with the folder index
            // so onFolderThumbDone can match the asynchronous result.
            int folderIndex = (int)o;
            int source = getCurrentSourceInt(LaunchParamters.GetInstance().DeviceType);
            Logger.E("[ContentViewBase]OnRequestFolderThumbnail folderIndex = " + folderIndex);
            Logger.I("[ContentViewBase]OnRequestFolderThumbnail source = " + source);
            if (contentViewModel.GetDataList() == null)
            {
                Logger.E("OnRequestFolderThumbnail Gridlist is null");
            }
            else if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_DLNA ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2 ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_PVR)
            {
                Logger.E("OnRequestFolderThumbnail not support folder thumbnail in CSF, no need to request thumbnail");
            }
            else
            {
                // onFolderThumbDone is passed as the completion callback; the content type is
                // passed along as well.
                JsonData result = contentViewModel.requestFolderThumbnail(folderIndex, 109, 79, source, onFolderThumbDone, contentType);
                Logger.E("[ContentViewBase] OnRequestFolderThumbnai result: " + result);
                if (result != null)
                {
                    Logger.E("[ContentViewBase] OnRequestFolderThumbnai result[return_data].ToString()" + result["return_data"].ToString());
                    // The handle string from return_data becomes the key the callback will carry
                    // back.
                    folderThumbnailHandle.Add(result["return_data"].ToString(), folderIndex);
                }
                else
                {
                    Logger.E("OnRequestFolderThumbnail return value is null");
                }
            }
        }

        private void onFolderThumbDone(JsonData InValue)
        {
            // Looks up the folder index by the result's handle and returns for unknown handles. A
            // nonzero error code sets FolderType -1 and a default image chosen by contentType.
            // Success sets FolderType from the result and, for type 0, the first saved path as the
            // thumbnail. Both cases fire ThumbnailDone so onThumbnailDone redraws the cell.
            int folderIndex = -1;
            Logger.E("onFolderThumbDone InValue " + InValue);

            // The key in the result is spelled "folder_thumb_hande".
            if (folderThumbnailHandle.ContainsKey(InValue["folder_thumb_hande"].ToString()))
            {

                Logger.E("[ContentViewBase] OnupdateFolderIcon folderThumbnailHandle folder_thumb_hande= " + InValue["folder_thumb_hande"].ToString());
                folderIndex = folderThumbnailHandle[InValue["folder_thumb_hande"].ToString()];
                Logger.E("[ContentViewBase] OnupdateFolderIcon folderThumbnailHandle folderIndex= " + folderIndex);
            }
            if (folderIndex == -1){
                Logger.E("Can't find folder index");
                return;
            }
            // The item is fetched before the data list null check, using the stored index.
            ContentBaseModel item = contentViewModel.GetItem(folderIndex);
            if (contentViewModel.GetDataList() == null)
            {
                Logger.E("updateFolderIcon GridList is null");
                return;
            }
            // 0 means success; any other code uses the default images below.
            int result = (int)InValue["folder_thumb_error_code"];
            Logger.E("updateFolderIcon eventCode =" + result);


            // CONTENT-PVR shares the video default image; any other contentType leaves the path
            // null.
            if (result != 0)
            {
                Logger.I("updateFolderIcon eventCode fail contentType =" + contentType);
                string folderImage = null;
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
                // FolderType -1 marks a folder that shows its default image.
                item.ItemData.FolderType = -1;
                item.ItemData.ThumbnailPath = folderImage;
                // update  item
                Logger.I("updateFolderIcon eventCode fail thumbnail done  ");
                EventMediator.Trigger("ThumbnailDone", folderIndex);
            }
            else
            {
                Logger.E("updateFolderIcon eventcode success folder_thumb_type = " + (int)InValue["folder_thumb_type"]);
                int thumtype = (int)InValue["folder_thumb_type"];
                // Type 0 uses a single saved image; types 1 and 2 only set FolderType and take no
                // path from the result.
                if (thumtype == 0)
                {
                    // set one image item
                    Logger.E("updateFolderIcon success folder_thumb_save_paths = " + InValue["folder_thumb_save_paths"]);
                    JsonData paths = InValue["folder_thumb_save_paths"];
                    item.ItemData.FolderType = thumtype;
                    item.ItemData.ThumbnailPath = InValue["folder_thumb_save_paths"][0].ToString();
                }
                else if (thumtype == 1)
                {
                    item.ItemData.FolderType = thumtype;
                    Logger.E("updateFolderIcon success imageItem FolderType = " + item.ItemData.FolderType);
                }
                else if (thumtype == 2)
                {
                    item.ItemData.FolderType = thumtype;
                    Logger.E("updateFolderIcon success imageItem FolderType = " + item.ItemData.FolderType);
                }
                Logger.I("updateFolderIcon eventCode success thumbnail done  ");
                // The redraw goes through the event so the same handler serves item and folder
                // thumbnails.
                EventMediator.Trigger("ThumbnailDone", folderIndex);
            }
        }


        /// <summary>
        /// Empty in this class; every load in this class calls it with the path to scan, and
        /// partialUpdate is true only for the reload after a partial result.
        /// </summary>
        public virtual void MakeDataSource(string scanPath, bool partialUpdate = false) { }



        /// <summary>
        /// Handle the event to refresh data when returning from player
        /// </summary>
        private void onResumeFromPlayer(object o = null)
        {
            // Runs on return from a player, through ShowView or the event. It marks the app status
            // on and clears SMARTVIEW data; in statuses 6 and 7 it only clears the player share
            // info. Otherwise it reads the share info JSON, focuses the item whose media_id the
            // player reported, and reloads when need_update is true. The share info key is emptied
            // at the end of every path that reads a non-empty value.
            Logger.E("[contentviewbase] onResumeFromPlayer");
            string value = "";
            if (o != null)
            {
                value = o as string;
            }
            Logger.E("[contentviewbase] onResumeFromPlayer player: " + value);
            // The menu is disabled and the status values are written before any list work.
            MenuController.DisableMenu();
            Utility.GetInstance().WriteMycontentStatusBD();
            Utility.GetInstance().WriteMycontentStatus("on");
            // need clear sumview fixedDataList 
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 || LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2)
            {
                contentViewModel.clearSmartViewData();
            }
            // Statuses 6 and 7 keep the current list as is and drop the share info.
            if (MyContentsStatusMachine.GetCurrentStatus() == 6 ||
                MyContentsStatusMachine.GetCurrentStatus() == 7)
            {
                Logger.E("[contentviewbase] Current status is DMR, do not refresh cotnent list, clear player infor & return");
                Vconf.SetString("db/player/shareinfo", "");
                return;
            }
            // The rest needs both a content view and a grid; otherwise nothing more happens.
            if ((mainView.GetContentView() != null) && (mainView.GetContentView().GetGridList() != null))
            {
                Logger.E("[contentviewbase] onResumeFromPlayer contentView.GetGridList!= null");
                // get the player vconf value
                string value1 = Vconf.GetString("db/player/shareinfo");
                Logger.E("[contentviewbase] onResumeFromPlayer db/player/shareinfo: " + value1);
                // Empty share info only shows the grid and gives it focus.
                if (string.IsNullOrEmpty(value1))
                {
                    Logger.I("vconf value for db/player/shareinfo is null, just set focus to gridview return");
                    mainView.GetContentView().GetGridList().ShowList();
                    SAFFocusMgr.GetInstance().SetFocus((View)mainView.GetContentView().GetGridList().GetList());
                    return;
                }
                string mediaId = "";
                bool needUpdate = false;
                if ((value1 != null) && (value1 != ""))
                {
                    // The share info is a JSON object holding at least media_id, plus app_name and
                    // need_update when present.
                    JsonData shareInfo = JsonMapper.ToObject(value1);
                    if (value != null)
                    {
                        // On return from the music view, share info written by another player is
                        // discarded without moving focus.
                        if (value.Equals("MUSICPLAYER"))
                        {
                            string appName = (string)shareInfo["app_name"];
                            if (!appName.Equals("musicplayer"))
                            {
                                Logger.E(" MUSICPLAYER ,appName is not music player ");
                                Vconf.SetString("db/player/shareinfo", "");
                                return;
                            }
                        }
                    }
                    else
                    {
                        Logger.E("[contentviewbase] onResumeFromPlayer player is null ");
                    }
                    // media_id names the item the player ended on.
                    mediaId = (string)shareInfo["media_id"];
                    Logger.E("[contentviewbase] mediaid : " + mediaId);
                    // get the index by mediaId
                    int index = 0;
                    int groupindex = 0;
                    int focusIndex = 0;
                    List<object> dataList = contentViewModel.GetDataList();
                    // Same id-to-position lookup as setGridListFocus; with no match, focus goes to
                    // position 0.
                    int indexOfCsf = contentViewModel.GetPageIndex(mediaId);
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        ContentBaseModel itemBase = dataList[i] as ContentBaseModel;
                        if (itemBase != null && itemBase.IndexOfCsf == indexOfCsf)
                        {
                            Logger.E("[contentviewbase] set mediaid:");
                            lastFolderId = mediaId;
                            index = i;
                            break;
                        }
                    }
                    Logger.E("[contentviewbase] index : " + index);
                    // The position is split into group and index through groupBorder.
                    getGroupAndIndex(out groupindex, out focusIndex, index);
                    Logger.E("[contentviewbase] ShowView focusIndex: " + focusIndex + ", focusGroupIndex:" + groupindex);
                    // Uses the field gridListView, which is the same grid reached through
                    // GetContentView once RenderView has run.
                    gridListView.GetList().SetFoucsItemIndex(focusIndex, groupindex);

                    mainView.GetContentView().GetGridList().ShowList();
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                    if (shareInfo.ContainsKey("need_update"))
                    {
                        // When need_update is true the shared reload runs after focus was set;
                        // lastFolderId was filled above so setGridListFocus can focus the same
                        // item again.
                        needUpdate = (bool)shareInfo["need_update"];
                        Logger.E("[contentviewbase] need_update :" + needUpdate.ToString());
                        if (needUpdate)
                        {
                            Logger.E("[contentviewbase] Update :");
                            removeGridlist();
                            contentViewModel.ClearDataList();
                            Logger.E("[contentviewbase]Global.GetInstance().CurrentPath =  " + Global.GetInstance().CurrentPath);
                            EventMediator.Trigger("ClearInfor", null);
                            MakeDataSource(Global.GetInstance().CurrentPath);
                        }
                    }
                }
                else
                {
                    mainView.GetContentView().GetGridList().ShowList();
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                    Logger.E("[contentviewbase]  value == null ");
                }
                // Cleared so the same share info is not applied on the next return.
                Vconf.SetString("db/player/shareinfo", "");
            }
        }

        /// <summary>
        /// Show current view
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[contentviewbase]ShowView!");
            // PauseType 1, set when playItem launches an external player, selects the
            // "OTHER_PLAYER" path. Any other value is treated as a return from the music view,
            // which checks the app name in the share info.
            bgView.Show();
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
        /// Hide current view
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[contentviewbase]HideView!");
            // The no-content label lives outside bgView, so it is disposed separately.
            bgView.Hide();
            hideNoContent();
        }

        /// <summary>
        /// Destroy current view
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[contentviewbase]DestroyView!");
            // Removes every subscription made in the constructor, destroys the grid, removes and
            // disposes the background, and cancels outstanding thumbnail requests.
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
            EventMediator.Remove("BixbyBackFolder", onBixbyBackFolder);
            EventMediator.Remove("GetItem", onGetItem);

            EventMediator.Remove("GridViewVoiceNaviCmd", onProcessVoiceNavCmd);
            EventMediator.Remove("VoiceNavigation", onVoiceNavigation);
            EventMediator.Remove("VoiceNavigationKeyOneToNine", onVoiceNavigationKeyOneToNine);
            // The grid is destroyed here; removeGridlist only hides it.
            if (gridListView != null)
            {
                gridListView.Destroy();
                gridListView = null;
            }

            // Requires RenderView to have run, since parentView and bgView are used without null
            // checks.
            parentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
            if (folderPreviewImage != null)
            {
                folderPreviewImage = null;
            }
            if (folderFolderImage != null)
            {
                folderFolderImage = null;
            }
            if (folderNoneImage != null)
            {
                folderNoneImage = null;
            }

            // Thumbnail requests are canceled last, after the views they would update are gone.
            cancelAllFolderThumbRequest();
            cancelAllThumbnailRequest();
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
        /// Set focus rule the FocusController
        /// </summary>
        protected void setFocusRule(int deviceType)
        {
            // Sets explicit up and down links between the grid and the buttons below it. In edit
            // mode the select, operation and cancel buttons go up to the grid and the grid goes
            // down to select. Otherwise the buttons depend on the device type: USB, misc and PVR
            // link filter, sort and options; DLNA filter and options; PTP filter if present, else
            // options; SMARTVIEW also links the grid up to the tab bar.
            Logger.E("Content view base setFocusRule ");
            Logger.E("Content view base setFocusRule isInEdit = " + isInEdit.ToString());
            if (isInEdit == true)
            {
                // Edit rules are set only when the select button, the content view and its grid
                // all exist.
                if ((mainView.EditModeView.GetSelecButton() != null) && (mainView.GetContentView() != null) &&
                     (mainView.GetContentView().GetGridList() != null))
                {
                    Logger.E("Content view base setFocusRule selectbutton");
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.EditModeView.GetSelecButton(),
                            View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.EditModeView.GetoprationBtn(),
                        View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.EditModeView.GetCancelBtn(),
                        View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(mainView.GetContentView().GetGridList().GetList(),
                        View.FocusDirection.Down, mainView.EditModeView.GetSelecButton(), false);
                }
                else
                {
                    Logger.E("Content view base setFocusRule selectbutton or contentview is null");
                }
            }
            else
            {
                // Outside edit mode nothing is linked until the grid exists.
                if (gridListView == null)
                {
                    Logger.E("setFocusRule  gridListView == null  just return");
                    return;
                }
                // Down from the grid always leads to the filter button for these device types.
                if (deviceType == LaunchParamters.DEVICE_TYPE_USB_OTG || deviceType == LaunchParamters.DEVICE_TYPE_MISC_DEVICE ||
                    deviceType == LaunchParamters.DEVICE_TYPE_PVR)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(),
                        View.FocusDirection.Down, footView.GetFilterButton(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetFilterButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetSortButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);

                }
                else if (deviceType == LaunchParamters.DEVICE_TYPE_DLNA)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(),
                        View.FocusDirection.Down, footView.GetFilterButton(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetFilterButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);

                }
                else if (deviceType == LaunchParamters.DEVICE_TYPE_PTPDEVICE)
                {
                    // Some PTP foot views have no filter button, in which case down from the grid
                    // goes to options.
                    if (footView.GetFilterButton() != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetFilterButton(),
                            View.FocusDirection.Up, gridListView.GetList(), false);
                        SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(),
                            View.FocusDirection.Down, footView.GetFilterButton(), false);
                    }
                    else
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(),
                            View.FocusDirection.Down, footView.GetOptionButton(), false);
                    }
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);

                }
                else if (deviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_1 || deviceType == LaunchParamters.DEVICE_TYPE_SMARTVIEW_2)
                {
                    // The smart view is fetched again here, so the tab link uses the current
                    // instance.
                    this.SmartView = Global.GetInstance().MainViewInstance.GetSmartView();
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(),
                        View.FocusDirection.Down, footView.GetOptionButton(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(footView.GetOptionButton(),
                        View.FocusDirection.Up, gridListView.GetList(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(gridListView.GetList(),
                        View.FocusDirection.Up, this.SmartView.GetTab(), false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(this.SmartView.GetTab(),
                        View.FocusDirection.Down, gridListView.GetList(), false);

                }
            }
        }

        /// <summary>
        /// Request the content list of a USB device
        /// </summary>
        protected void requestUSBData(string scanPath, string contentType, string thumbnailBase, bool partialUpdate = false)
        {
            // Builds the USB request. The sort category follows the sort label at the foot view's
            // last index: date, channel, or title, and only title sort asks for partial results.
            // Images with a pending date-taken value use date-taken sort once, and the UHD folder
            // overrides the category. The loading indicator is shown before the option is handed
            // to the view model.
            RequestOption option = new RequestOption();
            option.param_scan_path = scanPath;
            option.param_content_type = contentType;
            option.param_is_partial = false;
            option.partialUpdate = partialUpdate;
            Logger.E("[ContentViewBase] requestUSBData contentType: " + contentType);
            Logger.E("[ContentViewBase] requestUSBData mainView.GetFootView().SortByLastIndex = " + mainView.GetFootView().SortByLastIndex);
            // The sort choice is matched by comparing its localized label, not by index.
            if (Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_DATE)
            {
                option.param_sort_category = "CATEGORY-FOLDER-DATE";
            }
            else if (Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.UID_M_M_CHANNEL)
            {
                option.param_sort_category = "CATEGORY-FOLDER-CHANNEL_NUM";
            }
            else
            {
                option.param_sort_category = "CATEGORY-FOLDER-TITLE";
                // Title sort is the only one that sets param_is_partial to true.
                option.param_is_partial = true;
            }
            // DateTakenValue is used once and then cleared, so later reloads go back to the chosen
            // sort.
            if (contentType.Equals("CONTENT-IMAGE") && !string.IsNullOrEmpty(LaunchParamters.GetInstance().DateTakenValue))
            {
                Logger.E("[ContentViewBase] requestUSBData DateTaken");
                option.param_date_taken = LaunchParamters.GetInstance().DateTakenValue;
                option.param_sort_category = "CATEGORY-DATETAKEN";
                LaunchParamters.GetInstance().DateTakenValue = "";
            }
            // UHD overrides any sort chosen above.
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
            // in_folder follows the path stack depth.
            if (Global.GetInstance().GetPathStackDepth() > 0)
            {
                option.in_folder = true;
            }
            else
            {
                option.in_folder = false;
            }
            // The loading indicator stays up until onContentDataReady hides it on a finished
            // result.
            mainView.showLoading();
            contentViewModel.RequestListOption = option;
        }
          
        /// <summary>
        /// Request the content list of a DLNA server
        /// </summary>
        protected void requestDLNAData(string scanPath, string contentType, string thumbnailBase)
        {
            // DLNA requests always sort by folder title. The folder id is the top of the media id
            // stack, or "/" at the root.
            RequestOption option = new RequestOption();
            option.param_scan_path = scanPath;
            option.param_sort_category = "CATEGORY-FOLDER-TITLE";
            option.param_content_type = contentType;
            option.param_prepare_data = "mycontents";
            option.param_source_name = "SOURCE_DLNA";
            option.thumbnailBase = thumbnailBase;

            // Depth is taken from the media id stack, which enterFolder pushes for every device.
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
            mainView.showLoading();
            contentViewModel.RequestListOption = option;
        }


        protected void requestSmartViewData(string scanPath, string contentType, string thumbnailBase)
        {
            // SMARTVIEW always requests from "/" with a folder category, after hiding any old
            // no-content label.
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
            mainView.showLoading();
            contentViewModel.RequestListOption = option;
        }

        protected void requestPTPData(string contentType, string thumbnailBase)
        {
            // PTP requests use the device's bus and address from the launch parameters and the
            // fixed scan path "ptp"; the folder id follows the media id stack as for DLNA.
            Logger.E("[Content View Base] requestPTPData");
            int deviceValue = LaunchParamters.GetInstance().PtpAddress;
            int busValue = LaunchParamters.GetInstance().PtpBus;
            RequestOption option = new RequestOption();
            option.param_source_name = "SOURCE_PTP";
            option.param_content_type = contentType;
            option.param_sort_category = "CATEGORY-FOLDER-TITLE";
            option.param_scan_path = "ptp";
            option.param_prepare_data = "test";
            option.param_model_name = "USB PTP Class Camera";
            option.param_bus_value = busValue;
            option.param_device_value = deviceValue;
            option.param_playlist_name = "";
            option.param_is_only_playlist = false;
            option.thumbnailBase = thumbnailBase;
            // onEnterPtPFolder pushes the id that this branch reads back.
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
            mainView.showLoading();
            contentViewModel.RequestListOption = option;
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[CotnentViewBase] ResumeView!");
            // When the grid already has focus it is left alone. Otherwise the focus id stored when
            // leaving (the exit popup stores one, for example) is turned into a SetFocus event.
            // Focus rules are applied again on every resume.
            if (gridListView != null && gridListView.GetList().HasFocus())
            {
                Logger.E("if current focus is on Gridlist, do not set any focus");
            }
            else
            {
                string focusId = "";
                // A null viewInfo leaves focusId empty, which matches none of the named targets.
                if (viewInfo != null)
                {
                    focusId = viewInfo.currentViewInfo.focusWidgetID;
                }
                Logger.E("[CotnentViewBase]ResumeView! focusId:" + focusId);
                // Each known id maps to the SetFocus target of the same name; "musicplayerDmr"
                // uses its own event.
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
                    EventMediator.Trigger("DmrSetfocus");
                }
                else if (focusId == "")
                {
                    Logger.E("[CotnentViewBase] focusid is null");
                }
            }

            // Runs even when the grid kept its focus, so the links match the current edit state.
            setFocusRule(LaunchParamters.GetInstance().DeviceType);
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[CotnentViewBase] PauseView!");
        }

        private void cancelDecodeVideo()
        {
            Logger.E(" cancelDecodeVideo video file");
            // Asks the video player, through its message port, to stop background playback;
            // gridViewFocusChange sends it on every move.
            Bundle b = new Bundle();
            b.AddItem("init", "cancel-background-playback");
            Global.GetInstance().MessagePortInstance.Send(b, "org.tizen.mycontent-video-player-tv", "VIDEO_PLAYER_MESSAGE_PORT");
        }

        private void preDecodeVideo(ContentBaseModel item)
        {

            // Sends the focused item's details with init "background-playback" to the video
            // player's message port. The fields follow those of the playItem video request.
            Bundle b = new Bundle();
            b.AddItem("app_id", "mycontents");
            b.AddItem("init", "background-playback");
            b.AddItem("source_type", getCurrentSource());
            b.AddItem("file_name", item.ItemData.DisplayName);
            b.AddItem("content_type", contentType);
            b.AddItem("category_type", contentViewModel.GetSortType());
            b.AddItem("device_id", storageId);
            // folder_id is empty and group_index "0" in this message.
            b.AddItem("folder_id", "");
            b.AddItem("full_path", item.ItemData.FilePath);
            b.AddItem("media_id", item.ItemData.ContentId);
            b.AddItem("root_path", LaunchParamters.GetInstance().MountPath);
            b.AddItem("group_index", "0");
            b.AddItem("device_name", LaunchParamters.GetInstance().DeviceName);
            b.AddItem("thumbnail_path", item.ItemData.ThumbnailPath);
            b.AddItem("thumbnail_folder_path", ThumbFolderUtil.GetThumbnailBasePath() + storageId);
            b.AddItem("url", item.ItemData.FilePath);


            // Uses the same port and app id as cancelDecodeVideo.
            Global.GetInstance().MessagePortInstance.Send(b, "org.tizen.mycontent-video-player-tv", "VIDEO_PLAYER_MESSAGE_PORT");
        }

        private void onProcessVoiceNavCmd(object o)
        {
            // Moves focus to the Nth item counted from the first item on screen, where N is parsed
            // from the spoken text.
            string cmd = (string)o;
            Logger.E("[CotnentViewBase] onProcessVoiceNavCmd cmd: " + cmd);
            int startGroupIndex = 0;
            int startItemIndex = 0;
            int endGroupIndex = 0;
            int endItemIndex = 0;
            int cmdNum;
            int itemIndex;
            int groupIndex;
            if(gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("ContentViewBase  processVoiceCmd gridlist is null");
                return;
            }
            
            // The number comes from Utility parsing the command text.
            cmdNum = Utility.GetInstance().GetNumberFromText(cmd);
            // The visible range gives the first and last on-screen positions. Grouping applies
            // only when sorting by date or channel; other sorts are treated as one group.
            gridListView.GetList().GetOnscreenRange(out startGroupIndex,out startItemIndex,out endGroupIndex,out endItemIndex);

            Logger.E("onProcessVoiceNavCmd startGroupIndex: " +startGroupIndex + ", startItemIndex: " + startItemIndex);
            Logger.E("onProcessVoiceNavCmd endGroupIndex: " + endGroupIndex + ", endItemIndex: " + endItemIndex);
            
            // if grouped by date or channel
            if (Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex]
                    == TextResources.TextResources.Resources.COM_SID_DATE ||
                Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex]
                    == TextResources.TextResources.Resources.UID_M_M_CHANNEL)
            {
                // multi group, get group list
                List<object> gropList = contentViewModel.GetGropList();
                // In date or channel sort the group list is used without a null check.
                int totalGroupCount = gropList.Count;
                Logger.E("onProcessVoiceNavCmd, totalGroupCount: "+ totalGroupCount);
                // A first visible group past the group count stops the command.
                if (startGroupIndex > gropList.Count -1)
                {
                    Logger.E(" processVoiceCmd group count is out of scope ");
                    return;
                }
                ContentGroupModel gmodel = gropList[startGroupIndex] as ContentGroupModel;
                int groupTempIndex;
                groupTempIndex = startGroupIndex;
                itemIndex = startItemIndex;
                Logger.E("onProcessVoiceNavCmd----itemIndex: " + itemIndex);
                // Walks N items from the first visible one, moving into the next group when the
                // 1-based position passes the group size. Example: start at group 0 item 0 with
                // sizes 3 and 4, N 5: positions 1, 2 and 3, then 4 > 3 moves to group 1 position
                // 1, then 2. The final 0-based index is 1 in group 1, the fifth item.
                for (int k = 1; k <= cmdNum; k++)
                {
                    gmodel = gropList[groupTempIndex] as ContentGroupModel;
                    if (gmodel == null)
                    {
                        Logger.E("onProcessVoiceNavCmd group : " + k + " is null,  continue");
                        continue;
                    }
                    // itemIndex is 1-based during the walk; it starts at the 0-based first item,
                    // so one step lands on that item.
                    itemIndex++;
                    Logger.E("onProcessVoiceNavCmd----itemIndex: " + itemIndex);
                    if (itemIndex > gmodel.Size)
                    {
                        groupTempIndex = groupTempIndex + 1;
                        itemIndex = 1;
                    }
                    Logger.E("onProcessVoiceNavCmd-----groupTempIndex: " + groupTempIndex);
                    // This check fires once the group index reaches the total count, so it
                    // clamps to the last item of the group read before the move.
                    if (groupTempIndex > totalGroupCount - 1)
                    {
                        groupTempIndex = totalGroupCount - 1;
                        // last group
                        itemIndex = gmodel.Size;
                    }
                }
                // Back to a 0-based index for the grid.
                itemIndex = itemIndex - 1;
                groupIndex = groupTempIndex;
            }
            else
            {
                // not exist group, just itemIndex, 
                groupIndex = 0;
                // Without groups: first visible index + N - 1, capped at the last visible index;
                // start 4 with N 3 gives 6.
                itemIndex = startItemIndex + cmdNum - 1;
                if (itemIndex > endItemIndex)
                {
                    itemIndex = endItemIndex;
                }
            }

            Logger.E(" onProcessVoiceNavCmd itemIndex: " +
                     itemIndex + " groupIndex: " + groupIndex);
            gridListView.GetList().SetFoucsItemIndex(itemIndex, groupIndex);
        }

        private void onVoiceNavigationKeyOneToNine(object o)
        {
            // Number-key version of onProcessVoiceNavCmd: the count arrives as an int, and the
            // same walk from the first visible item sets the focus.
            int cmdNum = (int)o;
            Logger.E("[ContentViewBase] onVoiceNavigationKeyOneToNine cmdNum: " + cmdNum);

            int startGroupIndex = 0;
            int startItemIndex = 0;
            int endGroupIndex = 0;
            int endItemIndex = 0;
            int itemIndex;
            int groupIndex;
            if (gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] onVoiceNavigationKeyOneToNine gridlist is null");
                return;
            }

            // Same visible-range start point as the text version.
            gridListView.GetList().GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);

            Logger.E("onVoiceNavigationKeyOneToNine startGroupIndex: " + startGroupIndex + ", startItemIndex: " + startItemIndex);
            Logger.E("onVoiceNavigationKeyOneToNine endGroupIndex: " + endGroupIndex + ", endItemIndex: " + endItemIndex);

            // if grouped by date or channel
            if (Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex]
                    == TextResources.TextResources.Resources.COM_SID_DATE ||
                Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex]
                    == TextResources.TextResources.Resources.UID_M_M_CHANNEL)
            {
                // multi group, get group list
                List<object> gropList = contentViewModel.GetGropList();
                int totalGroupCount = gropList.Count;
                Logger.E("onVoiceNavigationKeyOneToNine, totalGroupCount: " + totalGroupCount);
                if (startGroupIndex > gropList.Count - 1)
                {
                    Logger.E(" onVoiceNavigationKeyOneToNine group count is out of scope ");
                    return;
                }
                ContentGroupModel gmodel = gropList[startGroupIndex] as ContentGroupModel;
                int groupTempIndex;
                groupTempIndex = startGroupIndex;
                itemIndex = startItemIndex;
                Logger.E("onVoiceNavigationKeyOneToNine itemIndex: " + itemIndex);
                // Same group walk as onProcessVoiceNavCmd: N steps of a 1-based position that
                // rolls into the next group past its size.
                for (int k = 1; k <= cmdNum; k++)
                {
                    gmodel = gropList[groupTempIndex] as ContentGroupModel;
                    itemIndex++;
                    Logger.E("onVoiceNavigationKeyOneToNine----itemIndex: " + itemIndex);
                    if (gmodel == null)
                    {
                        Logger.E("onVoiceNavigationKeyOneToNine group is null, continue");
                        continue;
                    }
                    if (itemIndex > gmodel.Size)
                    {
                        groupTempIndex = groupTempIndex + 1;
                        itemIndex = 1;
                    }
                    Logger.E("onVoiceNavigationKeyOneToNine-----groupTempIndex: " + groupTempIndex);
                    if (groupTempIndex > totalGroupCount - 1)
                    {
                        groupTempIndex = totalGroupCount - 1;
                        // last group
                        itemIndex = gmodel.Size;
                    }
                }
                // Back to a 0-based index for the grid.
                itemIndex = itemIndex - 1;
                groupIndex = groupTempIndex;
            }
            else
            {
                // not exist group, just itemIndex,
                Logger.I("onVoiceNavigationKeyOneToNine no group");
                groupIndex = 0;
                // Without groups: first visible index + N - 1, capped at the last visible index.
                itemIndex = startItemIndex + cmdNum - 1;
                if (itemIndex > endItemIndex)
                {
                    itemIndex = endItemIndex;
                }
            }

            Logger.E(" onVoiceNavigationKeyOneToNine set focus to itemIndex: " +
                     itemIndex + " groupIndex: " + groupIndex);
            gridListView.GetList().SetFoucsItemIndex(itemIndex, groupIndex);
        }

        private void onVoiceNavigation(object o)
        {
            // Handles voice navigation on a two-row grid: even indices are in the first row and
            // odd ones in the second, so column c holds indices 2c and 2c+1. Home goes to the
            // first item, End to the last visible one, Up and Down go to the grid's Move, and
            // right or left by N moves N columns, crossing groups when sorting by date or channel.
            JsonData voiceNav = (JsonData)o;
            Logger.I("[ContentViewBase] onVoiceNavigation voiceNav: " + voiceNav);
            string action = "";
            if (voiceNav == null)
            {
                Logger.E("[ContentViewBase] onVoiceNavigation voiceNav is null, return");
                return;
            }
            // A missing or empty action ends the call.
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
            int groupIndex = 0;
            List<object> gropList = null;
            int totalGroupCount = 0;
            int itemIndex = 0;
            int step = 0;
            int currentGroupIndex = 0;
            int currentItemIndex = 0;
            bool haveGroup = false;
            if (gridListView == null || gridListView.GetList() == null)
            {
                Logger.E("[ContentViewBase] onVoiceNavigation gridlist is null");
                return;
            }
            // Groups count only for date and channel sort, as in the other voice handlers.
            if (Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex]
                    == TextResources.TextResources.Resources.COM_SID_DATE ||
                Global.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex]
                    == TextResources.TextResources.Resources.UID_M_M_CHANNEL)
            {
                haveGroup = true;

                gropList = contentViewModel.GetGropList();
                totalGroupCount = gropList.Count;
                Logger.E("[ContentViewBase] onVoiceNavigation, totalGroupCount: " + totalGroupCount);
            }
            else
            {
                Logger.I("[ContentViewBase] onVoiceNavigation no group");
                haveGroup = false;
            }

            gridListView.GetList().GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);
            Logger.E("[ContentViewBase] onVoiceNavigation startGroupIndex: " + startGroupIndex + ", startItemIndex: " + startItemIndex);
            Logger.E("[ContentViewBase] onVoiceNavigation endGroupIndex: " + endGroupIndex + ", endItemIndex: " + endItemIndex);

            // The current focus is the start point for moves to the left and right.
            gridListView.GetList().GetFocusItemIndex(out currentGroupIndex, out currentItemIndex);
            Logger.E("[ContentViewBase] onVoiceNavigation currentGroupIndex: " + currentGroupIndex + ", currentItemIndex: " + currentItemIndex);

            bool findResult = false;
            int itemCountInGroup = 0;
            GridView gridView = gridListView.GetList();
            // Requires a data list, since Count is read directly.
            int itemCount = contentViewModel.GetDataList().Count;
            switch (action)
            {
                // Home always goes to group 0 index 0.
                case "XF86ListHome":
                    Logger.E("[ContentViewBase] onVoiceNavigation XF86ListHome move to first item");
                    groupIndex = 0;
                    itemIndex = 0;
                    Logger.E("[ContentViewBase] onVoiceNavigation XF86ListHome groupIndex: " + groupIndex + ", itemIndex: " + itemIndex);
                    break;
                // With groups, End goes to the last visible cell; without groups, to the last
                // visible index in group 0.
                case "XF86ListEnd":
                    Logger.E("[ContentViewBase] onVoiceNavigation XF86ListEnd move to last item");
                    if (haveGroup)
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
                // Up and Down leave groupIndex and itemIndex at 0; the check at the end skips
                // setting focus for them.
                case "MOVE_UP_BY_N":
                    Logger.E("[ContentViewBase] onVoiceNavigation MOVE_UP_BY_N");
                    gridView.Move("Up");
                    break;

                case "MOVE_DOWN_BY_N":
                    Logger.E("[ContentViewBase] onVoiceNavigation MOVE_DOWN_BY_N");
                    gridView.Move("Down");
                    break;
                case "MOVE_RIGHT_BY_N":
                    // step is the number of columns to move.
                    step = (int)voiceNav["step"];
                    Logger.I("[ContentViewBase] onVoiceNavigation move right by N: " + step);

                    itemCount = contentViewModel.GetDataList().Count;
                    if (haveGroup)
                    {
                        gropList = contentViewModel.GetGropList();
                        totalGroupCount = gropList.Count;
                        Logger.E("o[ContentViewBase] nVoiceNavigation, totalGroupCount: " + totalGroupCount);
                        if (currentGroupIndex > totalGroupCount - 1)
                        {
                            Logger.E("[ContentViewBase] onVoiceNavigation group count is out of scope ");
                            return;
                        }
                        ContentGroupModel curGroupModel = gropList[currentGroupIndex] as ContentGroupModel;
                        int itemCountOfGroup = -1;
                        if (curGroupModel != null)
                        {
                            Logger.E("[ContentViewBase] onVoiceNavigation group != null ");
                            itemCountOfGroup = curGroupModel.Size;
                        }
                        int groupTempIndex = currentGroupIndex;
                        Logger.E("[ContentViewBase] onVoiceNavigation groupTempIndex: " + groupTempIndex);
                        // N columns to the right adds 2N to the index; the move stays in the group
                        // while the result is below the group size.
                        itemIndex = currentItemIndex + (step * 2);
                        Logger.E("[ContentViewBase] onVoiceNavigation after step itemIndex: " + itemIndex);
                        // A size of -1 (non-model group) always fails this test and goes to the
                        // crossing logic.
                        if (itemIndex < itemCountOfGroup)
                        {
                            groupIndex = currentGroupIndex;
                            Logger.E("[ContentViewBase] onVoiceNavigation after step groupIndex: " + groupIndex);
                            findResult = true;
                        }
                        else
                        {
                            int leftItemCount;
                            int leftStep;
                            // Otherwise the columns left in this group are counted. Example: size
                            // 6, current 3 (second row, column 1), N 2: 2 items remain after it,
                            // which makes 1 column, so 1 step carries into the next group.
                            leftItemCount = itemCountOfGroup - 1 - currentItemIndex;
                            Logger.E("[ContentViewBase] onVoiceNavigation leftItem: " + leftItemCount);
                            int leftColumnInCurrentGroup = 0;
                            // First row: half the remaining items, rounded down. Second row:
                            // rounded up when the remaining count is odd.
                            if ((currentItemIndex % 2) == 0)
                            {
                                leftColumnInCurrentGroup = leftItemCount / 2;
                            }
                            else
                            {
                                if ((leftItemCount % 2) != 0)
                                {
                                    leftColumnInCurrentGroup = (leftItemCount / 2) + 1;
                                }
                                else
                                {
                                    leftColumnInCurrentGroup = (leftItemCount / 2);
                                }
                            }
                            Logger.E("[ContentViewBase] onVoiceNavigation move right by N, current group leftColumn: " + leftColumnInCurrentGroup);
                            // Steps still to spend after the current group's remaining columns.
                            leftStep = step - leftColumnInCurrentGroup;
                            Logger.E("[ContentViewBase] onVoiceNavigation move right by N, leftStep: " + leftStep);
                            // Groups are tried in order to the right until the steps run out or a
                            // target is found.
                            for (int i = currentGroupIndex + 1; i < totalGroupCount; i++)
                            {
                                Logger.I("[ContentViewBase] leftStep: " + leftStep);
                                curGroupModel = gropList[i] as ContentGroupModel;
                                itemCountInGroup = gridListView.GetList().GetItemCount(i);
                                Logger.E("[ContentViewBase] onVoiceNavigation find itemCountInGroup: " + itemCountInGroup);

                                int currentGroupItemCount = -1;
                                int groupColumn = -1;
                                if (curGroupModel != null)
                                {
                                    currentGroupItemCount = curGroupModel.Size;
                                    // Columns in a group round up, so 5 items make 3 columns.
                                    groupColumn = (currentGroupItemCount % 2) == 0 ?
                                                    (currentGroupItemCount / 2) : (currentGroupItemCount / 2) + 1;
                                    Logger.E("[ContentViewBase] onVoiceNavigation find group.Size: " + curGroupModel.Size);
                                }
                                Logger.E("[ContentViewBase] onVoiceNavigation find groupColumn: " + groupColumn);
                                // A step count below 1 stops the search and leaves the result
                                // unset.
                                if (leftStep < 1)
                                {
                                    Logger.I("[ContentViewBase] leftStep <= 0, break the circle ");
                                    break;
                                }
                                // The target lies in this group. The first row gets index
                                // 2×leftStep-2 and the second row 2×leftStep-1, capped at the last
                                // item. Continuing the example with a next group of 5, leftStep 1
                                // on the second row gives index 1.
                                if (leftStep <= groupColumn)
                                {
                                    Logger.I("[ContentViewBase] onVoiceNavigation  " + leftStep);
                                    groupIndex = i;
                                    // The row of the current focus is kept in the target group.
                                    if ((currentItemIndex % 2) == 0)
                                    {
                                        // first line
                                        itemIndex = ((leftStep) * 2) - 2;
                                        Logger.I("[ContentViewBase] onVoiceNavigation line 1 dest itemIndex" + itemIndex);
                                    }
                                    else
                                    {
                                        // A second-row target past the end of a short last column
                                        // drops to the last item.
                                        itemIndex = (leftStep * 2) - 1;
                                        Logger.E("[ContentViewBase] onVoiceNavigation  line 2 dest itemIndex: " + itemIndex);
                                        //set to last
                                        if (itemIndex > (currentGroupItemCount - 1))
                                        {
                                            itemIndex = currentGroupItemCount - 1;
                                            Logger.E("[ContentViewBase] onVoiceNavigation  line 2 dest change itemIndex to its previous: " + itemIndex);
                                        }
                                    }
                                    findResult = true;
                                    break;
                                }
                                else
                                {
                                    // The step spans this whole group; its columns are subtracted
                                    // and the next group is tried.
                                    leftStep = leftStep - groupColumn;
                                }
                            }
                            Logger.I("[ContentViewBase] onVoiceNavigation find steo end");
                            // When no target group is reached, focus stays where it was.
                            if (!findResult)
                            {
                                // reach to the last group, but not found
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
                        // A focus index past the data count cancels the move.
                        if (currentItemIndex > (itemCount - 1))
                        {
                            Logger.I("[ContentViewBase] onVoiceNavigation move right with no group, noneffective currentItemIndex");
                            return;
                        }
                        Logger.I("[ContentViewBase] onVoiceNavigation with no group, currentItemIndex: " + currentItemIndex);
                        // Without groups both rows move 2N further and keep their row; past the
                        // last item the focus stays. Current 1, N 2 and count 4 give 5, which is
                        // past 3, so focus stays.
                        if (currentItemIndex % 2 == 0)
                        {
                            itemIndex = currentItemIndex + (2 * step);
                            Logger.I("onVoiceNavigation with no group, line 1 , itemIndex: " + itemIndex);
                            if (itemIndex > (itemCount - 1))
                            {
                                //if beyond last item, not change the focus
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation dest index is not exist, not change itemIndex: " + itemIndex);
                            }
                        }
                        else
                        {
                            itemIndex = currentItemIndex + (2 * step);
                            Logger.I("onVoiceNavigation with no group, line 2 , itemIndex: " + itemIndex);
                            if (itemIndex > (itemCount - 1))
                            {
                                Logger.I("onVoiceNavigation with no group, line 2, itemIndex: " + itemIndex);
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation dest index is not exist, not change focus index: " + itemIndex);
                            }
                        }
                    }
                    break;
                case "MOVE_LEFT_BY_N":
                    // step is the number of columns to move left.
                    step = (int)voiceNav["step"];
                    Logger.I("onVoiceNavigation move left by N: " + step);

                    itemCount = contentViewModel.GetDataList().Count;
                    if (haveGroup)
                    {
                        gropList = contentViewModel.GetGropList();
                        totalGroupCount = gropList.Count;
                        Logger.E("onVoiceNavigation move left , totalGroupCount: " + totalGroupCount);
                        if (currentGroupIndex > totalGroupCount - 1)
                        {
                            Logger.E(" onVoiceNavigation move left  group count is out of scope ");
                            return;
                        }
                        ContentGroupModel curGroupModel = gropList[currentGroupIndex] as ContentGroupModel;
                        // Left by N subtracts 2N; the move stays in the group while the result is
                        // 0 or more.
                        itemIndex = currentItemIndex - (2 * step);
                        Logger.E("onVoiceNavigation move left  after step itemIndex: " + itemIndex);
                        if (itemIndex >= 0)
                        {
                            groupIndex = currentGroupIndex;
                            itemIndex = currentItemIndex - (2 * step);
                            Logger.E("onVoiceNavigation move left after step groupIndex: " + groupIndex);
                            findResult = true;
                        }
                        else
                        {
                            int leftItemCount = 0;
                            int leftColumn = 0;
                            int leftStep = 0;
                            // The items before the current one in this group.
                            leftItemCount = currentItemIndex;
                            Logger.E("onVoiceNavigation move left leftItem: " + leftItemCount);
                            // The first group has nothing to its left, so focus stays.
                            if (currentGroupIndex == 0)
                            {
                                // no group in the left
                                groupIndex = currentGroupIndex;
                                itemIndex = currentItemIndex;
                                Logger.E("onVoiceNavigation move left, no group in the left, not change focus ");
                                break;
                            }
                            // Columns before the current one: current 2 gives 1 column, so N 3
                            // carries 2 steps into earlier groups.
                            leftColumn = leftItemCount / 2;
                            Logger.E("onVoiceNavigation move left leftColumn: " + leftColumn);
                            leftStep = step - leftColumn;
                            Logger.E("onVoiceNavigation move left leftStep: " + leftStep);

                            // Groups are tried in order to the left until a target is found.
                            for (int i = (currentGroupIndex - 1); i >= 0; i--)
                            {
                                Logger.I("leftStep: " + leftStep);
                                curGroupModel = gropList[i] as ContentGroupModel;
                                itemCountInGroup = gridListView.GetList().GetItemCount(i);
                                Logger.E("onVoiceNavigation move left itemCountInGroup: " + itemCountInGroup);
                                if (curGroupModel == null)
                                {
                                    Logger.E("onVoiceNavigation move left, group is null, continue");
                                    continue;
                                }
                                Logger.E("onVoiceNavigation move left group.Size: " + curGroupModel.Size);
                                int currentGroupItemCount = curGroupModel.Size;

                                // Columns round up as for the move to the right.
                                int groupColumn = (currentGroupItemCount % 2) == 0 ?
                                                    (currentGroupItemCount / 2) : ((currentGroupItemCount / 2) + 1);
                                Logger.E("onVoiceNavigation move left groupColumn: " + groupColumn);

                                if (leftStep < 1)
                                {
                                    Logger.I("leftStep <= 0, break the circle ");
                                    break;
                                }
                                // Counted from the right end of the group: the first row gets
                                // 2×(columns-leftStep) and the second row one more, capped at the
                                // last item. With 5 items (3 columns) and leftStep 2 on the first
                                // row, the index is 2.
                                if (leftStep <= groupColumn)
                                {
                                    Logger.I("onVoiceNavigation  " + leftStep);

                                    groupIndex = i;
                                    if ((currentItemIndex % 2) == 0)
                                    {
                                        itemIndex = (groupColumn - leftStep) * 2;
                                        Logger.I("onVoiceNavigation line 1 dest itemIndex" + itemIndex);
                                    }
                                    else
                                    {
                                        // A second-row target in a short last column drops to the
                                        // last item; with 5 items and leftStep 1, 5 becomes 4.
                                        itemIndex = ((groupColumn - leftStep) * 2) + 1;
                                        Logger.E("onVoiceNavigation  line 2 dest itemIndex: " + itemIndex);
                                        if (itemIndex > (currentGroupItemCount - 1))
                                        {
                                            groupIndex = i;
                                            itemIndex = currentGroupItemCount - 1;
                                            Logger.E("onVoiceNavigation  line 2 dest item: " + itemIndex);
                                        }
                                    }
                                    findResult = true;
                                    break;
                                }
                                else
                                {
                                    leftStep = leftStep - groupColumn;
                                }
                            }
                            Logger.I("move left by N end for ");

                            // When no earlier group is reached, focus stays.
                            if (!findResult)
                            {
                                // reach to the first group, but not found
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
                        // Index 0 has nothing to its left, so focus stays.
                        if (currentItemIndex == 0)
                        {
                            // current index is 0, not exist item behind
                            Logger.I("onVoiceNavigation move left with no group, noneffective currentItemIndex");
                            itemIndex = currentItemIndex;
                            break;
                        }
                        Logger.I("[ContentViewBase] onVoiceNavigation move left with no group, currentItemIndex: " + currentItemIndex);
                        // Without groups both rows move 2N back and keep their row; a result below
                        // 0 keeps the current index.
                        if (currentItemIndex % 2 == 0)
                        {
                            itemIndex = currentItemIndex - (2 * step);
                            Logger.I("onVoiceNavigation with no group, move left line 1 , itemIndex: " + itemIndex);
                            if (itemIndex < 0)
                            {
                                // move by step, the end item index will be < 0
                                Logger.I("onVoiceNavigation with no group, line 1, move to first one of line 1 ");
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation with no group, line 1, itemCount: " + itemCount + ", itemIndex: " + itemIndex);
                            }
                        }
                        else
                        {
                            itemIndex = currentItemIndex - (2 * step);
                            Logger.I("onVoiceNavigation with no group, line 2 , itemIndex: " + itemIndex);
                            if (itemIndex < 0)
                            {
                                // move by step, the end item index will be < 0
                                Logger.I("onVoiceNavigation with no group, line 2, move to first one of line 2 ");
                                itemIndex = currentItemIndex;
                                Logger.I("onVoiceNavigation with no group, line 2, itemCount: " + itemCount + ", itemIndex: " + itemIndex);
                            }
                        }
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
            // A negative result from End or from the step logic leaves focus as it is.
            if (itemIndex < 0 || groupIndex < 0)
            {
                Logger.E("[ContentViewBase] onVoiceNavigation itemIndex < 0 or groupIndex < 0, return");
                return;
            }
            // Up and Down were already carried out by Move, so focus is not set again.
            if (action.Equals("MOVE_UP_BY_N") || action.Equals("MOVE_DOWN_BY_N"))
            {
                Logger.E("[ContentViewBase] onVoiceNavigation no need to set focus ");
            }
            else
            {
                Logger.E("[ContentViewBase] onVoiceNavigation set focus on groupIndex: " + groupIndex + ", itemIndex: " + itemIndex);
                gridListView.GetList().SetFoucsItemIndex(itemIndex, groupIndex);
            }
        }
	}	
}
