/*
 * Extension methods that set a TV NUI Control's voice texts from an array, from one string wrapped
 * in a one-element array, or as translatable texts, each skipped while openFlag is false.
 */
using System;
using Tizen.TV.NUI;

namespace MyContents.Common
{
    public static class ControlVoiceText
    {
        private static bool openFlag = true;
        public static void SetVoiceText(this Tizen.TV.NUI.Control ctrl, string[] voiceTexts)
        {
            if (!openFlag || ctrl == null) return;
            Logger.E("SetVoiceText voiceText: " + voiceTexts);

            ctrl.VoiceTexts = voiceTexts;
        }

        public static void SetVoiceText(this Tizen.TV.NUI.Control ctrl, string voiceText)
        {
            if (!openFlag || ctrl == null) return;
            Logger.E("SetVoiceText single voiceText: " + voiceText);
            ctrl.VoiceTexts = new string[] { voiceText };
        }
        /// <summary>
        /// Unlike the other two methods this one has no null check; any exception from the
        /// assignment, a null control included, is caught and logged instead of reaching the
        /// caller.
        /// </summary>
        public static void SetTranslateVoiceText(this Tizen.TV.NUI.Control ctrl, string[] translatbleVoiceText)
        {
            if (!openFlag) return;
            try
            {
                ctrl.TranslatableVoiceTexts = translatbleVoiceText;
            }
            catch (Exception e)
            {
                Logger.E("SetTranslateVoiceText error: " + e.Message);
            }
        }
        }
}
