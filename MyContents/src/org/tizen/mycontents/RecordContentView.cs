/*
 * Lists PVR recordings as a 4-column grid of tiles and asks for recording data only when the
 * launch device is USB1 or USB2. The constructor tags the view as "CONTENT-PVR" and moves the
 * footer filter to index 4. The base class calls the overrides here to place thumbnails and to
 * rebuild the grid.
 */
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Settings;
using LitJson;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;
using Tizen.TV.NUI.Component;
using Tizen.TV.NUI;
using Tizen.TV.Log;

namespace org.tizen.mycontents
{
	internal class RecordContentView : ContentViewBase
	{
		public RecordContentView()
		{
			Logger.E("Create record content view");
			contentType = "CONTENT-PVR";
			Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 4;
			Global.GetInstance().MainViewInstance.GetFootView().BixbyUpdateBtnText();
		}

		void Update(object sender, Tizen.TV.Service.SAF.PropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// A cache-source thumbnail goes under the storage's own folder; anything else goes to a
		/// shared "nonecache/Record/" folder. For example, storageId "s1" and mediaId "42" give
		/// base + "s1/42.jpg". The folder is created before the path is returned.
		/// </summary>
		protected override string getThumbnailSavePath(int source, string mediaId)
		{
			string savePath = "";
			Logger.E("[RecordContentView]getThumbnailSavePath source = " + source);
			if (source == (int)ContentsConstSource.eCACHE_DATA_SOURCE){
				ThumbFolderUtil.CreateThumbCacheFolder(storageId);
				savePath = ThumbFolderUtil.GetThumbnailBasePath()+storageId+"/"+mediaId+".jpg";
			}
			else
			{
				ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Record/");
				savePath = ThumbFolderUtil.GetThumbnailBasePath()+"nonecache/Record/"+mediaId+".jpg";
			}
			Logger.E("[RecordContentView]getThumbnailSavePath savePath = " + savePath);
			return savePath;
		}

		protected override void createGridlist()
		{
			Logger.E("RecordContentView  createGridlist: ");
			// The old grid is kept and destroyed only after the new one is built and focused.
			GridListView oldListview = gridListView;
			string sortType=contentViewModel.GetSortType();

			gridListView = new GridListView(parentView, 4, editType, isInEdit,sortType);
			gridListView.SetFocusChangeEvent(gridViewFocusChange);
			gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
			setGridListFocus(isInEdit);
			setFocusRule(LaunchParamters.GetInstance().DeviceType);
			if (isInEdit)
			{
				Logger.E("[RecordContentView.js] isInEdit = " + isInEdit.ToString());
				// When nothing in the list can be selected, Select All and Operation are disabled;
				// otherwise only Select All is re-enabled.
				if (checkAllItemIsUnableToselect())
				{
					Logger.E("[RecordContentView.js] enterEditMode item type is folder or no item!");
					EventMediator.Trigger("EditSetButtonDisable", (object)"EditModeView_SelectAll");
					EventMediator.Trigger("EditSetButtonDisable", (object)"EditModeView_Operation");
					Logger.E("[RecordContentView.js] disable selectAll and operation!");
				}
				else 
				{
					Logger.E("[RecordContentView.js] item exist!");
					EventMediator.Trigger("EditSetButtonEnable", (object)"EditModeView_SelectAll");
				}
			}
			if (oldListview != null)
			{
				oldListview.Destroy();
				oldListview = null;
			}
		}

		public override void MakeDataSource(string scanPath, bool partialUpdate = false)
		{
			Logger.E("[RecordContentView]MakeDataSource");
			string localRecordCache = "";
			hideNoContent();
			// Key input is blocked before the request.
			Global.GetInstance().KeyBlock = true;
			// An empty scanPath is only logged and is still passed on.
			if (string.IsNullOrEmpty(scanPath))
			{
				Logger.I("RecordContentView MakeDataSource scanPath is null");
			}
			
			// Only USB1 and USB2 devices request data. For other device types the method ends
			// after hiding the no-content view and setting KeyBlock.
			if (LaunchParamters.GetInstance().DeviceType == (int)SourceTypeEnum.USB1 
			  || LaunchParamters.GetInstance().DeviceType == (int)SourceTypeEnum.USB2)
			{
				localRecordCache = ThumbFolderUtil.GetThumbnailBasePath()+storageId+"/";
				requestUSBData(scanPath, "CONTENT-PVR", localRecordCache, partialUpdate);
			}
		}

	}
}
