/*
 * Supplies the setting component class IDs that LayerListFactory returns for region code 0,
 * through the ComponentList override of LayerListCreator.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingSoundOutput;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingLanguage;
using Tizen.Tv.App.FirstScreen.Components.ExpertPictureSetting;
using Tizen.Tv.App.FirstScreen.Components.NetworkSetting;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingEco;
using Tizen.Tv.App.FirstScreen.Components.Setting.SettingStoreDemo;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListCreatorUs : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            // Each call returns a fresh list, so callers may modify it freely; the returned IDs
            // follow the order of the Add calls.
            List<string> menuList = new List<string>();
            menuList.Add(CompSettingPictureMode.CLASS_ID);
            menuList.Add(CompSettingSoundMode.CLASS_ID);
            menuList.Add(CompSettingSoundOutput.CLASS_ID);
            menuList.Add(CompSettingGameMode.CLASS_ID);
            // The caption entry is the one ID here that the Kr list does not have.
            menuList.Add(CompSettingCaption.CLASS_ID);
            menuList.Add(CompSettingSleepTimer.CLASS_ID);
            menuList.Add(CompSettingNetwork.CLASS_ID);
            menuList.Add(CompSettingStoreDemo.CLASS_ID);

            return menuList;
        }
    }
}
