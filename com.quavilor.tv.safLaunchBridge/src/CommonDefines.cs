/*
 * Enumerations that name the kinds of message box, toast popup, dim layer and action. Each ends
 * with a Max member placed after its real values.
 */
namespace com.quavilor.tv.safLaunchBridge
{
    public static class CommonDefines
    {
        public enum MsgBoxType
        {
            /// <summary>
            /// None is 0, so the eight real message box kinds run from 1 to 8 and eMsgBoxTypeMax is
            /// 9.
            /// </summary>
            eMsgBoxTypeNone = 0,
            eMsgBoxTypeAuthenticate,
            eMsgBoxTypeCertificate,
            eMsgBoxTypeUpdate,
            eMsgBoxTypeLogin,
            eMsgBoxTypeTerminate,
            eMsgBoxTypeGamepad,
            eMsgBoxTypeRemote,
            eMsgBoxTypeTvplusTune,
            eMsgBoxTypeMax
        }

        public enum ToastPopupType
        {
            eToastPopupTypeNone = 0,
            eToastPopupDeleteSuccess,
            eToastPopupTypeMax,
        }

        public enum DimType
        {
            /// <summary>
            /// None is -1, so eDimLoading is 0, eDimPopup is 1 and eDimTypeMax (2) equals the
            /// number of real dim kinds.
            /// </summary>
            eDimTypeNone = -1,
            eDimLoading,
            eDimPopup,
            eDimTypeMax,
        }

        public enum ActionType
        {
            /// <summary>
            /// As with DimType, None is -1, so eActionTypeMax (2) equals the number of real action
            /// kinds.
            /// </summary>
            eActionTypeNone = -1,
            eActionTypeTune,
            eActionTypeDeepLink,
            eActionTypeMax,
        }
    }
}
