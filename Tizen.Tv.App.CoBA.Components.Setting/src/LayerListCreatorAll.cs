/*
 * Returns a fixed list of eleven setting component ids with no configuration checks;
 * LayerListFactory uses it for TestAll and for any unnamed region value, on both TV and TheWall
 * layouts.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorAll : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();

            // PIP is added here directly, without the AddPip support check the region lists use.
            componentList.Add(CompSettingAudioLang.CLASS_ID);
            componentList.Add(CompSettingCaption.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingPip.CLASS_ID);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingSubtitle.CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);
            componentList.Add(CompSettingMore.CLASS_ID);
            return componentList;
        }
    }
}
