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
        /// Static, so pending requests from every instance share one key space; the counter is
        /// static too, so keys stay unique across instances.
        /// </summary>
        private static Dictionary<int, RspErrorInfo> restIDDic = new Dictionary<int, RspErrorInfo> { };
        private static int counter = 0;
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
            int key;
            bool added = false;
            lock (restIDDic)
            {
                key = counter;
                counter++;
                // Keeps the key non-negative: after int.MaxValue - 2 it wraps to 0, which
                // matters because negative keys are rejected in the callback.
                counter %= (int.MaxValue - 1);
            }
            try
            {
                Task.Factory.StartNew(() =>
                {
                    UBFLogger.Log("Task start");

                    // The key is taken at call time; exceptions thrown inside the task are
                    // handled by the continuation below.
                    lock (restIDDic)
                    {
                        restIDDic.Add(key, rspInfo);
                    }
                    added = true;
                    int result;
                    // The key travels as the native user data pointer and comes back in
                    // OnCheckNetworkAsyncCallback as the lookup key.
                    result = Interop.Vdcapi.SetIsOnlineAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle(), EvIsOnlineAsyncStateEventCb, (IntPtr)(key));
                    UBFLogger.Log("result = " + result);

                    if (result != (int)ConnectionError.None)
                    {
                        // On a failed start no native callback will come, so the entry is dropped
                        // and the caller gets rspInfo at once with result unchanged from its
                        // input.
                        lock (restIDDic)
                        {
                            restIDDic.Remove(key);
                        }
                        if (OnNetworkResultCallback != null)
                        {
                            OnNetworkResultCallback(rspInfo);
                        }
                    }
                    else
                    {
                        // The key was already advanced at call time.
                    }
                    
                    UBFLogger.Log("Task end");
                }).ContinueWith(t =>
                {
                    UBFLogger.Log("error : " + t.Exception);
                    bool pending = false;
                    if (added)
                    {
                        lock (restIDDic)
                        {
                            pending = restIDDic.Remove(key);
                        }
                    }
                    if ((!added || pending) && OnNetworkResultCallback != null)
                    {
                        OnNetworkResultCallback(rspInfo);
                    }
                }, TaskContinuationOptions.OnlyOnFaulted);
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

                lock (restIDDic)
                {
                    if (keyNum < 0 || !restIDDic.ContainsKey(keyNum))
                    {
                        UBFLogger.Log("Invalid key!!!");
                        return;
                    }

                    rspInfo = restIDDic[keyNum];
                    restIDDic.Remove(keyNum);
                }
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
