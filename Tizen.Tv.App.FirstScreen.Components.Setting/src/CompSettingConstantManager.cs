using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Constant
{
    /// <summary>
    /// The Vdb keys under which the program keeps the app that called it and that app's control data.
    /// </summary>
    public static class CompSettingConstantManager
    {
        public const Vdb.StringKey VCONFKEY_CALLER_APPID = Vdb.StringKey.CallerAppId;
        public const Vdb.StringKey VCONFKEY_APP_CONTROL_DATA = Vdb.StringKey.AppControlData;
    }
}
