/*
 * Constant base URLs for a local HTTP remote-key command API, together with the HOME, EPG and
 * RECORDING command names.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    //! @brief MVPD HTTP Request URL
    public static class HttpSTBConfig
    {
        public const string BASE_URL_DISH =  "http://localhost:4000/api/v1/dish/remotekeycommand/";
        public const string BASE_URL_DIRECTV = "http://localhost:4000/api/v1/directv/remotekeycommand/";
        public const string HOME = "Menu";
        public const string EPG = "Guide";
        public const string RECORDING = "DVR";
    }
}
