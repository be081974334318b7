/*
 * Delivers a chat utterance to the registered chat-text callback and reports the callback's
 * boolean answer back as an execution result command.
 */
namespace Tizen.Uix.Bixby
{
    internal class ChatTextTask : TaskBase
    {
        public ChatTextTask(ObjectDictionary dict) : base(dict)
        {
        }

        protected override bool RunInternal()
        {
            bool result = false;

            PathRuleClientImpl impl = PathRuleClientImpl.Instance;

            if (impl.ChatTextCallback == null)
            {
                Log.Warn(Configuration.LogTag, "ChatTextCallback is not set !");
                // With no callback, the task returns false without sending any result command.
                return false;
            }

            ObjectDictionary obj = GetData() as ObjectDictionary;
            if (obj != null)
            {
                string utterance = (string)obj["utterance"];
                bool directSend = (bool)obj["directSend"];

                result = impl.ChatTextCallback.OnChatTextReceived(utterance, directSend);
            }

            // Sent even when the data is not an ObjectDictionary; result then stays false and
            // "failure" is reported.
            return PathRuleClientImpl.Instance.SendCommand(new ExecutionResultCommand("esem_chatty_mode_result", result ? "success" : "failure"));
        }
    }
}
