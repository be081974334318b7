/*
 * Builds the list of setting component class IDs that LayerListFactory returns for the Kr region
 * code, as the ComponentList override of LayerListCreator.
 */
using Tizen.Tv.App.FirstScreen.Presentation;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components.NetworkSetting;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingSoundOutput;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingLanguage;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingEco;
using Tizen.Tv.App.FirstScreen.Components.ExpertPictureSetting;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingStoreDemo;
using Tizen.Tv.App.FirstScreen.Components.Setting;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListCreatorKr : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            // A new list is built on every call, so a caller can change the result without
            // affecting later calls; the IDs keep the order of the Add calls below.
            List<string> menuList = new List<string>();
            menuList.Add(CompSettingPictureMode.CLASS_ID);
            menuList.Add(CompSettingSoundMode.CLASS_ID);
            menuList.Add(CompSettingSoundOutput.CLASS_ID);
            menuList.Add(CompSettingGameMode.CLASS_ID);
            // Unlike the Us list, no caption entry sits between game mode and sleep timer.
            menuList.Add(CompSettingSleepTimer.CLASS_ID);
            menuList.Add(CompSettingNetwork.CLASS_ID);
            menuList.Add(CompSettingStoreDemo.CLASS_ID);

            return menuList;
        }
    }
}
