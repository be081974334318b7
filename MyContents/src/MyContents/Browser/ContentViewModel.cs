/*
 * Acts as a view model between the browser UI and a ContentViewCollection, passing list, count,
 * selection, thumbnail, delete and send calls through to that collection. ChangeContent, bound to
 * this model's own PropertyChanged event, reads the current RequestOption and chooses one of three
 * request paths: a first-step request for the root of a ptp scan path, a smart-view request for
 * smart-view device types, or an ordinary list request. Results come back through callbacks: the
 * collection's data-ready callback is republished through EventMediator as "ContentDataReady", and
 * send progress as "SendEvent". Apart from the request option, the only state kept across requests
 * is the firstEnterPtp flag.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using LitJson;
using System.Threading;

namespace MyContents.Browser
{
    public class ContentViewModel : ModelBase
    {
        //ContentViewModel interface with application layer
        ContentViewCollection contentViewCollection = null;
        /// <summary>
        /// Options for the current request; ChangeContent reads its scan path and folder id to pick
        /// a path, and every request path passes it whole to the collection.
        /// </summary>
        RequestOption requestOption;
        /// <summary>
        /// Cleared by the ptp first-step branch and by the ordinary-list branch, but not by the
        /// smart-view branch, so the first-step request can run at most once per instance and only
        /// before any ordinary list request.
        /// </summary>
        bool firstEnterPtp = true;
        /// <summary>
        /// Constructor
        /// </summary>
        public ContentViewModel()
        {
            Common.Logger.E("[ContentViewModel] New ContentViewModel");
            // New instance of ContentVewCollection
            contentViewCollection = new ContentViewCollection();
            // Bound before any request is made, so data the collection reports as ready always has
            // a handler to reach.
            contentViewCollection.BindDataReadyCommand(this.dataReady);
            // New instance of RequestOption
            requestOption = new RequestOption();
            Common.Logger.E("[ContentViewModel] Binding update command");
            // Property changes on this model, including RequestListOption, are routed to
            // ChangeContent, which issues the matching request.
            this.PropertyChanged += new PropertyChangedEventHandler(ChangeContent);
        }
        
        /// <summary>
        /// Passes the collection's payload on unchanged to whoever listens for "ContentDataReady".
        /// </summary>
        void dataReady(Object o)
        {
            Common.Logger.E("[ContentViewModel] dataReady");
            EventMediator.Trigger("ContentDataReady", o);
        } 

        /// <summary>
        /// Request contents(video, image, music) data
        /// </summary>
        public RequestOption RequestListOption
        {
            get
            {
                return requestOption;
            }
            set
            {
                requestOption = value;
                Common.Logger.E("[ContentViewModel]will set content to ContentModel, and to trigger propertychanged event");
                SetProperty(ref requestOption, value, "RequestListOption");
            }
        }

        /// <summary>
        /// Get content item
        /// </summary>
        /// <param name="indexOfList">item number of content list</param>
        /// <returns></returns>
        public ContentBaseModel GetItem(int indexOfList)
        {
            Common.Logger.I("[ContentViewModel] GetItem");
            return contentViewCollection.GetItem(indexOfList);
        }

        /// <summary>
        /// Get Page Index
        /// </summary>
        /// <param name="contentid">Content ID</param>
        public int GetPageIndex(string contentid)
        {
            return contentViewCollection.GetPageIndex(contentid);
        }

        /// <summary>
        /// From here on, the public methods forward to the collection with no null check; they rely
        /// on the instance created in the constructor.
        /// </summary>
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
        public List<Object> GetDataList()
        {
            return contentViewCollection.GetContentDataList();
        }

        public int GetRecordingCount()
        {
            return contentViewCollection.GetRecordingCount();
        }

        public List<Object> GetGropList()
        {
            return contentViewCollection.GetGroupList();
        }

        /// <summary>
        /// The ptp test comes first, so a first visit to the ptp root takes the first-step path
        /// even on a smart-view device type. Example: scan path "ptp", folder id "/" and the flag
        /// still true go to requestFirstStepthDataOfPtp; the same request a second time skips that
        /// branch. The bool results of the request methods are discarded.
        /// </summary>
        public void ChangeContent(Object sender, PropertyChangedEventArgs arg)
        {
            Common.Logger.E("[ContentViewModel] ChangeContent");
            Common.Logger.E("[ContentViewModel] ChangeContent ScanPath:" + requestOption.param_scan_path);
            Common.Logger.E("[ContentViewModel] ChangeContent thread id:" + Thread.CurrentThread.ManagedThreadId);
            if (firstEnterPtp && requestOption.param_scan_path == "ptp" && requestOption.param_folder_id == "/")
            {
                requestFirstStepthDataOfPtp();
                // The flag is cleared after the call whatever it returned, and the call catches
                // its own exceptions, so a failed first-step request is not retried.
                firstEnterPtp = false;
            }
            else if ((LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_PC_SMARTVIEW) ||
                (LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_MOBILE_SMARTVIEW))
            {
                requestSmartViewData();
            }
            else
            {
                // Clearing the flag here means an ordinary request made before any ptp root visit
                // disables the first-step path for good.
                firstEnterPtp = false;
                Common.Logger.E("[ContentViewModel] ChangeContent to requestList");
                requestList();
            }
        }
        /// <summary>
        /// Returns false when the collection is null or the call throws; the exception is logged
        /// rather than passed to ChangeContent. The two request methods below follow the same
        /// pattern.
        /// </summary>
        private bool requestFirstStepthDataOfPtp()
        {
            Common.Logger.E("[ContentViewModel] requestFirstStepthDataOfPtp");
            Common.Logger.E("[ContentViewModel] requestFirstStepthDataOfPtp thread id:" + Thread.CurrentThread.ManagedThreadId);
            bool result = false;
            try
            {

                if (contentViewCollection != null)
                {
                    result = contentViewCollection.requestFirstData(this.requestOption);
                }
                else
                {
                    Common.Logger.E("[ContentViewModel] requestFirstStepthDataOfPtp contentViewCollection == null");
                }
            }
            catch (Exception e)
            {
                Common.Logger.E("ChangeContent error: " + e.Message);
            }

            return result;
        }

        private bool requestSmartViewData()
        {
            Common.Logger.E("[ContentViewModel] requestSmartViewData");
            Common.Logger.E("[ContentViewModel] requestSmartViewData thread id:" + Thread.CurrentThread.ManagedThreadId);
            bool result = false;
            try
            {
                
                if (contentViewCollection != null)
                {
                    // The content type is passed separately as well as inside the whole option
                    // object.
                    result = contentViewCollection.requestSmartViewData(this.requestOption
                        , requestOption.param_content_type);
                }
                else {
                    Common.Logger.E("[ContentViewModel] requestSmartViewData contentViewCollection == null");
                }
            }
            catch (Exception e)
            {
                Common.Logger.E("[ContentViewModel] requestSmartViewData error: " + e.Message);
            }

            return result;
        }
        private bool requestList()
        {
            Common.Logger.E("[ContentViewModel] requestList");
            Common.Logger.E("[ContentViewModel] requestList thread id:" + Thread.CurrentThread.ManagedThreadId);
            bool result = false;
            try
            {

                if (contentViewCollection != null)
                {
                    result = contentViewCollection.requestList(requestOption);
                }
                else {
                    Common.Logger.E("[ContentViewModel] requestList contentViewCollection == null");
                }
            }
            catch (Exception e)
            {
                Common.Logger.E("[ContentViewModel] requestList error: " + e.Message);
            }

            return result;
        }
        /// <summary>
        /// The collection's result is not used; callers always get false.
        /// </summary>
        public bool requestThumbnail(int index, string savePath, int source)
        {
            contentViewCollection.requestThumbnail(index, savePath, source);

            return false;
        }
        /// <summary>
        /// Returns the collection's JsonData as is; the UpdateFolderIcon callback and content type
        /// are handed through for the collection to use.
        /// </summary>
        public JsonData requestFolderThumbnail(int index, int width, int height, int source, SealCsf.CallbackDelegate UpdateFolderIcon, string contentType)
        {
            Common.Logger.E("[ContentViewModel] requestFolderThumbnail");
            return this.contentViewCollection.requestFolderThumbnail(index, width, height, source, UpdateFolderIcon, contentType);
        }
        public void cancelRequestFolderThumb()
        {
            Common.Logger.E("[ContentViewModel] requestFolderThumbnail");
            this.contentViewCollection.cancelRequestFolderThumb();
        }
        public void CancelAllThumbnailRequest()
        {
            contentViewCollection.CancelAllThumbnailRequest();
        }
        public string GetPrepareData()
        {
            return contentViewCollection.GetPrepareData();
        }
        public string GetSortType()
        {
            return contentViewCollection.GetSortType();
        }
        /// <summary>
        /// Each of the twelve counts is filled by the collection in the same parameter order, so
        /// the two signatures must change together.
        /// </summary>
        public void GetEachCount(out int totalCount, out int folderCount, out int upperFolderCount,
            out int imagecount, out int musiccount, out int recordcount, out int scsacount,
            out int uhdcount, out int videocount, out int emptycount, out int video360count, out int image360count)
        {
            contentViewCollection.GetEachCount(out totalCount, out folderCount, out upperFolderCount,
            out imagecount, out musiccount, out recordcount, out scsacount,
            out uhdcount, out videocount, out emptycount, out video360count, out image360count);
        }
        public bool GetSelectStatus(int index)
        {
            return contentViewCollection.GetSelectStatus(index);
        }
        public int GetSelectCount()
        {
            return contentViewCollection.GetSelectCount();
        }
        public void SetItemSelectStatus(int[] itemList)
        {
            contentViewCollection.SetItemSelectStatus(itemList);
        }

        /// <summary>
        /// The number of items selected, as reported by the collection, is logged before it is
        /// returned.
        /// </summary>
        public long SetSelectAllItems(int[] typeList)
        {
            long result = contentViewCollection.SetSelectAllItems(typeList);
            Common.Logger.E("[ContentViewModel] SetSelectAllItems count = " + result);
            return result;
        }
        public void DeSelectAllItems()
        {
            contentViewCollection.DeSelectAllItems();
        }
        public void DeleteItem(SealCsf.CallbackDelegate cbDeleteItem)
        {
            contentViewCollection.DeleteItem(cbDeleteItem);
        }

        /// <summary>
        /// onSendEvent is given to the collection as the progress callback, so send results reach
        /// listeners as "SendEvent" events.
        /// </summary>
        public void Send(string dest)
        {
            contentViewCollection.Send(this.onSendEvent, dest);
        }
        /// <summary>
        /// Republishes each send callback value unchanged.
        /// </summary>
        private void onSendEvent(JsonData value)
        {
            EventMediator.Trigger("SendEvent", value);
        }
        public void SetNavigation(int navi)
        {
            contentViewCollection.SetNavigation(navi);
        }
        /// <summary>
        /// Both the agent and the suspend value are passed through unchanged; their meaning is
        /// decided by the collection.
        /// </summary>
        public void StopSend(int agent, int SuspendValue)
        {
            contentViewCollection.StopSend(agent, SuspendValue);
        }

        internal void requestFolderThumbnail(int index, object updateFolderIcon)
        {
        }

    }

}
