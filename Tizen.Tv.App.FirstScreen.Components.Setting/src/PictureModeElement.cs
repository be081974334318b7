/*
 * Accelerator element for picture settings that owns one PictureModeMenuItem and rebuilds its UI
 * data from the UI type, a dim flag and an HDR flag. UpdateEnable pushes a changed enable state to
 * the menu items and then refreshes UIJson, while Update refreshes UIJson from the current state.
 * The HDR flag is recomputed on each refresh from the HDR support config value and the live HDR
 * status from Avocd.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using Log = Tizen.Tv.App.FirstScreen.Common.Logger;

using Tizen.TV.System.Framework;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed class PictureModeElement : SettingAcceleratorElementBase
    {
        private ResourcePictureMode.EUIType uiType;
        /// <summary>
        /// True when the element is shown dimmed; it is set to the inverse of the enable value in
        /// the constructor and on each change.
        /// </summary>
        private bool flagDim = false;

        public PictureModeElement(
            Components.Component parent,
            ResourcePictureMode.EUIType type,
            bool enable
        ) : base(parent)
        {
            Menu = new List<Presentation.MenuItem>() {new PictureModeMenuItem(enable)};
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            // The non-short-circuit & evaluates both calls, so HdrStatus is queried and logged
            // even when HDR is unsupported. The flag is true only when both return true.
            bool hdrDim = HdrSupport() & HdrStatus();
            UIJson = ResourcePictureMode.Data(uiType, hdrDim, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            // Skips all work when the requested state already matches, for example enable true
            // while flagDim is false.
            if (enable == !flagDim) {
                return;
            }

            if (Menu != null) {
                foreach (Presentation.MenuItem item in Menu) {
                    item.Enable = enable;
                    item.Update();
                }
            }

            // Updated after the menu items, so the rebuilt UI data uses the new dim state.
            flagDim = !enable;
            bool hdrDim = HdrSupport() & HdrStatus();
            UIJson = ResourcePictureMode.Data(uiType, hdrDim, flagDim);
        }

        private bool HdrSupport()
        {
            bool ret = false;
            ConfigAdapter.GetInstance().GetConfigBool(
                ConfigAdapter.EBoolKey.HdrSupport, out ret);
            Logger.Debug("HdrSupport: " + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Reports true only for AVOC_SETTING_ON. A non-zero return code or an exception gives
        /// false after logging.
        /// </summary>
        private bool HdrStatus()
        {
            using (new CheckDeadlock("HdrStatus")) {
                LibavocEnum.AvocSettingOnOffe status
                    = LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_OFF;
                try {
                    if ((int)Avocd.AvocGetHdrStatus(out status) != 0) {
                        Logger.Error("AvocGetHdrStatus failed");
                        return false;
                    } else {
                        Logger.Debug("AvocGetHdrStatus: " + status.ToString());
                    }
                    return status ==
                            LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_ON;
                }
                catch (Exception e) {
                    Logger.Exception(e);
                    return false;
                }
            }
        }
    }
}
