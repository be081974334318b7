/*
 * Decides whether a blocking message box applies to a requested type and, if it does, shows it.
 * Show routes each EType to a checker. The checker first tests its own precondition, such as a
 * config value, the calling app id, or the network or disclaimer state, and returns false when the
 * message does not apply. When it applies, handlers registered in the shared static notifier may
 * suppress the box, and their true counts as handled. Otherwise a MessageBox with localized texts
 * and button callbacks is built and shown. A true result therefore means handled, whether or not a
 * box appeared.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class Message
    {
        /// <summary>
        /// Returning true from a handler tells the checker to skip its own box but still report the
        /// message as handled.
        /// </summary>
        public delegate bool DiscardMsgBoxHandler(Message.EType msgBox);

        public enum EType
        {
            DrmWarning,
            NetworkDisable,
            DisclaimerWarning,
        }

        private const int DrmInstallationFailed = 2;

        /// <summary>
        /// Shared multicast delegate across all callers; with several handlers, the invocation
        /// result is that of the last one added.
        /// </summary>
        static DiscardMsgBoxHandler notifier = null;

        public static void RegisterEventHandler(DiscardMsgBoxHandler eventHandler)
        {
            notifier += eventHandler;
        }

        public static void UnregisterEventHandler(DiscardMsgBoxHandler eventHandler)
        {
            notifier -= eventHandler;
        }

        /// <summary>
        /// appId is used only by the NetworkDisable and DisclaimerWarning cases; DrmWarning ignores
        /// it. Unlisted enum values return false.
        /// </summary>
        public static bool Show(Message.EType type, string appId = null)
        {
            Logger.Debug($"Type: {type}");
            switch (type)
            {
                case EType.DrmWarning:
                    return ShowDrmWarningMessage();
                case EType.NetworkDisable:
                    return ShowNetworkDisableMessage(appId);
                case EType.DisclaimerWarning:
                    return ShowDisclaimerWarningMessage(appId);
                default:
                    return false;
            }
        }

        private static bool ShowDrmWarningMessage()
        {
            int drmInstaller;
            {
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.AppDrmInstaller, out drmInstaller);
            }

            Logger.Debug("drmInstaller: " + drmInstaller);

            // Only the exact value DrmInstallationFailed (2) leads to a message; every other value
            // returns false.
            if (drmInstaller != DrmInstallationFailed)
            {
                return false;
            }

            // The notifier is consulted only after the precondition holds, so handlers never see a
            // warning that would not have been shown.
            if (notifier != null && notifier(EType.DrmWarning) == true)
            {
                Logger.Debug("DiscardMsgBoxHandler return true");
                return true;
            }

            List<MessageBox.Button> buttonList = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourceCommon.Text(ResourceCommon.ETextType.Ok))
            };
            string titleText = ResourceCommon.Text(ResourceCommon.ETextType.Information);
            string descText = ResourceCommon.Text(ResourceCommon.ETextType.DrmWarning);
            MessageBox messageBox = new MessageBox(titleText, descText, buttonList);
            messageBox.Show();

            return true;
        }

        private static bool ShowNetworkDisableMessage(string appId)
        {
            Logger.Debug("appId: " + appId);

            // Only three specific app ids can trigger the network warning; a null appId fails all
            // three comparisons and returns false.
            if (appId != "com.quavilor.tv.store" &&
                appId != "org.tizen.browser" &&
                appId != "com.quavilor.tv.searchall")
            {
                return false;
            }

            // A connected network means there is nothing to report.
            if (NetworkUtil.FlagNetworkConnected() == true)
            {
                return false;
            }

            if (notifier != null && notifier(EType.NetworkDisable) == true)
            {
                Logger.Debug("DiscardMsgBoxHandler return false");
                return true;
            }

            string okButtonText = ResourceCommon.Text(ResourceCommon.ETextType.TroubleShoot);
            string cancelButtonText = ResourceCommon.Text(ResourceCommon.ETextType.Cancel);

            // The first button runs OnTroubleShootSelected; the Cancel button is given no
            // callback.
            List<MessageBox.Button> buttonList = new List<MessageBox.Button>
            {
                new MessageBox.Button(okButtonText, OnTroubleShootSelected),
                new MessageBox.Button(cancelButtonText)
            };

            string titleText = ResourceCommon.Text(ResourceCommon.ETextType.Error);
            string descText = ResourceCommon.Text(ResourceCommon.ETextType.NetworkWarning);

            MessageBox messageBox = new MessageBox(titleText, descText, buttonList);
            messageBox.Show();

            return true;
        }

        private static void OnTroubleShootSelected()
        {
            // Launch data carries this package's name both as caller_id and as __K_RELOCATE_BELOW
            // before the connection-test app is started.
            Dictionary<string, string> launchData = new Dictionary<string, string>();
            launchData.Add("caller_id", DB.PACKAGE_NAME);
            launchData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.smarthub-connection-test", launchData, false);
        }

        private static bool ShowDisclaimerWarningMessage(string appId)
        {
            // The disclaimer check covers a different set of three app ids than the network check;
            // any other id returns false.
            if (appId != "com.quavilor.tv.store" &&
                appId != "com.quavilor.tv.searchall" &&
                appId != "org.tizen.ambientapp")
            {
                return false;
            }

            // When ShowCISBlock returns true the request counts as handled, and neither the
            // notifier nor this box is used.
            if (Disclaimer.GetInstance().ShowCISBlock())
            {
                return true;
            }

            // If the disclaimer is agreed by default there is nothing to warn about.
            if (Disclaimer.GetInstance().IsDisclaimerAgreeDefault())
            {
                return false;
            }

            if (notifier != null && notifier(Message.EType.DisclaimerWarning) == true)
            {
                Logger.Debug("DiscardMsgBoxHandler return false");
                return true;
            }

            List<MessageBox.Button> buttonList = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourceCommon.Text(ResourceCommon.ETextType.Ok), OnDisclaimerOkSelected)
            };

            string titleText = ResourceCommon.Text(ResourceCommon.ETextType.TermAndPolish);
            string descText = ResourceCommon.Text(ResourceCommon.ETextType.AgreeTerms);
            MessageBox messageBox = new MessageBox(titleText, descText, buttonList);
            messageBox.Show();

            return true;
        }

        /// <summary>
        /// Pressing OK launches the disclaimer flow with the SmartHubSetup launch type.
        /// </summary>
        private static void OnDisclaimerOkSelected()
        {
            Disclaimer.GetInstance().Launch(Disclaimer.ELaunchType.SmartHubSetup);
        }

        /// <summary>
        /// Public entry outside Show. It returns false when the store app does not need
        /// uninstalling; otherwise it shows a Yes/No box whose Yes button runs the caller's
        /// handler. This path never consults the notifier.
        /// </summary>
        public static bool ShowNeedToUninstallMessage(string storeId, MessageBox.Button.ButtonSelectHandler onUnInstallHandler)
        {
            if (WebApp.IsNeedToUninstall(storeId) == false)
            {
                return false;
            }

            string okButtonText = ResourceCommon.Text(ResourceCommon.ETextType.Yes);
            string cancelButtonText = ResourceCommon.Text(ResourceCommon.ETextType.No);

            List<MessageBox.Button> buttonList = new List<MessageBox.Button>
            {
                new MessageBox.Button(okButtonText, onUnInstallHandler),
                new MessageBox.Button(cancelButtonText)
            };

            string titleText = ResourceCommon.Text(ResourceCommon.ETextType.Information);
            // The description is the NoLongerAvailableMix format filled with the app title,
            // followed by a space and the ConfirmDelete text.
            string descText = $"{string.Format(ResourceCommon.Text(ResourceCommon.ETextType.NoLongerAvailableMix), WebApp.Title(storeId))} {ResourceCommon.Text(ResourceCommon.ETextType.ConfirmDelete)}";

            MessageBox messageBox = new MessageBox(titleText, descText, buttonList, 1);
            messageBox.Show();

            return true;
        }
    }
}
