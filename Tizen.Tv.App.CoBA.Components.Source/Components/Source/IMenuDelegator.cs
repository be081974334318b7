/*
 * Declares delegate types for menu actions and an interface with same-named methods of matching
 * signatures, so an implementer's methods can be bound to these delegates. The detail and payload
 * calls return their results through out parameters.
 */
using System.Collections.Generic;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public delegate void DelegateAddToHome();

    /// <summary>
    /// The out parameter requires the implementation to assign viewInfo before returning.
    /// </summary>
    public delegate void DelegateGetDetailInformation(out UsbDetailInfo viewInfo);

    public delegate void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload);

    public delegate void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload);

    /// <summary>
    /// Menu 에서 사용할 delegate 함수 정의
    /// </summary>
    /// <remarks>메뉴에서 사용하는 delegate 를 Main 에서도 사용해서 멤버로 추가함</remarks>
    public interface IMenuDelegator
    {
        void DelegateAddToHome();

        void DelegateGetDetailInformation(out UsbDetailInfo viewInfo);

        void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload);

        void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload);
    }
}
