/*
 * Keeps one popup at a time for the search service. CreatePopup reads a popup description from
 * JSON and skips it if the same type is already shown. Otherwise it hides any other open popup,
 * picks a view by msgType and calls its ShowPopup with one or two buttons. Views share one
 * full-screen dimming background that CreateBg makes on demand and RemoveBg disposes, and a Back
 * key press on that background hides the current popup. A view's HidePopup calls RemoveBg, which
 * clears currentPopup and isPopupCreated.
 */
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;

using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    internal class PopupManager
    {
        /// <summary>
        /// Type of the popup now shown, or "" when none; CreatePopup compares against it to drop
        /// repeated requests.
        /// </summary>
        public string currentPopupType = "";
        public bool isPopupCreated = false;

        private PopupBaseView currentPopup;

        /// <summary>
        /// These keep their values between calls, so a field missing from the JSON reuses what an
        /// earlier popup supplied.
        /// </summary>
        private string msgTitle = "";
        private string msgType = "";
        private string msgContent = "";
        private string msgBtn1 = "";
        private string msgBtn2 = "";

        private View popupBgView;

        /// <summary>
        /// Eagerly created shared instance, reached through Instance.
        /// </summary>
        private static readonly PopupManager instance = new PopupManager();

        public PopupManager()
        {
        }

        public static PopupManager Instance
        {
            get
            {
                return instance;
            }
        }

        public void CreatePopup(JsonData data)
        {
            if (data["msgType"] != null)
            {
                msgType = data["msgType"].ToString();
                // For example, a second "pippopup" request while the PIN popup is open returns
                // here with no change.
                if (msgType == currentPopupType)
                {
                    SearchLogger.Log("no need create same popup, return");
                    return;
                }
            }

            // Must run before the new view is assigned, because the old view's HidePopup reaches
            // RemoveBg, which would null a currentPopup set below.
            if (isPopupCreated)
            {
                SearchLogger.Log("hide current popup first, then create new");
                HideCurrentPopup();
            }

            SearchLogger.Log("-----msgType[" + msgType + "]");

            if (data["msgTitle"] != null)
            {
                msgTitle = data["msgTitle"].ToString();
            }
            if (data["msgContent"] != null)
            {
                msgContent = data["msgContent"].ToString();
            }
            if (data["msgBtn1"] != null)
            {
                msgBtn1 = data["msgBtn1"].ToString();
            }
            if (data["msgBtn2"] != null)
            {
                msgBtn2 = data["msgBtn2"].ToString();
            }

            switch (msgType)
            {
                case "ask_check_network_setting":
                case "check_pnp_setting":
                case "app_sync_not_completed":
                case "server_return_error":
                    currentPopup = new MessagePopupView();
                    break;
                case "pippopup":
                    currentPopup = new PinPopupView();
                    break;
                case "bix_params_popup":
                    currentPopup = new BixbyPopupView();
                    break;
                case "search_version_popup":
                    currentPopup = new SearchVersionPopupView();
                    break;
                // An unknown type has no popup to show, so nothing more is done.
                default:
                    SearchLogger.Log("unknown msgType, return");
                    return;
            }

            // An empty second button text means a one-button popup, passed as count 1 with btn2
            // null.
            if ("" != msgBtn2)
            {
                currentPopup.ShowPopup(msgType, msgTitle, msgContent, 2, msgBtn1, msgBtn2);
            }
            else
            {
                currentPopup.ShowPopup(msgType, msgTitle, msgContent, 1, msgBtn1, null);
            }

            // Recorded only after ShowPopup, and never for unknown types, which return earlier.
            currentPopupType = msgType;
            isPopupCreated = true;
        }

        public View CreateBg()
        {
            SearchLogger.Log("begin");
            // Reuses an existing background, so repeated calls return the same view. A new one
            // covers 1920x1080 at 40% opacity, sits on top of the default layer and receives key
            // events.
            if (popupBgView == null)
            {
                SearchLogger.Log("popupBgView == null");
                popupBgView = new View
                {
                    Size2D = new Tizen.NUI.Size2D(1920, 1080),
                    Position = new Position(0.0f, 0.0f, 0),
                    ParentOrigin = ParentOrigin.TopLeft,
                    BackgroundColor = new Color(0, 0.1f, 0.1f, 0.4f)
                };
                Tizen.NUI.Window.Instance.GetDefaultLayer().Add(popupBgView);
                popupBgView.RaiseToTop();

                popupBgView.KeyEvent += BgViewKeyEventHandler;
            }

            return popupBgView;
        }

        public void RemoveBg()
        {
            SearchLogger.Log("begin");
            if (popupBgView != null)
            {
                popupBgView.KeyEvent -= BgViewKeyEventHandler;
                Tizen.NUI.Window.Instance.GetDefaultLayer().Remove(popupBgView);
                popupBgView.Dispose();
                popupBgView = null;
            }

            // Views call this from their HidePopup, so clearing state here completes the hide even
            // when HideCurrentPopup was not the caller.
            isPopupCreated = false;

            if (currentPopup != null)
            {
                currentPopup = null;
            }
        }

        private bool BgViewKeyEventHandler(object source, View.KeyEventArgs e)
        {
            SearchLogger.Log("e.Key.State = " + e.Key.State);
            SearchLogger.Log("e.Key.KeyPressedName = " + e.Key.KeyPressedName);

            // Only the key-down of Back is consumed; its key-up and all other keys return false
            // and pass on.
            if (Tizen.NUI.Key.StateType.Down == e.Key.State)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                        SearchLogger.Log("Return press");
                        HideCurrentPopup();
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        public void HideCurrentPopup()
        {
            SearchLogger.Log("begin");
            if (currentPopup != null)
            {
                // The view's HidePopup in turn calls RemoveBg, so the background is removed along
                // with the popup.
                currentPopup.HidePopup();
                currentPopup = null;
            }
        }

    }
}
