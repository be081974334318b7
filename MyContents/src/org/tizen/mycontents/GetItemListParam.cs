/*
 * Carries agent, index and count integers; a default instance is all zeros.
 */
namespace org.tizen.mycontents
{
    public struct GetItemListParam
    {
        public int param_agent;
        public int param_index;
        public int param_count;
    };
}
