/*
 * Base for the region lists of setting component IDs. Each subclass builds its list in
 * ComponentList, and the two helpers append an optional entry only when a value read through
 * ConfigAdapter allows it.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public abstract class LayerListCreator
    {
        public abstract List<string> ComponentList();

        /// <summary>
        /// Adds the senior mode ID at the list's current end, only when the SeniorModeSupport flag
        /// reads true.
        /// </summary>
        protected void AddSeniorMode(List<string> componentList)
        {
            bool flagSeniorModeSupport;
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.SeniorModeSupport, out flagSeniorModeSupport);
            Logger.Debug("KEY_SENIOR_MODE_SUPPORT: " + flagSeniorModeSupport);

            if (flagSeniorModeSupport)
            {
                componentList.Add(CompSettingSeniorMode.CLASS_ID);
            }
        }

        /// <summary>
        /// Only a display count of exactly 1 skips PIP; any other value, including 0, adds it.
        /// </summary>
        protected void AddPip(List<string> componentList)
        {
            int numberOfDisplay;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfDisplay, out numberOfDisplay);
            Logger.Debug("numberOfDisplay: " + numberOfDisplay);

            // PIP does not supported
            if (numberOfDisplay == 1)
            {
                Logger.Debug("PIP func does not supported");
            }
            else
                componentList.Add(CompSettingPip.CLASS_ID);
        }
    }
}
