/*
 * Settings accelerator element that holds a single sound mode menu item. The constructor reads the
 * AI audio scene status once and hands it to that item. Update rebuilds UIJson from the UI type,
 * the dim flag and a fresh AI status read. UpdateEnable pushes the enable state to the menu items
 * and stores its inverse as the dim flag.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class SoundModeElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Value the daemon reports when AI audio scene mode is on; any other value counts as off.
        /// </summary>
        private static readonly int AiAudioSceneBasedOn = 1;

        private ResourceSoundMode.UIType uiType;
        private bool flagDim = false;

        public SoundModeElement(Component parent, ResourceSoundMode.UIType type, bool enable) : base(parent)
        {
            FSLogger.Debug(string.Format("enable: {0}", enable));

            Menu = new System.Collections.Generic.List<MenuItem>();
            // The status passed here stays fixed inside the menu item; later AI reads in Update
            // affect only UIJson.
            Menu.Add(new SoundModeMenuItem(this, AiSoundtatus()));
            ChangeMenuVisibility();
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            bool aiStatus = AiSoundtatus();
            UIJson = ResourceSoundMode.Data(uiType, flagDim, aiStatus);
        }

        /// <summary>
        /// A non-success return code or an exception both yield false, so a daemon failure looks
        /// the same as AI being off.
        /// </summary>
        private bool AiSoundtatus()
        {
            using (new CheckDeadlock("AvocGetAiAudioSceneBased"))
            {
                try
                {
                    LibavocEnum.AvocErrore ret = Avocd.AvocGetAiAudioSceneBased(out int value);
                    if (ret != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error("AvocGetAiAudioSceneBased failed");
                        return false;
                    }

                    FSLogger.Debug(string.Format("AvocGetAiAudioSceneBased: {0}", value));
                    return value == AiAudioSceneBasedOn;
                }
                catch (System.Exception ex)
                {
                    FSLogger.Exception(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// flagDim is updated after the items are refreshed, so the new dim state reaches UIJson
        /// only on the next Update call.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            FSLogger.Debug(string.Format("enable: {0}, flagDim: {1}", enable, flagDim));

            if (Menu != null)
            {
                foreach (MenuItem menuItem in Menu)
                {
                    menuItem.Enable = enable;
                    menuItem.Update();
                }
            }
            flagDim = !enable;
        }
    }
}
