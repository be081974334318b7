/*
 * Wraps one ContentViewCollection for the UI. Assigning RequestListOption raises PropertyChanged,
 * and ChangeContent answers every such event by starting a new list request with the stored
 * option. When the collection reports its data ready, the count is rebroadcast as the
 * "MusicPlayerDataReady" event. The remaining public methods pass straight through to the
 * collection.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.Log;
using Tizen.System;
using Tizen.TV.Service.SAF;
using LitJson;

using System.Threading;
using MyContentWidget;

namespace org.tizen.musicplayer
{
    class ContentViewModel : ModelBase
    {
        private ContentViewCollection contentViewCollection;
        private RequestOption requestOption;

        public ContentViewModel() {
            Logger.E("New ContentViewModel");
            contentViewCollection = new ContentViewCollection();
            // Must be bound before any request, or the first data-ready notification has no
            // receiver.
            contentViewCollection.BindDataReadyCommand(dataReady);
            requestOption = new RequestOption();

            Logger.E("Binding update command");
            // Any property change, not only RequestListOption, restarts the list request.
            PropertyChanged += ChangeContent;
        }

        /// <summary>
        /// Runs from the collection's task-completion callback. Exceptions thrown by event
        /// subscribers are caught and logged so they do not escape into that callback.
        /// </summary>
        private void dataReady(int count) {
            Logger.E("[ContentViewModel]dataReady count: " + count);
            try {
                EventMediator.Trigger("MusicPlayerDataReady", count);

            } catch(Exception e) {
                Logger.E("dataReady MUSICPLAYER_DATA_READY e:" + e.Message);
            }
        }

        public RequestOption RequestListOption {
            get {
                return requestOption;
            }
            set {
                requestOption = value;
                Logger.E("will set content to ContentModel, and to trigger propertychanged event");
                SetProperty (ref requestOption, value, "RequestListOption");
            }
        }

        public ContentBaseModel GetItem(int index) {
            Logger.I("ContentViewModel  GetItem");
            return contentViewCollection.GetItem(index);
        }

        public int GetPageIndex(string contentid) {
            return contentViewCollection.GetPageIndex(contentid);
        }

        public void SetItemValue(int index, int value) {
            contentViewCollection.SetItemValue(index, value);
        }

        public void setUsbLaunchItem(JsonData param){
            contentViewCollection.setUsbLaunchItem (param);
        }

        public List<Object> GetDataList() {
            return contentViewCollection.GetContentDataList();
        }

        /// <summary>
        /// Ignores sender and arg and always reloads using the current requestOption.
        /// </summary>
        public void ChangeContent( object sender, PropertyChangedEventArgs arg )
        {
            Logger.E( "ChangeContent" );
            Logger.E("ChangeContent ScanPath:" + requestOption.param_scan_path);
            Logger.E("ChangeContent thread id:" + Thread.CurrentThread.ManagedThreadId);
            requestList();
        }

        /// <summary>
        /// Returns false when the collection is missing or the request throws. ChangeContent
        /// discards the result.
        /// </summary>
        private bool requestList()
        {
            Logger.E("Content View Model requestList");
            Logger.E("ChangeContent requestList thread id:" + Thread.CurrentThread.ManagedThreadId);
            bool requestSucess = false;
            try {
                if(contentViewCollection != null) {
                    requestSucess = contentViewCollection.requestList(requestOption);
                } else {
                    Logger.E("Content View Model requestList contentViewCollection == null");
                }
            } catch(System.Exception e) {
                Logger.E("requestList error: " + e.Message);
            }
            return requestSucess;
        }

        /// <summary>
        /// Always returns false and ignores the collection's result; the thumbnail outcome arrives
        /// through the "MusicPlayerThumbnailDone" event.
        /// </summary>
        public bool requestThumbnail(int index, int width, int heigh, string savePath, int source) {
            contentViewCollection.requestThumbnail (index, width, heigh, savePath, source);
            return false;
        }
    }
}
