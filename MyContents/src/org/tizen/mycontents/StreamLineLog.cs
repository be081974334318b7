/*
 * Forwards to Interop.Streamline: Start tags a channel with a colour and text, and End closes that
 * channel's annotation.
 */
using Tizen.TV.NUI;

namespace org.tizen.mycontents
{
    public static class StreamLineLog
    {
        public static void Start(uint channel, Interop.Streamline.AnnotateColor annotateColor, string text)
        {
            Interop.Streamline.AnnotateChannelColor(channel, annotateColor, text);
        }

        public static void End(uint channel)
        {
            Interop.Streamline.AnnotateChannelEnd(channel);
        }
    }
}
