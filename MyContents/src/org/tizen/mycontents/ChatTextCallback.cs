using Tizen.Uix.Bixby;

namespace org.tizen.mycontents
{

    /**
    * @brief : callback function to receive chat text from Bixby chat text event.
    *          If chat text has received by Bixby, this function is called with chat text, "directSend" flag.
    */
    class ChatTextCallback : Tizen.Uix.Bixby.IChatTextCallback
    {
        /**
         * @brief : Implement in your agent. If you use ChatText event in VuiInteractionEvent.
         */
        public bool OnChatTextReceived(string chatText, bool directSend)
        {
            // Every chat text is accepted the same way: the text and the directSend flag are not
            // read, and true is always returned.
            return true;
        }
    }
}
