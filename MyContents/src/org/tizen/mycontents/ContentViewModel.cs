/*
 * Wraps a ContentViewCollection and forwards most public calls straight to it, while routing list
 * requests and results through events. The constructor subscribes ChangeContent to
 * PropertyChanged, and the RequestListOption setter passes through SetProperty, so assigning a new
 * request option is how a fetch gets started. ChangeContent picks one of three collection requests
 * from the current option and the launch device type. When the collection reports data, dataReady
 * republishes its event code as "ContentDataReady" through EventMediator, and Send progress
 * surfaces the same way as "SendEvent". Callers therefore set RequestListOption, wait for those
 * events, and only then read items, counts or selection state.
 */
using System;
using LitJson;
using Tizen.TV.Service.SAF;
using System.Collections.Generic;
using Tizen.TV.Service.Seal;
using System.Threading;

namespace org.tizen.mycontents
{
	public class ContentViewModel : ModelBase
	{
		private ContentViewCollection contentViewCollection;
		private RequestOption requestOption;
		/// <summary>
		/// Set to false once ChangeContent takes the PTP root branch or the plain list branch. The
		/// smart-view branch leaves it unchanged, so on device types 5 or 6 a first visit to the
		/// PTP root still gets the first-step request.
		/// </summary>
		private bool firstEnterPtp = true;
		public ContentViewModel()
		{
			Logger.E("[ContentViewModel] New ContentViewModel");
			contentViewCollection = new ContentViewCollection();
			// Without this binding the collection's readiness callbacks would never reach
			// EventMediator, and listeners of "ContentDataReady" would not learn that data
			// arrived.
			contentViewCollection.BindDataReadyCommand(dataReady);
			requestOption = new RequestOption();
			Logger.E("[ContentViewModel] Binding update command");
			// Subscribing here ties every raised property change, not only RequestListOption, to a
			// new content request.
			this.PropertyChanged += ChangeContent;
		}

		private void dataReady(int eventCode)
		{
			Logger.E("[ContentViewModel] dataReady");
			EventMediator.Trigger("ContentDataReady", eventCode);
		}

		public RequestOption RequestListOption
		{
			get
			{
				return this.requestOption;
			}
			set
			{
				this.requestOption = value;
				Logger.E("[ContentViewModel]will set content to ContentModel, and to trigger propertychanged event");
				// The field is already assigned above, and SetProperty from ModelBase is what
				// notifies listeners, ChangeContent among them.
				this.SetProperty(ref this.requestOption, value, "RequestListOption");
			}
		}

		public ContentBaseModel GetItem(int indexOfList)
		{
			Logger.I("[ContentViewModel] GetItem");
			return contentViewCollection.GetItem(indexOfList);
		}

		public int GetPageIndex(string contentid)
		{
			return contentViewCollection.GetPageIndex(contentid);
		}

		public void ClearDataList()
		{
			contentViewCollection.Clear();
		}

		public void clearSmartViewData()
		{
			contentViewCollection.clearSmartViewData();
		}

		public List<string> getSmartView2ndFolderId()
		{
			return contentViewCollection.getSmartView2ndFolderId();
		}

		public List<object> GetDataList()
		{
			return contentViewCollection.GetContentDataList();
		}

		public List<object> GetGropList()
		{
			return contentViewCollection.GetGroupList();
		}

		public void ChangeContent(object sender, PropertyChangedEventArgs arg)
		{
			Logger.E("[ContentViewModel] ChangeContent");
			Logger.E("[ContentViewModel] ChangeContent ScanPath:" + requestOption.param_scan_path);
			Logger.E("[ContentViewModel] ChangeContent thread id:" + Thread.CurrentThread.ManagedThreadId);
			// Example: the first request with scan path "ptp" and folder "/" calls
			// requestFirstStepthDataOfPtp. The same request later, on a device type other than 5
			// or 6, falls through to requestList because the flag is now false.
			if (this.firstEnterPtp && this.requestOption.param_scan_path == "ptp" && this.requestOption.param_folder_id == "/") {
				requestFirstStepthDataOfPtp();
				firstEnterPtp = false;
			} else if ( (int)LaunchParamters.GetInstance().DeviceType == 6 || (int)LaunchParamters.GetInstance().DeviceType == 5) {
                requestSmartViewData();
			} else {
				firstEnterPtp = false;
				Logger.E("[ContentViewModel] ChangeContent to requestList");
				requestList();
			}

        }

		/// <summary>
		/// Like requestSmartViewData and requestList, this returns the collection's result, or
		/// false when the collection is null or throws. The exception is logged and swallowed, and
		/// ChangeContent ignores the return value.
		/// </summary>
		private bool requestFirstStepthDataOfPtp()
		{
			Logger.E("[ContentViewModel] requestFirstStepthDataOfPtp");
			Logger.E("[ContentViewModel] requestFirstStepthDataOfPtp thread id:" + Thread.CurrentThread.ManagedThreadId);
			bool retValue = false;
			try {
				if (this.contentViewCollection != null) {
					retValue = this.contentViewCollection.requestFirstData(this.requestOption);
				}
				else {
					Logger.E("[ContentViewModel] requestFirstStepthDataOfPtp contentViewCollection == null");
				}
			} catch(Exception e) {
				Logger.E("ChangeContent error: " + e.Message);
			}
			return retValue;
		}

		private bool requestSmartViewData()
        {
            Logger.E("[ContentViewModel] requestSmartViewData");
            Logger.E("[ContentViewModel] requestSmartViewData thread id:" + Thread.CurrentThread.ManagedThreadId);
            bool retValue = false;
            try
            {
				if (this.contentViewCollection != null)
                {
					// The content type is passed as well as the whole option, although the option
					// already holds it.
					retValue = this.contentViewCollection.requestSmartViewData(this.requestOption, this.requestOption.param_content_type);
                }
                else
                {
                    Logger.E("[ContentViewModel] requestSmartViewData contentViewCollection == null");
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewModel] requestSmartViewData error: " + e.Message);
            }
            return retValue;
		}

		private bool requestList()
		{
			Logger.E("[ContentViewModel] requestList");
			Logger.E("[ContentViewModel] requestList thread id:" + Thread.CurrentThread.ManagedThreadId);
			bool retValue = false;
			try {
				if (this.contentViewCollection != null) {
					retValue = this.contentViewCollection.requestList(this.requestOption);
				}
				else {
					Logger.E("[ContentViewModel] requestList contentViewCollection == null");
				}
			} catch(Exception e) {
				Logger.E("[ContentViewModel] requestList error: " + e.Message);
			}
			return retValue;
		}

		/// <summary>
		/// The collection's own result is discarded, so this returns false in every case.
		/// </summary>
		public bool requestThumbnail(int index, int width, int heigh, string savePath, int source)
		{
			this.contentViewCollection.requestThumbnail(index, width, heigh, savePath, source);
			return false;
		}

		/// <summary>
		/// The UpdateFolderIcon delegate is handed to the collection, and the returned JsonData
		/// comes straight from it.
		/// </summary>
		public JsonData requestFolderThumbnail(int index, int width, int height, int source, SealCsf.CallbackDelegate UpdateFolderIcon, string contentType)
		{
			Logger.E("[ContentViewModel] requestFolderThumbnail");
			return this.contentViewCollection.requestFolderThumbnail(index, width, height, source, UpdateFolderIcon, contentType);
		}
		internal void requestFolderThumbnail(int index, object updateFolderIcon)
		{
		}

		/// <summary>
		/// The log text reuses the requestFolderThumbnail tag, so cancellations show under that
		/// name in the log.
		/// </summary>
		public void cancelRequestFolderThumb()
		{
			Logger.E("[ContentViewModel] requestFolderThumbnail");
			this.contentViewCollection.cancelRequestFolderThumb();
		}

		public void CancelAllThumbnailRequest()
		{
			this.contentViewCollection.CancelAllThumbnailRequest();
		}

		public string GetPrepareData()
		{
			return this.contentViewCollection.GetPrepareData();
		}

		public string GetSortType()
		{
			return this.contentViewCollection.GetSortType();
		}

		/// <summary>
		/// All twelve counters are filled by the collection in one call, so they describe the same
		/// moment of its data.
		/// </summary>
		public void GetEachCount(out int totalCount, out int folderCount, out int upperFolderCount, 
			out int imagecount, out int musiccount, out int recordcount, out int scsacount,
			out int uhdcount, out int videocount, out int emptycount, out int video360count,
			out int image360count)
		{
			this.contentViewCollection.GetEachCount(out totalCount, out folderCount, out upperFolderCount,
			out imagecount, out musiccount, out recordcount, out scsacount,
			out uhdcount, out videocount, out emptycount, out video360count, out image360count);
		}

		public bool GetSelectStatus(int index)
		{
			return this.contentViewCollection.GetSelectStatus(index);
		}

		public int GetSelectCount()
		{
			return this.contentViewCollection.GetSelectCount();
		}

		public void SetItemSelectStatus(int[] itemList)
		{
			this.contentViewCollection.SetItemSelectStatus(itemList);
		}

		/// <summary>
		/// The number of selected items reported by the collection is logged before it is returned
		/// to the caller.
		/// </summary>
		public long SetSelectAllItems(int[] typeList)
		{
			long retValue = this.contentViewCollection.SetSelectAllItems(typeList);
			Logger.E("[ContentViewModel] SetSelectAllItems count = " + retValue);
			return retValue;
		}

		public void DeSelectAllItems()
		{
			this.contentViewCollection.DeSelectAllItems();
		}

		public void DeleteItem(SealCsf.CallbackDelegate cbDeleteItem)
		{
			this.contentViewCollection.DeleteItem(cbDeleteItem);
		}

		public void Send(string dest)
		{
			// onSendEvent is handed over as the callback, so each JsonData the collection reports
			// during the send is republished as "SendEvent".
			this.contentViewCollection.Send(onSendEvent, dest);
		}

		private void onSendEvent(JsonData value)
		{
			EventMediator.Trigger("SendEvent", value);
		}

		public void SetNavigation(int navi)
		{
			this.contentViewCollection.SetNavigation(navi);
		}

		public void StopSend(int agent, int SuspendValue)
		{
			this.contentViewCollection.StopSend(agent, SuspendValue);
		}
	}
}
