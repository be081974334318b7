using Tizen.Uix.Bixby;
using System.Collections.Generic;

namespace org.tizen.mycontents
{
    /**
    * @brief : callback function receive agent's next input state from Bixby.
    *          If you define n-sequence in capsule, this function is called at last state of current Id.
    */
    class MultiPathRuleCallback : Tizen.Uix.Bixby.IMultiPathRuleCallback
    {
        /**
         * @brief : Implement in your application. Bixby call this function if you use multi path event in VuiInteractionEvent.
         * Use state id which Bixby given to continue capsule.
         * @param [in] List<string> "nextStateIds". next input state id.
         * @return new next input state Id.
         */
        public string OnSplitStateRequested(List<string> nextStateIds)
        {
            // Candidates are only logged; none of them decides the result, so an empty or
            // null-free list changes nothing but the log.
            foreach (string i in nextStateIds)
            {
                Logger.E("Next state candidate : " + i);
            }
            // The next state is always "EndView", whatever ids Bixby offered.
            return "EndView";
        }
    }
}
