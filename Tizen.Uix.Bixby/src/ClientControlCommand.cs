/*
 * Builds client control commands that change app visibility, touchability or the rule timeout. The
 * private constructor fixes the command name and request id, so instances come only from the three
 * factory methods. Each factory method puts a single key into the content. Sending is refused
 * unless a path rule is running.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tizen.Uix.Bixby
{
    public class ClientControlCommand : CommandBase
    {
        /// <summary>
        /// RequestId is always "1" for these commands; it is not taken from any incoming request.
        /// </summary>
        ClientControlCommand()
        {
            Command = "esem_client_control";
            RequestId = "1";
        }

        /// <summary>
        /// Booleans are sent as the strings "true"/"false", not as JSON booleans.
        /// </summary>
        public static ClientControlCommand SetAppVisible(bool isAppVisible)
        {
            return new ClientControlCommand
            {
                Content = new ClientControlCommandContent
                {
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "appVisible", isAppVisible ? "true" : "false" }
                    }
                }
            };
        }

        public static ClientControlCommand SetAppTouchable(bool isAppTouchable)
        {
            return new ClientControlCommand
            {
                Content = new ClientControlCommandContent
                {
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "appTouchable", isAppTouchable ? "true" : "false" }
                    }
                }
            };
        }

        /// <summary>
        /// Unlike the flags, the timeout is stored as an int and serialises as a JSON number.
        /// </summary>
        public static ClientControlCommand ExtendTimeout(int timeoutSeconds)
        {
            return new ClientControlCommand
            {
                Content = new ClientControlCommandContent
                {
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "pathRuleTimeout", timeoutSeconds }
                    }
                }
            };
        }

        internal override bool OnBeforeSend()
        {
            // Called first so the timing stopwatch is started even when the command is then
            // rejected.
            base.OnBeforeSend();

            if (PathRuleClientImpl.Instance.IsRuleRunning == false)
            {
                Log.Warn(Configuration.LogTag, "client control commands can only be sent while a pathrule is running !");
                return false;
            }

            return true;
        }

        internal class ClientControlCommandContent
        {
            /// <summary>
            /// JsonExtensionData flattens the dictionary into the content object itself, e.g.
            /// SetAppVisible(true) gives content {"appVisible":"true"} rather than a nested
            /// ExtensionData property.
            /// </summary>
            [JsonExtensionData]
            public Dictionary<string, object> ExtensionData { get; set; }
        }
    }
}
