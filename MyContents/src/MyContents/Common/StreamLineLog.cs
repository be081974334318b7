/*
 * Start and End take trace parameters but have empty bodies, so calls do nothing.
 */
namespace MyContents.Common
{
    public static class StreamLineLog
{
    public static void Start(uint channel, Interop.Streamline.AnnotateColor annotateColor, string text)
    {
    }

    public static void End(uint channel)
    {
    }
}
}
