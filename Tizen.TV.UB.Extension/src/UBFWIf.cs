/*
 * Defines the types that a UB framework and its extension plugins share: enums for TV, view,
 * header, popup and action kinds, delegate types for setting-hide and device-change events, two
 * interfaces and an error-info struct. IUBExtension lists the lifecycle, focus, locale and Bixby
 * hooks that a plugin implements. IUBFrameWork lists what the host offers back to plugins: header
 * and setting-panel control, setting data access, panel support queries, NLG processing and router
 * lookup.
 */
using LitJson;
using System;
using System.Globalization;
using Tizen.NUI;
using Tizen.NUI.Xaml;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.UB.Extension
{
    public enum TVType
    {
        TV_18 = 18,
        TV_19 = 19
    }

    public enum UBViewType
    {
        Min = -1,
        Landing = 0,
        Setting = 1,
        /// <summary>
        /// Max takes the value 2, so Min (-1) and Max bracket the valid view values 0 and 1.
        /// </summary>
        Max,
    }

    public enum UBHeaderType
    {
        MainHeader = 0,
        CompactHeader,
        LevelViewHeader,
        Max,
    }

    public enum UBPopupConfType
    {
        BTN_TTSTEXT = 161,
    }

    public enum UBActionType
    {
        NONE = 176,
        TIMEOUT,
        RETURN,
        WINFOCUSOUT,
        NEWPOPUP,
        BTNCLICK,
        /// <summary>
        /// The members before this one count up from 176, so NONE through BTNCLICK are 176 to 181.
        /// The value 182 is skipped, and PSWDFAILED becomes 184.
        /// </summary>
        PSWDACCPT = 183,
        PSWDFAILED,
    }

    public enum UBPopupType
    {
        NONE=0,
        /// <summary>
        /// MSGBOX reuses the value 161 from BTN_TTSTEXT, so PINPOPUP is 162 and TOAST is 163.
        /// </summary>
        MSGBOX=UBPopupConfType.BTN_TTSTEXT,
        PINPOPUP,
        TOAST,
    }

    public enum UBViewEvType
    {
        Left = 0,
        Right,
        Up,
        Down,
        PageUp,
        PageDown,
        Return,
    }

    public delegate void SettingHideHandler();
    public delegate void DeviceChangedEventHandler(String key, Object value);

    public interface IUBExtension
    {
        void Load();
        void Back();
        void SetFocus();
        void WindowFocusOut();
        void WindowFocusIn();
        void OnLocaleChanged(CultureInfo cultureInfo);
        void PrepareHide();
        void PrepareShow();
        void ProcessBixbyEvent(Object state);
    }

    public interface IUBFrameWork
    {
        void ShowUBFHeaderView(UBHeaderType type = UBHeaderType.MainHeader, Boolean withAnimation = false);
        void HideUBFHeaderView(Boolean withAnimation = false);
        void AddLevelHearderItem(string itemText);
        void DelLevelViewHeaderItem(int index = -1);
        Boolean IsHeaderShowing();
        void ShowHeaderShadow();
        void HideHeaderShadow();
        UBHeaderType GetUBHeaderType();
        void ShowUBFSettingView(string categoryID = "", bool setPanelFocus = true);
        void HideUBFSettingView();
        JsonData GetSettingData(string type = "");
        void SetSettingData(string type, JsonData value);
        Boolean IsSettingDataChanged(string panelID, string type = "");

        void ChangePanelPosition(EventHandler<UBHeaderHChangedEventArgs> changedCB = null);

        void ProcessNLG(Object obj, string pName, string pAttr, string pValue);
        Boolean IsServicePanelSupported(string panelID);
        Boolean IsSettingIDSupported(string settingID);
        RouterBase GetRouterCtrlHdl(UBExViewBase plugin);
    }

    /// <summary>
    /// This is a value type, so it is copied when passed. UGNetworkUtil sets result on its own copy
    /// before it hands that copy to the callback.
    /// </summary>
    public struct RspErrorInfo
    {
        public int result;
        public string restId;
        public string errorCode;
    }
}
