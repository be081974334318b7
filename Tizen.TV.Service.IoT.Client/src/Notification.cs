/*
 * Describes a notification target made of a device id and a NotificationType. It turns that target
 * into the JSON parameter string ClientService takes to register, unregister or query an
 * application for that notification. RegisterApp, UnregisterApp and IsRegistered all build the
 * same parameter through BuildParam and differ only in the ClientService call. Equality and
 * hashing look only at the type, so instances for different devices with the same type compare
 * equal.
 */
using System;

using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.IoT.Client
{
    internal class Notification : IEquatable<Notification>, INotification
    {
        private NotificationType _Type = NotificationType.NONE;
        /// <summary>
        /// This is a lock object of the instance's own, guarding the Type property.
        /// </summary>
        private readonly object Sync;
        private string DeviceId = string.Empty;

        internal Notification(string deviceId, NotificationType type)
        {
            Sync = new object();

            DeviceId = deviceId;
            // Assigning through the property routes the initial value through the same lock as
            // later writes.
            Type = type;
        }

        ~Notification()
        {
            Log.Debug("IOT_CLIENT", "delete Notification" + _Type);
        }

        /// <summary>
        /// Property for notification type
        /// </summary>
        public NotificationType Type
        {
            get
            {
                lock (Sync)
                {
                    return _Type;
                }
            }
            set
            {
                lock (Sync)
                {
                    _Type = value;
                }
            }
        }

        public override int GetHashCode()
        {
            // Hashes only the type, consistent with Equals ignoring DeviceId.
            return _Type.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Notification otherObj = obj as Notification;
            if (otherObj == null)
            {
                return false;
            }

            return Equals(otherObj);
        }

        public bool Equals(Notification other)
        {
            if (other == null)
            {
                return false;
            }

            return _Type.Equals(other._Type);
        }

        /// <summary>
        /// Add app information list capable receiving the notification message 
        /// </summary>
        /// <param name="appId">The application ID to receive notification message</param>
        public void RegisterApp(string appId)
        {
            string param = BuildParam(appId);
            Log.Info("IOT_CLIENT", "RegisterAppForNotification:" + param);

            ClientService.RegisterAppForNotification(param);
        }

        /// <summary>
        /// Remove app information list capable receiving the notification message 
        /// </summary>
        /// <param name="appId">The application ID to receive notification message</param>
        public void UnregisterApp(string appId)
        {
            string param = BuildParam(appId);
            Log.Info("IOT_CLIENT", "UnregisterAppForNotification:" + param);

            ClientService.UnregisterAppForNotification(param);
        }

        /// <summary>
        /// Check where app information exists
        /// </summary>
        /// <param name="appId">The application ID to receive notification message</param>
        /// <returns>true if app information exists</returns>
        public bool IsRegistered(string appId)
        {
            bool exist = false;
            string param = BuildParam(appId);
            Log.Info("IOT_CLIENT", "IsNotificationRegistered:" + param);

            // The result is whatever ClientService assigns to the out parameter.
            ClientService.IsNotificationRegistered(param, out exist);

            return exist;
        }

        private string BuildParam(string appId)
        {
            JObject infoObject = new JObject();

            infoObject.Add("AppId", appId);
            infoObject.Add("DeviceId", DeviceId);
            // Type.ToString() gives the enum member name. For example, appId "a" on device "d"
            // with type NONE builds
            // {"NotificationParam":{"AppId":"a","DeviceId":"d","Type":"NONE"}}.
            infoObject.Add("Type", Type.ToString());

            JObject jsonObject = new JObject();

            jsonObject.Add("NotificationParam", infoObject);

            return jsonObject.ToString();
        }
    }
}
