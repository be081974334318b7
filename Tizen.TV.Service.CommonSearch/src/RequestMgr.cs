/*
 * Keeps the ids of outstanding search requests so they can be cancelled together. Add appends an
 * id, and Clear cancels each one through SealSearchHelper.Cancel, then empties the list.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.CommonSearch
{
    internal class RequestMgr
    {
        private List<string> reqList;
        private static readonly RequestMgr instance = new RequestMgr();

        public static RequestMgr Instance
        {
            get { return instance; }
        }

        public RequestMgr()
        {
            reqList = new List<string>();
        }

        public void Add(string reqID)
        {
            SearchLogger.Log("add request id: " + reqID);
            reqList.Add(reqID);
        }

        /// <summary>
        /// Add keeps duplicate ids, so such an id is cancelled once per entry; with an empty list
        /// Clear only logs.
        /// </summary>
        public void Clear()
        {
            SearchLogger.Log("clear request list, length: " + reqList.Count);

            if (reqList.Count > 0)
            {
                foreach (string reqID in reqList)
                {
                    SearchLogger.Log("cancel request id: " + reqID);
                    SealSearchHelper.Cancel(reqID);
                }
                reqList.Clear();
            }            
        }
    }
}
