/*
 * Pairs an integer agent with a media string; the string defaults to null.
 */
namespace org.tizen.mycontents
{
    public struct GetPageIndexParam
    {
        public int param_agent;
        public string param_media;
    }
}
