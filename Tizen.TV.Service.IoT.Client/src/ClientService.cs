/*
 * Wraps the native LibIoTClient calls as static methods. When a native call returns false, the
 * method throws a ClientException naming the call and, where one is given, the argument string.
 * Out-parameters pass straight through to the caller. Event callback delegates go into the shared
 * static callbackRef map, paired with their native function pointers, from subscription until
 * unsubscription. This keeps each registered delegate referenced for as long as it is subscribed.
 * DeinitClient, UnsubscribeClientEvent and Unsubscribe do not check the native result.
 */
using System;
using System.Collections.Concurrent;
using Interop;
using Tizen.TV.Security;

namespace Tizen.TV.Service.IoT.Client
{
    internal class ClientService
    {
        /// <summary>
        /// Keyed by the subscribed delegate; the value pairs that same delegate with the function
        /// pointer marshalled for it. It is static and concurrent, so every caller in the process
        /// shares one map. Entries are added only by SubscribeClientEvent, and removed by
        /// UnsubscribeClientEvent or by a failed native subscribe.
        /// </summary>
        public static ConcurrentDictionary<LibIoTClient.EventCallback, Tuple<LibIoTClient.EventCallback, IntPtr>>
            callbackRef = new ConcurrentDictionary<LibIoTClient.EventCallback, Tuple<LibIoTClient.EventCallback, IntPtr>>();

        /* Client related */
        public static void InitClient()
        {
            // IoTClient.Init calls this before SubscribeClientEvent, so a failed init throws
            // before any callback is registered.
            if (!LibIoTClient.InitClient())
            {
                throw new ClientException("Fail to LibIoTClient.InitClient");
            }
        }
        public static void DeinitClient()
        {
            // The native result is ignored, so teardown from this method cannot report a native
            // failure.
            LibIoTClient.DeinitClient();
        }

        public static void GetClientInfo(out string client_info)
        {
            if (!LibIoTClient.GetClientInfo(out client_info))
            {
                throw new ClientException("Fail to LibIoTClient.GetClientInfo");
            }
        }

        public static void GetConnectionStatus(out bool is_connected)
        {
            if (!LibIoTClient.GetConnectionStatus(out is_connected))
            {
                throw new ClientException("Fail to LibIoTClient.GetConnectionStatus");
            }
        }

        public static void GetClientStatus(out ClientStatus clientStatus)
        {
            // The initial 0 is always overwritten by the out-parameter, and it is only used when
            // the native call succeeds.
            int status = 0;
            if (!LibIoTClient.GetClientStatus(out status))
            {
                throw new ClientException("Fail to LibIoTClient.GetConnectionStatus");
            }

            // The cast does no range check, so a native integer with no matching ClientStatus
            // member is returned as an unnamed enum value.
            clientStatus = (ClientStatus)status;
        }

        public static void GetValue(string properties, out string value)
        {
            if (!LibIoTClient.GetValue(properties, out value))
            {
                throw new ClientException("Fail to LibIoTClient.GetValue: " + properties);
            }
        }

        public static void RequestValueRefresh(string properties)
        {
            if (!LibIoTClient.RequestValue(properties))
            {
                throw new ClientException("Fail to LibIoTClient.RequestValue: " + properties);
            }
        }

        public static void SetValue(string properties)
        {
            if (!LibIoTClient.SetValue(properties))
            {
                throw new ClientException("Fail to LibIoTClient.SetValue: " + properties);
            }
        }

        public static void GetUiMeta(string mnmn, string vid, out string ui_meta)
        {
            if (!LibIoTClient.GetUiMeta(mnmn, vid, out ui_meta))
            {
                throw new ClientException("Fail to LibIoTClient.GetUiMeta: " + mnmn + " : " + vid);
            }
        }

        public static void RequestAccessoryList()
        {
            if (!LibIoTClient.RequestAccessoryList())
            {
                throw new ClientException("Fail to LibIoTClient.GetAccessoryList");
            }
        }

        public static void GetConnectedSsoUid(out string uid)
        {
            if (!LibIoTClient.GetConnectedSsoUid(out uid))
            {
                throw new ClientException("Fail to LibIoTClient.GetConnectedSsoUid");
            }
        }

        public static void SetAppLaunchCondition(string applaunchdata)
        {
            if (!LibIoTClient.SetAppLaunchCondition(applaunchdata))
            {
                throw new ClientException("Fail to LibIoTClient.SetAppLaunchCondition");
            }
        }

        public static void UnsetAppLaunchCondition(string applaunchdata)
        {
            if (!LibIoTClient.SetAppLaunchCondition(applaunchdata))
            {
                throw new ClientException("Fail to LibIoTClient.UnsetAppLaunchCondition");
            }
        }

        /* Event related */

        public static void SubscribeClientEvent(LibIoTClient.EventCallback cb, IntPtr user_data)
        {
            // The delegate is registered before the native subscribe, so subscribing the same
            // delegate twice fails here first; if the native call then fails, the entry is removed
            // from the map.
            if (!callbackRef.TryAdd(cb, new Tuple<LibIoTClient.EventCallback, IntPtr>(cb, global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(cb))))
            {
                throw new ClientException("Fail to LibIoTClient.SubscribeClientEvent");
            }

            // user_data is handed to the native layer unchanged. On failure the map entry is
            // removed, so a later retry with the same delegate can pass TryAdd again.
            if (!LibIoTClient.SubscribeClientEvent(cb, user_data))
            {
                Tuple<LibIoTClient.EventCallback, IntPtr> tv;
                callbackRef.TryRemove(cb, out tv);
                throw new ClientException("Fail to LibIoTClient.SubscribeClientEvent");
            }
        }

        public static void UnsubscribeClientEvent(LibIoTClient.EventCallback cb)
        {
            // Native unsubscribe runs first and its result is ignored. The map entry is then
            // dropped. A delegate that was never subscribed only reaches the native call and
            // leaves the map as it was.
            LibIoTClient.UnsubscribeClientEvent(cb);

            if (callbackRef.ContainsKey(cb))
            {
                Tuple<LibIoTClient.EventCallback, IntPtr> tv;
                callbackRef.TryRemove(cb, out tv);
            }
        }

        public static void Subscribe(string subscribe_info)
        {
            if (!LibIoTClient.Subscribe(subscribe_info))
            {
                throw new ClientException("Fail to LibIoTClient.Subscribe: " + subscribe_info);
            }
        }

        public static void Unsubscribe(string subscribe_info)
        {
            /**
             *  return value ignore for device unplugged situation where ClientSDK library has been detached
             *   - it no needs to unsubscribe event internally. 
             */
            LibIoTClient.Unsubscribe(subscribe_info);
        }

        /* Notification related */
        public static void RegisterAppForNotification(string noti_param)
        {
            if (!LibIoTClient.RegisterAppForNotification(noti_param))
            {
                throw new ClientException("Fail to LibIoTClient.RegisterAppForNotification: " + noti_param);
            }
        }

        public static void UnregisterAppForNotification(string noti_param)
        {
            if (!LibIoTClient.UnregisterAppForNotification(noti_param))
            {
                throw new ClientException("Fail to LibIoTClient.UnregisterAppForNotification: " + noti_param);
            }
        }

        /// <summary>
        /// isRegistered is only returned to the caller when the native query succeeds; otherwise
        /// the exception replaces it.
        /// </summary>
        public static void IsNotificationRegistered(string noti_param, out bool isRegistered)
        {
            if (!LibIoTClient.IsNotificationRegistered(noti_param, out isRegistered))
            {
                throw new ClientException("Fail to LibIoTClient.IsNotificationRegistered: " + noti_param);
            }
        }

    }
}
