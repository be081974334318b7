using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SmartView
{
    public class Client
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();

        private const string LogTag = "smartviewsdk-api";
        private const string ID_KEY = "id";
        private const string IS_HOST_KEY = "isHost";
        private const string CONNECT_TIME_KEY = "connectTime";
        private const string ATTRIBUTES_KEY = "attributes";

        /// <summary>
        /// 
        /// The channel which the client joined
        /// 
        /// </summary>
        public Channel Channel
        {
            get;
        }

        /// <summary>
        /// 
        /// The client's unique identifier within the channel
        /// 
        /// </summary>
        public string Id
        {
            get;
        }

        /// <summary>
        /// 
        /// Whether the client is the host in the channel
        /// 
        /// </summary>
        public bool Host
        {
            get;
        }

        /// <summary>
        /// 
        /// The time when client joined the channel
        /// 
        /// </summary>
        public long ConnectTime
        {
            get;
        }

        /// <summary>
        /// 
        /// The client's attributes
        /// 
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            get;
        }

        /// <summary>
        /// 
        /// Client factory method. Create Client object with parameters.
        /// 
        /// \param channel The channel object which the client joined.
        /// \param data The connected client's information.
        /// 
        /// \return Client object
        /// 
        /// </summary>
        public static Client Create(Channel channel, Dictionary<string, object> data)
        {
            // The four keys ID_KEY, IS_HOST_KEY, CONNECT_TIME_KEY and ATTRIBUTES_KEY must all be
            // present, or the indexer throws KeyNotFoundException. The values must already have
            // these exact runtime types: connectTime must be a boxed long, because a boxed int
            // fails the unboxing cast.
            string Id = (string)data[ID_KEY];
            bool Host = (bool)data[IS_HOST_KEY];
            long ConnectTime = (long)data[CONNECT_TIME_KEY];
            // The attributes value is turned back into text and parsed again as JSON. This works
            // when it is a JSON object such as a Newtonsoft JObject, whose ToString gives JSON. A
            // plain CLR dictionary would give its type name instead, and parsing would fail.
            Dictionary<string, string> Attributes = JsonConvert.DeserializeObject<Dictionary<string, string>>(data[ATTRIBUTES_KEY].ToString());

            // Create runs no privilege check itself. The private constructor runs it, so a denied
            // caller gets the "Access Denied" exception only after all four lookups have
            // succeeded.
            return new Client(channel, Id, Host, ConnectTime, Attributes);
        }

        private Client(Channel channel, string id, bool host, long time, Dictionary<string, string> attributes)
        {
            try
            {
                // The check runs before any property is assigned. If access is denied, the
                // MethodAccessException is wrapped in a plain Exception, so callers see a general
                // "Access Denied" error with the original as its inner exception.
                privTest.PrivilegeChecker();
                this.Channel = channel;
                this.Id = id;
                this.Host = host;
                this.ConnectTime = time;
                this.Attributes = attributes;
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }

        /// <summary>
        /// 
        /// To string.
        /// 
        /// \return descriptions about client
        /// 
        /// </summary>
        public override string ToString()
        {
            // Attributes and Channel are left out of the text.
            return "Client id: " + this.Id + "\nis host: " + this.Host.ToString() + "\nConnect time: " + this.ConnectTime;
        }
    }
}
