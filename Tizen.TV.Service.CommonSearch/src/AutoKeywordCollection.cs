/*
 * Turns autocomplete keyword responses into a shared collection and tells the UI when the keywords
 * are ready or when the server reported an error. Parse first drops a reply whose echoed sentence
 * differs from the current input keyword. It then clears earlier results and walks data, rsp and
 * completions, adding each completion text both as a model and to preAutokeywords. Success and
 * error notices go through EventMediator in a continuation scheduled on the UI task scheduler,
 * which runs after a background task that only logs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using Tizen.TV.Service.CommonSearch;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CommonSearch
{
    class AutoKeywordCollection : BaseCollection
    {
        /// <summary>
        /// Created eagerly and handed out through Instance.
        /// </summary>
        private static readonly AutoKeywordCollection instance = new AutoKeywordCollection();

        /// <summary>
        /// Plain keyword strings from the latest accepted reply, in server order. They are cleared
        /// together with the base collection each time a reply is accepted.
        /// </summary>
        public List<object> preAutokeywords = new List<object>();

        public static AutoKeywordCollection Instance
        {
            get
            {
                return instance;
            }
        }

        public AutoKeywordCollection()
        {
        }

        /// <summary>
        /// The trigger runs in a continuation on the UI scheduler, so popup listeners are called
        /// from the UI side with status as the event argument.
        /// </summary>
        private void SendServerErrorEvent(string status)
        {
            Task.Factory.StartNew(() =>
            {
                SearchLogger.Log("parse data finish");
            }).ContinueWith(t =>
            {
                EventMediator.Trigger(CommonDefine.Event.SHOW_SERVER_ERROR_POPUP, status);

            }, Tizen.TV.Service.SAF.UITaskSchedulerService.Instance.GetUITaskScheduler());
        }

        private void SendSuccessEvent()
        {
            Task.Factory.StartNew(() =>
            {
                SearchLogger.Log("parse data finish");
            }).ContinueWith(t =>
            {
                SearchLogger.Log("trigger event to show keywords");
                EventMediator.Trigger(CommonDefine.Event.SHOW_AUTO_KEYWORDS, null);

            }, Tizen.TV.Service.SAF.UITaskSchedulerService.Instance.GetUITaskScheduler());
        }

        /// <summary>
        /// Returns true and raises the error popup only when a status field exists and is not 200.
        /// A missing status counts as no error.
        /// </summary>
        private bool HasServerNetworkError(LitJson.JsonData restValue)
        {
            LitJson.JsonData resultStatus = restValue.GetValue("status");
            if (resultStatus != null)
            {
                if ((int)resultStatus != 200)
                {
                    SearchLogger.Log("status error[" + resultStatus + "]");
                    SendServerErrorEvent(resultStatus.ToString());
                    return true;
                }
            }
            return false;
        }

        public override void Parse(LitJson.JsonData restValue)
        {
            SearchLogger.Log("in");

            //check by user data
            if (restValue["userData"] != null && restValue["userData"]["sentence"] != null)
            {
                string serverSentence = restValue["userData"]["sentence"].ToString();
                SearchLogger.Log("current inputKeyword [" + inputKeyword + "]");
                SearchLogger.Log("server inputKeyword [" + serverSentence + "]");
                // A stale reply for an earlier input is dropped before anything is cleared, so the
                // keywords shown still belong to the latest query.
                if (serverSentence != inputKeyword)
                {
                    return;
                }
            }
            else
            {
                SearchLogger.Log("search helper didn't return userdata for us , need check by search helper");
            }

            // Clearing happens as soon as a reply is accepted, even if it then turns out to be an
            // error, so an error reply leaves the list empty.
            ClearAll();
            preAutokeywords.Clear();

            LitJson.JsonData dataResult = restValue.GetValue("data");
            if (dataResult == null)
            {
                SearchLogger.Log("data error");
                HasServerNetworkError(restValue);
                return;
            }

            LitJson.JsonData rspResult = dataResult.GetValue("rsp");
            if (rspResult == null)
            {
                SearchLogger.Log("rsp error");
                HasServerNetworkError(restValue);
                return;
            }
            // A "fail" stat sends the err code as the popup status. Without a code, the reply is
            // dropped with no event.
            if (rspResult["stat"] != null && (rspResult["stat"].ToString() == "fail"))
            {
                if (rspResult["err"] != null && rspResult["err"]["code"] != null)
                    SendServerErrorEvent(rspResult["err"]["code"].ToString());
                return;
            }

            // This is checked after the data and rsp checks, so a non-200 status still stops
            // parsing even when rsp is well formed and not "fail".
            if (HasServerNetworkError(restValue))
            {
                return;
            }

            LitJson.JsonData completions = rspResult.GetValue("completions");
            if (completions == null || !completions.IsArray)
            {
                SearchLogger.Log("completions error");
                return;
            }

            // Entries without a completion field are skipped, so the collection can hold fewer
            // items than the array.
            foreach (LitJson.JsonData completion in completions)
            {
                if (completion.GetValue("completion") != null)
                {
                    string autoKeyword = completion.GetValue("completion").ToString();
                    AddModel(autoKeyword);
                    preAutokeywords.Add(autoKeyword);
                }
            }

            // Success is sent even when no completion was added.
            SendSuccessEvent();
        }
    }
}
