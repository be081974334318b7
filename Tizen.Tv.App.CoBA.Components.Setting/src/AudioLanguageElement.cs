/*
 * Wraps one audio track as a setting element with a single AudioLangMenuItem, and Update turns the
 * stored AudioLanguageElementData into UI JSON through ResourceAudioLang.Data. The private flagDim
 * starts as the inverse of the enable argument, UpdateEnable resets it, and UIData ORs in the
 * data's own flagDim, so a data entry marked flagDim is always rendered dimmed.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class AudioLanguageElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Plain data record filled by the owning setting from the track source; index is the
        /// track's position in the list.
        /// </summary>
        public class AudioLanguageElementData
        {
            public int index;
            public int languageCode;
            public string languageName;
            public string descriptor;
            public string formatName;
            public bool flagDim = false;
        }

        public AudioLanguageElement(Component parent, AudioLanguageElementData data, bool enable) : base(parent)
        {
            flagDim = !enable;

            audioLanguageElementData = data;

            Menu = new List<MenuItem>();
            // The menu item is dimmed when either the element is disabled or the data itself
            // carries flagDim.
            Menu.Add(new AudioLangMenuItem(this, flagDim || audioLanguageElementData.flagDim));

            ChangeMenuVisibility();
        }

        public override void Update()
        {
            UIJson = UIData(audioLanguageElementData);
        }

        public AudioLanguageElementData ElementData()
        {
            return audioLanguageElementData;
        }

        private string UIData(AudioLanguageElementData audioLanguageElementData)
        {
            ResourceAudioLang.InputData inputData = new ResourceAudioLang.InputData();
            inputData.languageName = audioLanguageElementData.languageName;
            inputData.descriptor = audioLanguageElementData.descriptor;
            inputData.formatName = audioLanguageElementData.formatName;
            inputData.languageIndex = audioLanguageElementData.index;

            FSLogger.Debug("inputData.languageName: " + inputData.languageName);
            FSLogger.Debug("inputData.descriptor: " + inputData.descriptor);
            FSLogger.Debug("inputData.formatName: " + inputData.formatName);
            FSLogger.Debug(string.Format("inputData.languageIndex: {0}", inputData.languageIndex));
            FSLogger.Debug(string.Format("inputData.flagDim: {0}", audioLanguageElementData.flagDim));

            // OR-assignment: with enable true but data.flagDim true, the JSON is built dimmed, and
            // the field stays true until UpdateEnable resets it.
            flagDim |= audioLanguageElementData.flagDim;

            return ResourceAudioLang.Data(inputData, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                foreach (MenuItem menu in Menu)
                {
                    menu.Enable = enable;
                    menu.Update();
                }
            }

            // Reset only after the menu items are updated; the next Update combines it again with
            // the data flag.
            flagDim = !enable;
        }

        private bool flagDim = false;
        private AudioLanguageElementData audioLanguageElementData;
    }
}
