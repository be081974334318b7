/*
 * Reports a selected search result to another app as a recent-search entry over a Tizen message
 * port. Each public Send method builds a Bundle for one result type: a type_new tag, poster,
 * title, the current input keyword from FullSearchCollection, a launch-source label and, when
 * FullSearchCollection holds a post body, its JSON. SendWebMsg sends only the type, url and name.
 * SendMsg logs the items, creates the local port on first use, and sends to the "firstscreenPort"
 * of the app named by GetEdenAppName. Failures are logged and swallowed, so callers get no result.
 */
using LitJson;
using Tizen.TV.Service.CommonSearch.Constant;
using Tizen.TV.Service.CommonSearch.SearchModel;
using Tizen.TV.Service.CommonSearch.Utility;
using Tizen.Applications;
using Tizen.Applications.Messages;
using System;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Service.CommonSearch
{
    internal class RecentSearch
    {
        private static readonly RecentSearch instance = new RecentSearch();

        public static RecentSearch Instance
        {
            get { return instance; }
        }

        public RecentSearch(){}

        /// <summary>
        /// Created lazily by SendMsg on the first send and reused for every later message.
        /// </summary>
        private MessagePort messagePort;

        public void SendAppMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "app");
            message.AddItem("poster", model.imagePath);
            message.AddItem("title", model.title);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            // app_id is read from the model only when it is an AppsModel; for any other model the
            // value passed is null.
            AppsModel appModel = model as AppsModel;
            message.AddItem("app_id", appModel?.appID);

            // post_body is optional: when postBody is null the key is left out rather than sent
            // empty.
            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }

            SendMsg(message);
        }

        public void SendPooqMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "cpvod");
            message.AddItem("poster", model.imagePath);
            message.AddItem("title", model.title);
            // The model's type goes into appname.
            message.AddItem("appname", model.type);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }

            SendMsg(message);
        }

        /// <summary>
        /// Builds the same cpvod bundle as SendPooqMsg.
        /// </summary>
        public void SendCnvodMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "cpvod");
            message.AddItem("poster", model.imagePath);
            message.AddItem("title", model.title);
            message.AddItem("appname", model.type);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }
            
            SendMsg(message);
        }

        public void SendYoutubeMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "youtube");
            message.AddItem("poster", model.imagePath);
            message.AddItem("title", model.title);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }

            SendMsg(message);
        }

        /// <summary>
        /// Adds adult_flag but, unlike SendMntMsg, keeps the real poster even when the flag is set.
        /// </summary>
        public void SendChannelMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "channel");
            message.AddItem("poster", model.imagePath);
            message.AddItem("adult_flag", model.hasAdultFlag.ToString());
            message.AddItem("title", model.title);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }

            SendMsg(message);
        }

        public void SendVcMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "tvplus");
            message.AddItem("poster", model.imagePath);
            message.AddItem("title", model.title);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }

            SendMsg(message);
        }

        /// <summary>
        /// Builds the same tvplus bundle as SendVcMsg.
        /// </summary>
        public void SendVcTvodMsg(BaseModel model, JsonData tvodParam)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "tvplus");
            message.AddItem("poster", model.imagePath);
            message.AddItem("title", model.title);
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if (FullSearchCollection.Instance.postBody != null)
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }

            SendMsg(message);
        }

        public void SendMntMsg(BaseModel model)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "umd_ub");

            // For adult content the poster is replaced by the "search_default_lock" name, so the
            // real image path is not sent.
            if(model.hasAdultFlag == true)
            {
                message.AddItem("poster", "search_default_lock");
            }
            else
            {
                message.AddItem("poster", model.imagePath);
            }
            message.AddItem("title", model.title);
            message.AddItem("content", model.type);
            message.AddItem("adult_flag", model.hasAdultFlag.ToString());
            message.AddItem("keyword", FullSearchCollection.Instance.inputKeyword);
            message.AddItem("from", GetLaunchFromInfo());

            if(FullSearchCollection.Instance.postBody != null )
            {
                message.AddItem("post_body", JsonHelper.Convert2Json(FullSearchCollection.Instance.postBody));
            }            

            SendMsg(message);
        }
        /// <summary>
        /// Sends only type, url and name: no keyword, launch source or post body.
        /// </summary>
        public void SendWebMsg(BaseModel model, String url)
        {
            SearchLogger.Log("-----");

            Bundle message = new Bundle();

            message.AddItem("type_new", "web");
            message.AddItem("url", url);
            message.AddItem("name", model.title);

            SendMsg(message);
        }
        /// <summary>
        /// Only logs how many items arrived; incoming messages are otherwise ignored.
        /// </summary>
        private void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
        {
            SearchLogger.Log("-----e.Message.Count[" + e.Message.Count + "]");
        }

        /// <summary>
        /// Opens a local port named "searchPort" and subscribes MessageReceivedCallback. SendMsg
        /// calls this only while messagePort is null, so the handler is attached once.
        /// </summary>
        private void CreateMessagePort()
        {
            messagePort = new MessagePort("searchPort", false);

            if (messagePort == null)
            {
                SearchLogger.Log(" new MessagePort, messagePort == nul, return !!!!");
                return;
            }
            messagePort.MessageReceived += MessageReceivedCallback;
        }

        /// <summary>
        /// Every item is logged first, and an item that reads back as null ends the call with
        /// nothing sent. Only after that is the port created if needed and the message sent. Any
        /// exception from these steps is caught and logged here.
        /// </summary>
        private void SendMsg(Bundle message)
        {
            SearchLogger.Log("-----");

            try
            {
                SearchLogger.Log("-----[MessagePort]send message[***** START *****]-----");

                foreach (string key in message.Keys)
                {
                    if (message.GetItem(key) != null)
                    {
                        SearchLogger.Log("-----[MessagePort]send message[" + key + "]: " + message.GetItem(key).ToString());
                    }
                    else
                    {
                        SearchLogger.Log("message.GetItem(key) == null, return");
                        return;
                    }
                }

                SearchLogger.Log("-----[MessagePort]send message[***** END *****]-----");

                if (messagePort == null)
                {
                    CreateMessagePort();
                }

                if (messagePort == null)
                {
                    SearchLogger.Log("-----[MessagePort]message port create error");
                    return;
                }

                // Listen and StopListening bracket each Send, with StopListening in finally, so
                // the local port listens only while a message goes out and each send starts from a
                // stopped port even after Send throws.
                messagePort.Listen();
                try
                {
                    SearchLogger.Log("-----[MessagePort]messagePort.PortName[" + messagePort.PortName + "],  messagePort.Listening[" + messagePort.Listening + "]");
                    messagePort.Send(message, TVStatusGetter.Instance.GetEdenAppName(), "firstscreenPort");
                }
                finally
                {
                    messagePort.StopListening();
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log("-----error [" + e.Message + "]");
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// Maps MainView's enterPoint to a label: "bixby_search" and "voice" each get their own
        /// label, and any other value, null included, gives "IME".
        /// </summary>
        private string GetLaunchFromInfo()
        {
            string from = "IME";

            if (MainView.mainViewData.enterPoint == "bixby_search")
            {
                from = "Bixby";
            }
            else if(MainView.mainViewData.enterPoint == "voice")
            {
                from = "SVoice";
            }

            return from;
        }
    }
}
