using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// @brief An interface to support AppSync
    /// </summary>
    internal interface IAppSync
    {
        /// <summary>
        /// Shows AppSync progress.
        /// </summary>
        /// <param name="dim"></param>
        /// <param name="percent"></param>
        /// <param name="progress_img"></param>
        void OnProgress(bool dim, int percent, string progress_img);

        /// <summary>
        /// Shows AppSync installation complete message.
        /// </summary>
        void OnInstallcomplete();
    }

    /// <summary>
    /// @brief An interface for Edenmobile Service.
    /// </summary>
    public interface IEdenMobile
    {
        /// <summary>
        /// Returns launchers.
        /// </summary>
        /// <returns>launchers</returns>
        EdenMobileLaunchers EdenMobileAllData();
    }

    /// <summary>
    /// @brief An interface for setup preview.
    /// </summary>
    internal interface ISetupPreview
    {
        /// <summary>
        /// Returns whether the app is exist.
        /// </summary>
        /// <returns>True if exist/False don't exist.</returns>
        bool NeedToShowSetupPreview();

        /// <summary>
        /// Gets the needed data of the app.
        /// </summary>
        /// <param name="uiData">ui data</param>
        void UIData(out Dictionary<string, string> uiData);

        /// <summary>
        /// Gets the appointed data of the app.
        /// </summary>
        /// <param name="actionType">action type</param>
        /// <param name="application">application</param>
        /// <param name="payload">payload</param>
        void ActionData(out string actionType, out string application, out Dictionary<string, string> payload);

        /// <summary>
        /// Register callback.
        /// </summary>
        /// <param name="callback">callback</param>
        void SetRefreshCallback(Action callback);
    }
}
