/*
 * Returns the Cn list for TheWall layout: eight fixed ids without the manual, aitech and device
 * manager entries of the TV list, and ending with the More component.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorWallCn : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();

            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);
            // More comes last, after store demo, as it does in each TheWall list.
            componentList.Add(CompSettingMore.CLASS_ID);
            return componentList;
        }
    }
}
