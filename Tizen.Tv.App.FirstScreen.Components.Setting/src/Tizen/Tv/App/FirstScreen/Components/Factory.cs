/*
 * Registers the setting components with the version manager passed in. Each component's class id
 * is paired with an agent that wraps its Alloc method in a DelegateFork, and every entry gets the
 * same second agent argument, 1.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Setting;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class Factory : IComponentFactory
    {
        /// <summary>
        /// The manager is taken by ref but never reassigned. The method only calls Add on it,
        /// fourteen times in a fixed order, and returns true without any condition.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompSetting.CLASS_ID, new ComponentAgent(new DelegateFork(CompSetting.Alloc), 1));
            cvm.Add(CompSettingLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingLayer.Alloc), 1));
            cvm.Add(CompSettingAudioLang.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAudioLang.Alloc), 1));
            cvm.Add(CompSettingCaption.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingCaption.Alloc), 1));
            cvm.Add(CompSettingGameMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingGameMode.Alloc), 1));
            cvm.Add(CompSettingNetwork.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingNetwork.Alloc), 1));
            cvm.Add(CompSettingPictureMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureMode.Alloc), 1));
            cvm.Add(CompSettingPip.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPip.Alloc), 1));
            cvm.Add(CompSettingSeniorMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSeniorMode.Alloc), 1));
            cvm.Add(CompSettingSleepTimer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSleepTimer.Alloc), 1));
            cvm.Add(CompSettingSoundMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSoundMode.Alloc), 1));
            cvm.Add(CompSettingSoundOutput.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSoundOutput.Alloc), 1));
            cvm.Add(CompSettingSubtitle.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSubtitle.Alloc), 1));
            cvm.Add(CompSettingStoreDemo.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingStoreDemo.Alloc), 1));
            return true;
        }
    }
}
