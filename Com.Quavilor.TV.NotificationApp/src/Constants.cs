using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// The names the voice path rules and the views share: the state ids the voice assistant sends (each its own name)
    /// and the parameters of the replies asked of it; NotiCenterHome and NotiCenterSetting are also the names of the
    /// center and settings views.
    /// </summary>
    public static class Constants
    {
        public const string Root = "Root";
        public const string NotiCenterHome = "NotiCenterHome";
        public const string NotiCenterSetting = "NotiCenterSetting";
        public const string ExitNotiCenter = "ExitNotiCenter";
        public const string NotiCenterHomeNaviResult = "NotiCenterHomeNaviResult";
        public const string NotiCenterServiceSettingResult = "NotiCenterServiceSettingResult";
        public const string ReleaseAll = "ReleaseAll";
        public const string SelectAll = "SelectAll";
        public const string SoundOff = "SoundOff";
        public const string SoundOn = "SoundOn";
        public const string DeleteAll = "DeleteAll";
        public const string MoveNextPageList = "MoveNextPageList";
        public const string MovePreviousPageList = "MovePreviousPageList";
        public const string SelectFirstListItem = "SelectFirstListItem";
        public const string SelectLastListItem = "SelectLastListItem";
        public const string ServiceList = "ServiceList";
        public const string Exist = "Exist";
        public const string No = "No";
    }

    /// <summary>The app's own resource folder (its package's res/), where its images are.</summary>
    public static class ComDef
    {
        public static string ResPath => Application.Current.DirectoryInfo.Resource;
    }
}
