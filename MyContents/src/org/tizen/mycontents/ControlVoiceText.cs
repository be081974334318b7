/*
 * Extension methods that assign spoken voice texts to a TV NUI control. Each does nothing while
 * openFlag is false, and any exception thrown by the assignment is logged rather than passed to
 * the caller.
 */
namespace org.tizen.mycontents
{
    public static class ControlVoiceText
    {
        /// <summary>
        /// Never changed in this class, so all three methods always perform their assignment; it
        /// works as one switch that would disable them together.
        /// </summary>
        private static bool openFlag = true;

        public static void SetVoiceText(this Tizen.TV.NUI.Control ctrl, string[] voiceTexts)
        {
            if (!openFlag)
            {
                return;
            }

            Logger.E("SetVoiceText voiceText: " + voiceTexts);
            try
            {
                ctrl.VoiceTexts = voiceTexts;
            }
            catch (System.Exception ex)
            {
                Logger.E("SetVoiceText error: " + ex.Message);
            }
        }

        public static void SetVoiceText(this Tizen.TV.NUI.Control ctrl, string voiceText)
        {
            if (!openFlag)
            {
                return;
            }

            Logger.E("SetVoiceText voiceText: " + voiceText);
            try
            {
                // Wraps the single text in a one-element array so it goes through the same
                // VoiceTexts property as the array overload.
                string[] voiceTexts = { voiceText };
                ctrl.VoiceTexts = voiceTexts;
            }
            catch (System.Exception ex)
            {
                Logger.E("SetVoiceText error: " + ex.Message);
            }
        }

        public static void SetTranslateVoiceText(this Tizen.TV.NUI.Control ctrl, string[] translatbleVoiceText)
        {
            if (!openFlag)
            {
                return;
            }

            try
            {

                // Unlike the two overloads above, this one does not log the text before assigning
                // it.
                ctrl.TranslatableVoiceTexts = translatbleVoiceText;
            }
            catch (System.Exception ex)
            {
                Logger.E("SetTranslateVoiceText error: " + ex.Message);
            }
        }
    }
}
