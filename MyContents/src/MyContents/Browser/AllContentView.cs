/*
 * Builds the all-content folder browse view. The constructor tags the view with the content type
 * "CONTENT-FOLDER" and resets the footer filter index. MakeDataSource picks a data request by the
 * launch device type and hands it a thumbnail directory. createGridlist rebuilds the grid from the
 * view model's data and group lists, and it destroys the old grid only after the new one is built
 * and focused. getThumbnailSavePath turns a source code and media id into the JPEG path a
 * thumbnail is written to, and it creates the target folder first.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.SourceList;
using Tizen.NUI;
using Tizen.NUI.Constants;
using System;
using MyContents.Browser;
using MyContents.Common;
using static MyContents.Common.Interop.Streamline;

namespace MyContents.Browser
{
    /// <summary>
    /// gridListView, contentViewModel, storageId, editType, isInEdit and parentView are not
    /// declared here and come from ContentViewBase; this class only supplies the folder-specific
    /// data request, grid layout and thumbnail paths.
    /// </summary>
    class AllContentView : ContentViewBase
    {
        /// <summary>
        /// FilterByLastIndex on the shared main view's footer is set back to 0 every time one of
        /// these views is created.
        /// </summary>
        public AllContentView()
        {
            Logger.E("Create All content view");
            this.contentType = "CONTENT-FOLDER";
            Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 0;
        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The path is built under GetThumbnailBasePath. Source 102 uses the storage cache folder:
        /// with DeviceType 3, or with an empty storageId, the file sits directly in the base folder
        /// as mediaId.jpg; otherwise it goes into a storageId subfolder, so storageId "sda1" and
        /// mediaId "42" give base + "sda1/42.jpg". Any other source goes to the fixed
        /// nonecache/All/ folder.
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string saveStr = "";

            Logger.E("[AllContentView] getThumbnailSavePath storageId" + storageId);

            if (source == 102)
            {
                if ((LaunchParamters.GetInstance().DeviceType) == 3)
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    saveStr = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    saveStr = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";

                    // The path set just above is rebuilt here so that an empty storageId does not
                    // give base + "/" + mediaId + ".jpg" with a bare separator.
                    if (storageId == "")
                    {
                        saveStr = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                        Logger.E("[AllContentView]getThumbnailSavePath savePath = " + saveStr);
                    }
                    else
                    {
                        saveStr = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                        Logger.E("[AllContentView]getThumbnailSavePath savePath = " + saveStr);
                    }
                }
            }
            else
            {
                // The folder is created before the path is returned, so the caller gets a path
                // whose directory has already been requested.
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/All/");
                saveStr = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/All/" + mediaId + ".jpg";
            }
            return saveStr;
        }

        /// <summary>
        /// Builds a new GridListView with the "CATEGORY-FOLDER-DATE" layout and the current edit
        /// settings, wires the focus callback, fills it, sets focus and the focus rule for the
        /// device type, and in edit mode sets the edit bar buttons. The previous list is held in
        /// preGridListView and destroyed only at the end.
        /// </summary>
        protected override void createGridlist()
        {
            
            // Start and End with id 26 bracket the whole rebuild; the End call at the bottom has
            // to be reached on every path.
            StreamLineLog.Start(26, AnnotateColor.Red, "AllContentView.createGridlist");

            GridListView preGridListView = gridListView;
            gridListView = new GridListView(parentView, 0, editType, isInEdit, "CATEGORY-FOLDER-DATE");
            gridListView.SetFocusChangeEvent(new GridViewFocusChage(this.gridViewFocusChange));
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
            setGridListFocus(isInEdit);
            Logger.E("AllContentView createGridlist setGridListFocus");

            setFocusRule(LaunchParamters.GetInstance().DeviceType);

            if (isInEdit)
            {
                Logger.E("[AllContentView.cs] isInEdit = " + isInEdit.ToString());
                // When no item can be selected, select-all and the operation button are both
                // disabled; otherwise only select-all is enabled and the operation button is left
                // as it was.
                if (this.checkAllItemIsUnableToselect())
                {
                    Logger.E("[AllContentView.cs] enterEditMode, disable selectAll button!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E("[AllContentView.cs] disable selectAll and operation button!");
                }
                else
                {
                    Logger.E("[AllContentView.cs] items could be selected exist, enable selectAll button!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }

            if (preGridListView != null)
            {
                preGridListView.Destroy();
                preGridListView = null;
            }
            StreamLineLog.End(26);
        }

        /// <summary>
        /// Hides the no-content and partial-loading indicators and sets the global KeyBlock flag.
        /// It then dispatches by DeviceType: USB types read scanPath with a per-storage thumbnail
        /// folder, DLNA and PTP use the non-cache All/ folder, PC Smart View requests titles for
        /// photos, and BD discs use the base folder with partialUpdate forced to false. Any other
        /// device type requests nothing, and KeyBlock is not cleared in this method.
        /// </summary>
        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            StreamLineLog.Start(25, AnnotateColor.Red, "AllContentView.MakeDataSource");
            Logger.E("AllContentView MakeDataSource scanPath:" + scanPath);
            hideNoContent();
            EventMediator.Trigger("HidePartialLoading", null);

            Global.GetInstance().KeyBlock = true;

            string ThumbnailSavepath = "";
            if (string.IsNullOrEmpty(scanPath))
            {
                Logger.I("AllContentView MakeDataSource scanPath is null");
            }

            // Cleared on every call so that a name from an earlier scan is not kept for device
            // types that never set it.
            currentFolderName = "";

            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)
            {
                // Only types 1 and 2 take the folder name from scanPath, and a null scanPath
                // leaves it empty. Example: "/opt/media/USB/Photos" gives "Photos"; a path with no '/'
                // leaves the name empty.
                int tpos = scanPath?.LastIndexOf("/") ?? -1;
                if (tpos >= 0)
                {
                    currentFolderName = scanPath.Substring(tpos + 1);
                }

                // partialUpdate is passed through only on this branch.
                ThumbnailSavepath = ThumbFolderUtil.GetThumbnailBasePath()+storageId+"/";
                requestUSBData(scanPath, "CONTENT-FOLDER", ThumbnailSavepath, partialUpdate);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
            {
                ThumbnailSavepath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestDLNAData(scanPath, "CONTENT-FOLDER", ThumbnailSavepath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
            {
                Logger.E("AllContentView MakeDataSource request PTP data");
                ThumbnailSavepath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestPTPData("CONTENT-FOLDER", ThumbnailSavepath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW)
            {
                ThumbnailSavepath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestSmartViewData(scanPath, "CATEGORY-TITLE", "Photos");
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                ThumbnailSavepath = ThumbFolderUtil.GetThumbnailBasePath();
                requestUSBData(scanPath, "CONTENT-FOLDER", ThumbnailSavepath, false);
            }
            Logger.E("AllContentView MakeDataSource end");
            StreamLineLog.End(25);
        }
    }
}
