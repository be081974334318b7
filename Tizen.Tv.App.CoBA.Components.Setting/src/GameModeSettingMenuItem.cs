/*
 * A menu entry with the ID GameModeSetting and a localised "go to game mode setting" title. On
 * selection it sends a KPI menu-select event together with its parent element, then lets
 * GameModeCommon.ShowDisableInfomation block it with a message. Otherwise it opens the settings
 * app at the first enabled game mode page.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class GameModeSettingMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// The detail page id is the GAME_MODE_SETTING key with "-game-mode-auto" appended.
        /// </summary>
        public static readonly string GAME_MODE_SETTING_DETAIL_PAGE = CompSettingEnableChecker.GAME_MODE_SETTING+"-game-mode-auto";

        Tizen.TV.Service.CoBA.BPI.Element parent;

        public GameModeSettingMenuItem(Tizen.TV.Service.CoBA.BPI.Element parent, bool enable)
        {
            this.parent = parent;

            ID = "GameModeSetting";
            Enable = enable;
        }

        public override void Update()
        {
            Title = ResourceGameMode.Text(ResourceGameMode.TextType.GotoGameModeSetting);
        }

        public override string VoiceMenuCommandSid() { return "TV_SID_QUICKSETTINGS_GO_TO_GAMEMODE_SETTINGS"; }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);

            // True means a message has already been shown, so nothing is launched.
            if (GameModeCommon.ShowDisableInfomation()) return;

            bool flagEnableReason;
            // Pages are tried in order: the setting detail page, then the auto page. The plain
            // GAME_MODE page is the fallback, even when its own check would fail.
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE_SETTING, out flagEnableReason) && flagEnableReason)
            {
                CompSettingCommon.LaunchSettingApp(GAME_MODE_SETTING_DETAIL_PAGE, CompSettingCommon.RelocateType.None);
            }
            else if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE_AUTO, out flagEnableReason) && flagEnableReason)
            {
                CompSettingCommon.LaunchSettingApp(CompSettingEnableChecker.GAME_MODE_AUTO, CompSettingCommon.RelocateType.None);
            }
            else
            {
                CompSettingCommon.LaunchSettingApp(CompSettingEnableChecker.GAME_MODE, CompSettingCommon.RelocateType.None);
            }
        }
    }
}
