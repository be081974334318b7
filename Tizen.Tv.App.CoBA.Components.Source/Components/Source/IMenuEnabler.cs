namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// Menu 활성화 확인을 위한 Enum 입니다.
    /// </summary>
    public enum MenuEnablerType
    {
        /// <summary>
        /// Each value names one condition that IMenuEnabler.CheckMenuEnabler tests before a menu
        /// item is enabled.
        /// </summary>
        MbrAbility,
        NotDuplicated,
        Editable,
        OriginalComponent,
        Receiver,
        Usb,
        SetUpTVAvailable
    }

    /// <summary>
    /// 메뉴 활성화 여부를 확인하기 위한 인터페이스입니다.
    /// </summary>
    public interface IMenuEnabler
    {
        /// <summary>
        /// 메뉴 활성화 여부를 판별합니다.
        /// </summary>
        /// <returns>메뉴 활성화 여부</returns>
        bool CheckMenuEnabler(MenuEnablerType type);
    }
}
