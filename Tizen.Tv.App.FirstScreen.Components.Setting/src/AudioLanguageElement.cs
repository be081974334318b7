/*
 * Wraps one audio language entry as a setting element. The constructor stores the entry data and a
 * single menu item, and Update or UpdateEnable turn that data into UIJson through
 * ResourceAudioLang. The element's own dim state is combined with the entry's dim flag, so the
 * entry can keep the element dimmed whatever enable says.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Presentation;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed class AudioLanguageElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// True means dimmed. It starts as the inverse of enable and also takes on the data's dim
        /// flag each time UIData runs.
        /// </summary>
        private bool flagDim = false;
        private AudioLanguageElementData audioLanguageElementData;

        public AudioLanguageElement(Component parent, AudioLanguageElementData data, bool enable) : base(parent)
        {
            flagDim = !enable;
            audioLanguageElementData = data;

            Menu = new List<MenuItem>();
            // The menu item is dimmed if either the caller disabled the element or the entry data
            // itself is marked dim.
            Menu.Add(new AudioLangMenuItem(this.flagDim | audioLanguageElementData.flagDim));
        }

        public override void Update()
        {
            UIJson = UIData(audioLanguageElementData);
        }

        public class AudioLanguageElementData // all element data contained in this class
        {
            public int index;
            public int languageCode;
            public string languageName;
            public string formatName;
            public bool flagDim = false;
        }

        public AudioLanguageElementData ElementData()
        {
            return audioLanguageElementData;
        }
        
        private string UIData(AudioLanguageElementData audioLanguageElementData)
        {
            ResourceAudioLang.InputData inputData = new ResourceAudioLang.InputData();
            inputData.languageName = audioLanguageElementData.languageName;
            inputData.formatName = audioLanguageElementData.formatName;
            inputData.languageIndex = audioLanguageElementData.index;
            
            Logger.Debug("inputData.languageName: " + inputData.languageName);
            Logger.Debug("inputData.formatName: " + inputData.formatName);
            Logger.Debug("inputData.languageIndex: " + inputData.languageIndex.ToString());
            Logger.Debug("inputData.flagDim" + audioLanguageElementData.flagDim.ToString());

            // The OR keeps the dim state: with data.flagDim true, flagDim is true again even right
            // after UpdateEnable(true) has cleared it.
            flagDim |= audioLanguageElementData.flagDim;

            return ResourceAudioLang.Data(inputData, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            // Skips the work when the requested state already matches. For example, enable false
            // with flagDim true returns at once.
            if (enable == !flagDim)
                return;

            if( Menu != null ){
                foreach (MenuItem menu in Menu){
                    menu.Enable = enable;
                    menu.Update();
                }
            }      

            flagDim = !enable;

            UIJson = UIData(audioLanguageElementData);
        }      
    }
}
