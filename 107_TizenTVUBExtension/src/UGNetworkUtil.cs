using System;
using System.Collections.Generic;
using Tizen.Network.Connection;
using System.Threading.Tasks;

namespace Tizen.TV.UB.Extension
{
	/// <summary>
	/// Starts online checks on a worker task and hands each RspErrorInfo back through the
	/// registered callback, with its result filled in when the native check answers.
	/// </summary>
	public class UGNetworkUtil
    {
        public delegate void NetworkResultCallback(object result);
        private Interop.Vdcapi.IsOnlineAsyncStateChangedCallback EvIsOnlineAsyncStateEventCb;
        /// <summary>
        /// Static, so pending requests from every instance share one key space while each instance
        /// keeps its own counter; two instances can collide on the same key.
        /// </summary>
        private static Dictionary<int, RspErrorInfo> restIDDic = new Dictionary<int, RspErrorInfo> { };
        private int counter = 0;
        private string tagName = "";

        private NetworkResultCallback OnNetworkResultCallback = null;

        public UGNetworkUtil(string tag = "")
        {
            UBFLogger.Log("tag = " + tag);
            tagName = tag;
            // Keeping the delegate in a field holds it alive while native code still has it as a
            // function pointer; passing a temporary could let it be collected before the callback
            // fires.
            EvIsOnlineAsyncStateEventCb = OnCheckNetworkAsyncCallback;
        }

        /// <summary>
        /// Register callback function considering check internet connection result
        /// </summary>
        /// <param name="callback">callback function instance member.</param>
        public void RegistCallback(NetworkResultCallback callback)
        {
            UBFLogger.Log("this.tagName = " + tagName);
            OnNetworkResultCallback = callback;
        }

        /// <summary>
        /// Check internet connection asynchronously.
        /// </summary>
        /// <param name="rspInfo">response information whose restId is defined by contents side</param>
        public void CheckNetworkAsync(RspErrorInfo rspInfo)
        {
            UBFLogger.Log("this.tagName" + tagName + ", counter = " + counter + ", restId = " + rspInfo.restId);
            try
            {
                Task.Factory.StartNew(() =>
                {
                    UBFLogger.Log("Task start");

                    // The key is read inside the task, so it is the counter value at task run
                    // time, not at call time; Add throws on a duplicate key, and the outer catch
                    // does not see exceptions thrown inside the task.
                    restIDDic.Add(counter, rspInfo);
                    int result;
                    // The counter travels as the native user data pointer and comes back in
                    // OnCheckNetworkAsyncCallback as the lookup key.
                    result = Interop.Vdcapi.SetIsOnlineAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle(), EvIsOnlineAsyncStateEventCb, (IntPtr)(counter));
                    UBFLogger.Log("result = " + result);

                    if (result != (int)ConnectionError.None)
                    {
                        // On a failed start no native callback will come, so the entry is dropped
                        // and the caller gets rspInfo at once with result unchanged from its
                        // input.
                        restIDDic.Remove(counter);
                        if (OnNetworkResultCallback != null)
                        {
                            OnNetworkResultCallback(rspInfo);
                        }
                    }
                    else
                    {
                        counter++;
                        // Keeps the key non-negative: after int.MaxValue - 2 it wraps to 0, which
                        // matters because negative keys are rejected in the callback.
                        counter %= (int.MaxValue - 1);
                    }
                    
                    UBFLogger.Log("Task end");
                });
            }
            catch (Exception e)
            {
                UBFLogger.Log("error : " + e);
            }
        }

        /// <summary>
        /// Runs on whatever thread the native library uses. The entry is removed before the caller
        /// is notified, so each key reports at most once.
        /// </summary>
        private void OnCheckNetworkAsyncCallback(int result, IntPtr userData)
        {
            UBFLogger.Log("this.tagName" + tagName + ", result : " + result);

            try
            {
                int keyNum = -1;
                RspErrorInfo rspInfo;

                // Narrows the pointer back to the int key given at registration; unknown or
                // negative keys are logged and ignored.
                keyNum = (Int32)userData;
                UBFLogger.Log("keyNum : " + keyNum);

                if (keyNum < 0 || !restIDDic.ContainsKey(keyNum))
                {
                    UBFLogger.Log("Invalid key!!!");
                    return;
                }

                rspInfo = restIDDic[keyNum];
                restIDDic.Remove(keyNum);
                UBFLogger.Log("restId : " + rspInfo.restId);

                // RspErrorInfo is a struct, so this sets the local copy passed to the callback,
                // not the stored entry, which is already removed.
                rspInfo.result = result;

                if (OnNetworkResultCallback != null)
                {
                    OnNetworkResultCallback(rspInfo);
                }
            }
            catch (Exception e)
            {
                UBFLogger.Log("error : " + e);
            }

            UBFLogger.Log("OnCheckNetworkAsyncCallback end");
        }
    }
}
