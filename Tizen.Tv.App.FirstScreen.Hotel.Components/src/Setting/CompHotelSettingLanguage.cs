/*
 * Provides a settings accelerator that holds one language element, whose UI shows the current menu
 * language and opens the hotel language popup when selected.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Hotel.Common;
using Tizen.Tv.App.FirstScreen.Hotel.ResourceHotel.Settings.Language;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Setting
{
    public sealed class CompHotelSettingLanguage : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/hotel.setting.layer.language";

        public CompHotelSettingLanguage(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Exactly one element is created, and index 0 becomes the current element, so Elements
            // is never empty after construction.
            this.Elements = new[]
            {
                new LanguageElement(this)
            };
            this.CurrentElement = this.Elements[0];
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelSettingLanguage(parent, instanceId);
        }
    }

    internal sealed class LanguageElement : Element
    {
        public LanguageElement(Entity parent)
            : base(parent, string.Empty)
        {
            // The menu holds a single LanguageMenuItem, so selecting the element has only the
            // language popup as its action.
            this.Menu = new List<MenuItem>()
            {
                new LanguageMenuItem()
            };
        }

        /// <summary>
        /// Rebuilds the UI each time it is called: it reads the MenuLanguage locale, maps it to a
        /// language name, and asks the hotel language resources for matching UI JSON.
        /// </summary>
        public override void Update()
        {
            string locale;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MenuLanguage, out locale);

            string localeName;
            LanguageUtil.GetLanguageNameFromLocale(locale, out localeName);

            this.UIJson = ResourceHotelLanguage.GetUIResources(localeName);
        }
    }
}
