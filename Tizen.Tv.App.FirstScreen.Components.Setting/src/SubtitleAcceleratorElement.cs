/*
 * Builds the subtitle accelerator elements for the settings screen and the menu item they share.
 * Each element gets a new one-entry Menu holding a SubtitleMenuItem. Each element also keeps a dim
 * flag, which is the inverse of its enable state, and turns it into UIJson through
 * ResourceSubtitle.Data. The multi-language element also passes the subtitle name and whether its
 * mode is hearing impaired. Selecting the menu item opens the settings app at the accessibility
 * shortcuts page.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal abstract class SubtitleBaseElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Each element gets its own Menu list, so elements never share a menu item.
        /// </summary>
        public SubtitleBaseElement(Presentation.Entity parent, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new SubtitleMenuItem(enable));
        }
    }

    internal sealed class SubtitleMultiLanguageElement: SubtitleBaseElement
    {
        public struct SubtitleElementData
        {
            public int index;
            public int languageCode;
            public string subtitleName;
            public int subtitleMode;
        }
        /// <summary>
        /// SubtitleElementData is a struct, so this field holds a copy, and later changes to the
        /// caller's value do not reach it.
        /// </summary>
        public SubtitleElementData elementData;
        /// <summary>
        /// True means dimmed; it always holds the inverse of the latest enable value.
        /// </summary>
        bool flagDim = false;

        public SubtitleMultiLanguageElement(Component parent, SubtitleElementData subtitleElementData, bool enable) : base(parent, enable)
        {
            elementData = subtitleElementData;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = UIData(elementData);
        }

        private string UIData(SubtitleElementData subtitleElementData)
        {
            var data = new ResourceSubtitle.InputData();
            data.subtitleName = elementData.subtitleName;
            // True only when subtitleMode equals the HearingImpaired value; every other mode gives
            // false.
            data.subtitleHohMode = elementData.subtitleMode == (int)ResourceSubtitle.ESubtitleMode.HearingImpaired;

            return ResourceSubtitle.Data(ResourceSubtitle.EUIType.MultiLanguage, data, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            // Example: with flagDim false, enable true returns at once without rebuilding UIJson,
            // while enable false sets flagDim to true and rebuilds UIJson in the dimmed form.
            if (enable == !flagDim)
            {
                return;
            }
            flagDim = !enable;
            UIJson = UIData(elementData);
        }
    }

    internal sealed class SubtitleOffElement: SubtitleBaseElement
    {
        /// <summary>
        /// Same dim rule as the multi-language element, but the Off UI needs no subtitle data.
        /// </summary>
        bool flagDim = false;
        public SubtitleOffElement(Component parent, bool enable) : base(parent, enable)
        {
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceSubtitle.Data(ResourceSubtitle.EUIType.Off, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            if (enable == !flagDim)
            {
                return;
            }
            flagDim = !enable;
            UIJson = ResourceSubtitle.Data(ResourceSubtitle.EUIType.Off, flagDim);
        }
    }

    public sealed class SubtitleMenuItem: CompSettingMenuBase
    {
        public SubtitleMenuItem(bool enable)
        {
            Enable = true;
        }

        public override void Update()
        {
            Title = ResourceSubtitle.Text(ResourceSubtitle.ETextType.SubtitleSetup);
        }

        /// <summary>
        /// Fixed voice command id that ties this item to the accessibility shortcuts menu.
        /// </summary>
        public override string VoiceMenuCommandSid()
        {
            return "UID_ACCESSIBILITY_SHORTCUTS";
        }

        public override void OnSelected()
        {
            // Base handling runs before the settings app is launched.
            base.OnSelected();
            CompSettingCommon.LaunchSettingApp("accessibility-shortcuts", CompSettingCommon.ERelocateType.Below);
            return;
        }
    }
}
