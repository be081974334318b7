/*
 * Provides the music category of the content browser on top of ContentViewBase. It tags the view
 * as "CONTENT-MUSIC" and sets the footer filter to music. It builds a music-type GridListView from
 * the view model's data and groups. Thumbnail save paths and data requests are chosen by
 * LaunchParamters' device type and the working source. Local, external-drive and USB sources use
 * the per-storage thumbnail cache, while DLNA and other sources use the "nonecache" area.
 */
using ChooserCommon;
using Tizen.Applications;

using Tizen.NUI;
using Log = Tizen.TV.Logger;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI.GUIComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI.Component;
namespace org.tizen.mycontents
{
    class MusicContentView : ContentViewBase
    {
        public MusicContentView() : base()
        {
            Log.Logger.E("Create music content view");
            // Content type string passed along with data requests to select music items.
            this.contentType = "CONTENT-MUSIC";

            // Keeps the footer's filter choice in sync with this view and refreshes its button
            // text.
            Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = (int)FilterByFlag.MUSIC;
            Global.GetInstance().MainViewInstance.GetFootView().BixbyUpdateBtnText();
        }
        private void Update(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Builds "&lt;base&gt;[storage/]&lt;mediaId&gt;.jpg" and creates its folder first.
        /// Example: source Usb_Friendly_Music on a non-ExDrive device with mediaId "42" gives base
        /// + storageId + "/42.jpg". On ExDrive the storageId part is left out of the path. Any
        /// other source gives base + "nonecache/Music/42.jpg".
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string path = "";

            if ((int)GlobalDefined.WorkingSource.Usb_Friendly_Music == source)
            {
                if (LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_LOCAL_ExDrive)
                {
                    //in SubMedia case
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    path = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    path = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                }
            }
            else
            {
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Music/");
                path = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Music/" + mediaId + ".jpg";
            }

            return path;
        }
        protected override void createGridlist()
        {
            Log.Logger.E("MusicContentView createGridlist: ");
            // The old grid is kept until the new one is built and focused, then destroyed at the
            // end.
            GridListView destroyGridView = this.gridListView;
            this.gridListView = new GridListView(parentView, (int)GlobalDefined.GridType.GridType_Music, this.editType, this.isInEdit, "CATEGORY-FOLDER-DATE");
            this.gridListView.SetFocusChangeEvent(new GridViewFocusChage(this.gridViewFocusChange));
            this.gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
            setGridListFocus(this.isInEdit);
            setFocusRule(LaunchParamters.GetInstance().DeviceType);

            // In edit mode, SelectAll and Operation are both disabled when no item can be
            // selected. Otherwise only SelectAll is re-enabled.
            if (this.isInEdit)
            {
                Log.Logger.E("[MusicContentView.cs] isInEdit = " + this.isInEdit.ToString());
                if (checkAllItemIsUnableToselect())
                {
                    Log.Logger.E("[MusicContentView.cs] enterEditMode disable selectAll button!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Log.Logger.E("[MusicContentView.cs] disable selectAll and operation!");
                }
                else
                {
                    Log.Logger.E("[MusicContentView.cs] items could be selected exist, enable selectAll button!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }
            if (destroyGridView != null)
            {
                destroyGridView.Destroy();
                destroyGridView = null;
            }
        }

        /// <summary>
        /// Starts loading music data for scanPath, with the request chosen by device type. An empty
        /// scanPath is only logged and the request still goes out. Device types not listed here
        /// trigger no request.
        /// </summary>
        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            string thumbnailRootPath = "";
            hideNoContent();
            // Key input is blocked when loading starts; this method does not release it.
            Global.GetInstance().KeyBlock = true;
            if (string.IsNullOrEmpty(scanPath))
            {
                Log.Logger.I("MusicContentView MakeDataSource scanPath is null");
            }
            if (LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_LOCAL_IntStorage
                || LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_LOCAL_USB)
            {
                thumbnailRootPath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/";
                requestUSBData(scanPath, "CONTENT-MUSIC", thumbnailRootPath, partialUpdate);

            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_DLNA)
            {
                thumbnailRootPath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "Music/";
                requestDLNAData(scanPath, "CONTENT-MUSIC", thumbnailRootPath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_SMARTVIEW ||
                LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_CloudMyContent)
            {
                // SmartView and cloud sources are requested with an empty thumbnail root.
                requestSmartViewData(scanPath, "CONTENT-MUSIC", thumbnailRootPath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)GlobalDefined.MediaType.SUBMEDIA_TYPE_LOCAL_ExDrive)
            {
                thumbnailRootPath = ThumbFolderUtil.GetThumbnailBasePath();
                // The external drive uses the cache root without a storage folder, and
                // partialUpdate is always false here.
                requestUSBData(scanPath, "CONTENT-MUSIC", thumbnailRootPath, false);
            }
        }
    }
}
