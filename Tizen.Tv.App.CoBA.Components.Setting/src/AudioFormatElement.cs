/*
 * Represents one audio-format entry of the setting tile. It keeps the entry's UI type and a dim
 * flag that is the inverse of the enable value, and builds its UIJson from both when Update runs.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// ComponentID: s/setting.layer.audioformat
    /// </summary>
    internal sealed class AudioFormatElement : SettingAcceleratorElementBase
    {
        ResourceAudioFormat.UIType uiType;
        bool flagDim = false;

        public AudioFormatElement(Component parent, ResourceAudioFormat.UIType type, bool enable) : base(parent)
        {
            FSLogger.Debug($"UIType: { type }, enable: { enable }");
            this.uiType = type;
            this.flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceAudioFormat.Data(uiType, flagDim);
            FSLogger.Debug("UIJson: " + UIJson);
        }

        /// <summary>
        /// Only the flag is stored here, so UIJson keeps the old dim state until Update is called
        /// again.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            this.flagDim = !enable;
        }
    }
}
