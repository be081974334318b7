using System;
using Newtonsoft.Json;

namespace SmartView
{
    /// <summary>
    /// Received channel message. The constants are the JSON field and method names used on the
    /// wire.
    /// </summary>
    public class Message
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();

        #region public properties
        public const string TARGET_BROADCAST = "broadcast";
        public const string TARGET_ALL = "all";
        public const string TARGET_HOST = "host";

        public const string MEHOD_APPLICATION_GET = "ms.application.get";
        public const string MEHOD_APPLICATION_START = "ms.application.start";
        public const string MEHOD_APPLICATION_STOP = "ms.application.stop";
        public const string MEHOD_APPLICATION_Install = "ms.application.install";

        public const string MEHOD_WEB_APPLICATION_GET = "ms.webapplication.get";
        public const string MEHOD_WEB_APPLICATION_START = "ms.webapplication.start";
        public const string MEHOD_WEB_APPLICATION_STOP = "ms.webapplication.stop";

        public const string METHOD_Emit = "ms.channel.emit";

        /// <summary>
        /// PROPERTY_meSSAGE_ID and PROPERTY_ID are both "id".
        /// </summary>
        public const string PROPERTY_meSSAGE_ID = "id";
        public const string PROPERTY_METHOD = "method";
        public const string PROPERTY_PARAMS = "params";
        public const string PROPERTY_EVENT = "event";

        public const string PROPERTY_DATA = "data";
        public const string PROPERTY_TO = "to";

        public const string PROPERTY_meSSAGE = "message";

        public const string PROPERTY_ID = "id";
        public const string PROPERTY_CLIENTS = "clients";
        public const string PROPERTY_FROM = "from";
        public const string PROPERTY_OS = "os";
        public const string PROPERTY_LIBRARY = "library";
        public const string PROPERTY_VERSION = "version";
        public const string PROPERTY_MOD_NUMBER = "modelNumber";
        public const string PROPERTY_URL = "url";

        private const string PROPERTY_ARGS = "args";
        public const string PROPERTY_RESULT = "result";
        public const string PROPERTY_ERROR = "error";

        private const string PROPERTY_APP_NAme = "appName";
        #endregion

        #region private properties
        private const string LogTag = "smartviewsdk-api";
        private Channel channel;
        /// <summary>
        /// This holds the binary attachment. It has no accessor, and it is null for messages with
        /// no binary part.
        /// </summary>
        private byte[] payload;
        #endregion

        #region public properties
        /// <summary>
        /// 
        /// The name of the event
        /// 
        /// </summary>
        public string EventName
        {
            get;
        }

        /// <summary>
        /// 
        /// The data sent by the sender client. This can have any data type (integer, string, double, object, etc.) based on the sender client.
        /// 
        /// </summary>
        public object Data
        {
            get;
        }

        /// <summary>
        /// 
        /// The client object that sent the message.
        /// 
        /// </summary>
        public Client From
        {
            get;
        }
        #endregion

        /// <summary>
        /// 
        /// Message Constructor
        /// 
        /// \param channel The client which sent this message.
        /// \param eventName name of the event.
        /// \param data data sent by the sender client.
        /// \param from client object that sent the message.
        /// \param payload binary data. NULL for Web Protocol.
        /// 
        /// </summary>
        public Message(Channel channel, string eventName, object data, Client from, byte[] payload)
        {
            try
            {
                // Fields are set only after the privilege check passes. A denied caller gets the
                // wrapped "Access Denied" exception.
                privTest.PrivilegeChecker();
                this.channel = channel;
                this.EventName = eventName;
                this.Data = data;
                this.From = from;
                this.payload = payload;
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }
    }
}
