/*
 * Holds a single store ID constant for one web app.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public static class WebAppID
    {
        public const string STOREID_FANDANGO = "3201608010239";
    }
}
