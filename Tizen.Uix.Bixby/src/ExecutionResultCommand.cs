using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Command class used to send execution result into Bixby system
    /// </summary>
    internal class ExecutionResultCommand : CommandBase
    {
        /// <summary>
        /// Command class constructor.
        /// </summary>
        internal ExecutionResultCommand(string command)
        {
            // Result stays null, and the payload can be supplied through AddExtensionData.
            Command = command;
            Content = new ExecutionResultContent();
        }

        /// <summary>
        /// Command class constructor.
        /// </summary>
        internal ExecutionResultCommand(string command, string result)
        {
            Command = command;
            Content = new ExecutionResultContent
            {
                Result = result
            };
        }

        /// <summary>
        /// Add additional result.
        /// </summary>
        internal void AddExtensionData(string name, object extraResult)
        {
            // If Content has been replaced by another type, this call does nothing. The dictionary
            // is created on first use, and a repeated name overwrites the earlier value.
            ExecutionResultContent content = Content as ExecutionResultContent;
            if (content != null)
            {
                if (content.ExtensionData == null)
                {
                    content.ExtensionData = new Dictionary<string, object>();
                }
                content.ExtensionData[name] = extraResult;
            }
        }

        /// <summary>
        /// Extension entries are written as properties beside "result", e.g.
        /// {"result":"success","x":1}.
        /// </summary>
        internal class ExecutionResultContent
        {
            /// <summary>
            /// json key attribute(result)
            /// </summary>
            [JsonProperty("result")]
            public string Result;

            /// <summary>
            /// Additional extra results
            /// </summary>
            [JsonExtensionData]
            public Dictionary<string, object> ExtensionData { get; set; }
        }
    }
}
