/*
 * Builds a fixed list of eleven setting IDs with no config checks, so PIP and senior mode are
 * always present. Unlike the Cn, Eu and Emerging lists, it has no game mode entry.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListCreatorAll : LayerListCreator
    {
        /// <summary>
        /// Returns a new list on each call, so a caller can change it without affecting later
        /// calls.
        /// </summary>
        public override List<string> ComponentList()
        {
            List<string> componentList = new List<string>();

            componentList.Add(CompSettingAudioLang.CLASS_ID);
            componentList.Add(CompSettingCaption.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingPip.CLASS_ID);
            componentList.Add(CompSettingSeniorMode.CLASS_ID);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingSubtitle.CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);

            return componentList;
        }
    }
}
