/*
 * One mode tile of the contrast enhancer setting. It holds a UI type and a dim flag, which is the
 * inverse of its enable state. Update builds UIJson from both, while UpdateEnable only flips the
 * flag, so the JSON changes on the next Update.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class ContrastEnhancerElement : SettingAcceleratorElementBase
    {
        private ResourceContrastEnhancer.UIType uiType;
        private bool flagDim = false;

        public ContrastEnhancerElement(Component parent, ResourceContrastEnhancer.UIType type, bool enable)
        : base(parent)
        {
            FSLogger.Debug($"UIType: {type}, enable: {enable}");
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceContrastEnhancer.Data(uiType, flagDim);
            FSLogger.Debug("UIJson: " + UIJson);
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
}
