/*
 * Defines the message type strings that client requests carry and that the server uses to pick a
 * handler.
 */
namespace Tizen.Tv.App.FirstScreen.ServiceProvider
{
    class Define
    {
        public static readonly string API_IS_AVAILABLE = "isAvailable";
        public static readonly string API_IS_MAXLAUNCHER = "isMaxLauncher";
        public Define() { }
    }
}
