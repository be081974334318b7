/*
 * Returns the EU-region TV list: a fixed sequence of setting component ids with two optional
 * entries, PIP through AddPip and auto motion through AddAutoMotion, each inserted at a fixed
 * point.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorEu : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();

            componentList.Add(CompSettingEManual.CLASS_ID);
            componentList.Add(AITECH_CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingSubtitle.CLASS_ID);
            componentList.Add(CompSettingAudioLang.CLASS_ID);
            // PIP, when supported, sits between audio language and network; otherwise network
            // directly follows audio language.
            AddPip(componentList);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingPictureSize.CLASS_ID);
            componentList.Add(CompSettingColorTone.CLASS_ID);
            // Auto motion, when the config flag allows it, falls between color tone and contrast
            // enhancer.
            AddAutoMotion(componentList);
            componentList.Add(CompSettingContrastEnhancer.CLASS_ID);
            componentList.Add(CompSettingAudioFormat.CLASS_ID);
            componentList.Add(CompSettingColorSpace.CLASS_ID);
            componentList.Add(DEVICE_MANAGER_CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);
            return componentList;
        }
    }
}
