using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// @brief Message<para></para>
    /// This class provides message UI when running descendant class of @ref Component. \n
    /// The MessageBox with the correct location is provided by the FirmCore framework.
    /// </summary>
    public sealed class Message
    {
        /** @cond DOXYGEN_SUPPRESS */

        /// <summary>
        /// This is type of registered TVMessageBoxpromise
        /// </summary>
        public delegate bool DiscardMsgBoxHandler(Type msgBox);

        /// <summary>
        /// Message type enum
        /// </summary>
        public enum Type
        {
            DrmWarning,         /// DRM warning message
            NetworkDisable,     /// network disable message
            DisclaimerWarning   /// Disclaimer warning message
        }

        /// <summary>
        /// Multicast delegate; with several handlers registered, only the last handler's return
        /// value decides whether the popup is skipped.
        /// </summary>
        private static DiscardMsgBoxHandler notifier = null;

        /// <summary>
        /// Register eventHandler.
        /// This contorl hides the message box before it shows any message.
        /// </summary>
        /// <param name="eventHandler">TVMessageBoxpromise handle</param>
        public static void RegisterEventHandler(DiscardMsgBoxHandler eventHandler)
        {
            // Adding the same handler twice registers it twice, so it must be unregistered twice.
            notifier += eventHandler;
        }

        /// <summary>
        /// Unregister eventHandler.
        /// This contorl hides the message box before it shows any message.
        /// </summary>
        /// <param name="eventHandler">TVMessageBoxpromise handle</param>
        public static void UnregisterEventHandler(DiscardMsgBoxHandler eventHandler)
        {
            notifier -= eventHandler;
        }

        /// <summary>
        /// Shows the warning of DRM, Network and Disclaimer
        /// </summary>
        /// <param name="type">type desinates the message UI</param>
        /// <param name="appId">The appId order to show the message</param>
        /// <param name="force">forcely show</param>
        /// <returns>Return TRUE if message popup is loaded successfully otherwise FALSE.</returns>
        public static bool Show(Message.Type type, string appId  = null, bool force = false)
        {
            FSLogger.Debug(string.Format("Type: {0}", type));
            // Types outside the enum fall to the default branch and show nothing.
            switch (type)
            {
                case Message.Type.DrmWarning:
                    return ShowDrmWarningMessage();
                case Message.Type.NetworkDisable:
                    return ShowNetworkDisableMessage(appId, force);
                case Message.Type.DisclaimerWarning:
                    return ShowDisclaimerWarningMessage(appId, force);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shows the warning of NeedToUninstall
        /// </summary>
        /// <param name="storeId">storeId to UnInstall</param>
        /// <param name="onUnInstallHandler">For unstall</param>
        /// <returns>Return TRUE if message popup is loaded successfully otherwise FALSE.</returns>
        public static bool ShowNeedToUninstallMessage(string storeId, MessageBox.Button.ButtonSelectHandler onUnInstallHandler)
        {
            // Returns false without building a popup when the app is not flagged for removal, so
            // callers can treat false as "nothing to do".
            if (FSWebApp.IsNeedToUninstall(storeId) == false)
            {
                return false;
            }

            string title = ResourceCommon.Text(ResourceCommon.TextType.TroubleShoot);
            string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

            // Only Yes carries the handler; No closes the box with no action.
            List<MessageBox.Button> buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Yes), onUnInstallHandler),
                new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.No), null)
            };

            string title2 = ResourceCommon.Text(ResourceCommon.TextType.Information);
            string body = string.Format(ResourceCommon.Text(ResourceCommon.TextType.NoLongerAvailableMix), FSWebApp.Title(storeId)) + " " +
                ResourceCommon.Text(ResourceCommon.TextType.ConfirmDelete);

            // The fifth argument is 1 here but 0 in the other popups; with buttons Yes and No, 1
            // points at No.
            MessageBox msgBox = new MessageBox(title2, body, buttons, 1, BPI.DimType.Gray);

            msgBox.Show();
            return true;
        }

        #region Display DRM warning message

        /// <summary>
        /// Shows the warning of DRM
        /// </summary>
        /// <returns>Return TRUE if message popup is loaded successfully otherwise FALSE.</returns>
        private static bool ShowDrmWarningMessage()
        {
            int drmInstaller;
            // The return value of GetConfigInt is ignored, so drmInstaller is whatever the out
            // call leaves when the key is missing.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AppDrmInstaller, out drmInstaller);

            FSLogger.Debug("drmInstaller: " + drmInstaller.ToString());
            // Only the value 2 leads to the warning; every other installer value returns false
            // without asking the handlers.
            if (drmInstaller != 2)
            {
                return false;
            }

            // A handler returning true takes over the message, and Show still reports true as if
            // the popup was shown.
            if (notifier != null && notifier(Type.DrmWarning))
            {
                FSLogger.Debug("DiscardMsgBoxHandler return true");
                return true;
            }

            List<MessageBox.Button> buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Ok), null)
            };

            string title = ResourceCommon.Text(ResourceCommon.TextType.Information);
            string message = ResourceCommon.Text(ResourceCommon.TextType.DrmWarning);

            MessageBox msgBox = new MessageBox(title, message, buttons, 0, BPI.DimType.Gray);
            msgBox.Show();
            return true;
        }

        #endregion Display DRM warning message

        #region Display Netowork warning message

        /// <summary>
        /// Shows the warning of Network
        /// </summary>
        /// <param name="appId">The appId order to show the message</param>
        /// <param name="force">forcely show</param>
        /// <returns>Return TRUE if message popup is loaded successfully otherwise FALSE.</returns>
        private static bool ShowNetworkDisableMessage(string appId, bool force)
        {
            FSLogger.Debug("appId: " + appId);
            // Without force, only these three app ids can raise the network popup; a null appId
            // matches none and returns false.
            if (!force)
            {
                if (appId != "com.quavilor.tv.store"
                    && appId != "org.tizen.browser"
                    && appId != "com.quavilor.tv.searchall")
                {
                    return false;
                }                
            }
            // No popup while the network is connected, whatever force says.
            if (FSNetworkUtil.FlagNetworkConnected())
            {
                return false;
            }

            // The handler is asked only after the connection check, so handlers are never called
            // while online.
            if (notifier != null && notifier(Type.NetworkDisable))
            {
                FSLogger.Debug("DiscardMsgBoxHandler return false");
                return true;
            }

            string title = ResourceCommon.Text(ResourceCommon.TextType.TroubleShoot);
            string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

            // The first button label comes from the TroubleShoot text, not the Error title, and it
            // launches the connection test.
            List<MessageBox.Button> buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(title, OnTroubleShootSelected),
                new MessageBox.Button(cancel, null)
            };

            string title2 = ResourceCommon.Text(ResourceCommon.TextType.Error);
            string body = ResourceCommon.Text(ResourceCommon.TextType.NetworkWarning);

            MessageBox msgBox = new MessageBox(title2, body, buttons, 0, BPI.DimType.Gray);
            msgBox.Show();
            return true;
        }

        /// <summary>
        /// When a trouble shoot button is selected
        /// </summary>
        private static void OnTroubleShootSelected()
        {
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            // Both parameters carry this package's name so the launched app knows its caller and
            // where to place itself.
            paramDic.Add("caller_id", DB.PACKAGE_NAME);
            paramDic.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            // The last argument is false; it is passed through to AppLauncher as is.
            AppLauncher.LaunchApp("org.tizen.smarthub-connection-test", paramDic, false);
        }
        #endregion Display Netowork warning message

        #region Display Disclaimer Unblock message

        /// <summary>
        /// Shows the warning of Disclaimer unblock
        /// </summary>
        /// <param name="appId">The appId order to show the message</param>
        /// <param name="force">forcely show</param>
        /// <returns>Return TRUE if message popup is loaded successfully otherwise FALSE.</returns>
        private static bool ShowDisclaimerWarningMessage(string appId, bool force)
        {
            if (!force)
            {
                // The allowed list differs from the network popup's list: the ambient app is in,
                // the browser is out.
                if (appId != "com.quavilor.tv.store"
                 && appId != "com.quavilor.tv.searchall"
                 && appId != "org.tizen.ambientapp")
                {
                    return false;
                }
            }

            // When the CIS block is shown it stands in for this popup, and true is returned
            // without the terms popup.
            if (Singleton<Disclaimer>.GetInstance().ShowCISBlock())
            {
                return true;
            }

            // Disclaimer-properties is OK
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                return false;
            }

            // Handlers are asked only once a terms popup would really be shown.
            if (notifier != null && notifier(Type.DisclaimerWarning))
            {
                FSLogger.Debug("DiscardMsgBoxHandler return false");
                return true;
            }

            // A single OK button that opens Smart Hub setup so the user can accept the terms.
            List<MessageBox.Button> buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Ok), OnDisclaimerOkSelected)
            };

            string title = ResourceCommon.Text(ResourceCommon.TextType.TermAndPolish);
            string message = ResourceCommon.Text(ResourceCommon.TextType.AgreeTerms);

            MessageBox msgBox = new MessageBox(title, message, buttons, 0, BPI.DimType.Gray);
            msgBox.Show();

            return true;
        }

        /// <summary>
        /// When Disclaimer Ok button is clicked, launch Disclaimer LaunchSmartHubSetup
        /// </summary>
        private static void OnDisclaimerOkSelected()
        {
            Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup, null, null, null);
        }

        #endregion Display Disclaimer Unblock message

        /** @endcond */
    }
}
