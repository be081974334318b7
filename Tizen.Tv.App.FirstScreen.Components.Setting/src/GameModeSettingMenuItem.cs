/*
 * Menu entry that opens the settings app at the most specific game mode page that is visible, once
 * GameModeCommon confirms game mode can be used.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
  public sealed class GameModeSettingMenuItem : CompSettingMenuBase
  {
    /// <summary>
    /// Page ID built by appending a suffix to the GAME_MODE_SETTING menu ID; it is launched in
    /// place of the bare ID.
    /// </summary>
    public static readonly string GAME_MODE_SETTING_DETAIL_PAGE = CompSettingEnableChecker.GAME_MODE_SETTING + "-game-mode-auto";

    public GameModeSettingMenuItem(bool enable)
    {
      Enable = enable;
    }

    public override void Update()
    {
      // Enable is recomputed on each update, so the constructor value holds only until the first
      // Update.
      Enable = GameModeCommon.FlagGameModeEnable();
      Title = ResourceGameMode.Text(ResourceGameMode.ETextType.GotoGameModeSetting);
    }
    public override string VoiceMenuCommandSid()
    {
      return "TV_SID_QUICKSETTINGS_GO_TO_GAMEMODE_SETTINGS";
    }

    /// <summary>
    /// Target order is GAME_MODE_SETTING, then GAME_MODE_AUTO, then GAME_MODE as the fallback,
    /// unlike FlagGameModeEnable, which tries GAME_MODE first. A failed visibility query counts as
    /// not visible.
    /// </summary>
    public override void OnSelected()
    {
      base.OnSelected();
      if (GameModeCommon.ShowDisableInfomation())
      {
        return;
      }

      bool flagGameModeSettingVisible = false;
      if (CompSettingEnableChecker.GetInstance().FlagMenuVisible(CompSettingEnableChecker.GAME_MODE_SETTING, out flagGameModeSettingVisible)
        && flagGameModeSettingVisible)
      {
        // game mode auto
        CompSettingCommon.LaunchSettingApp(GAME_MODE_SETTING_DETAIL_PAGE, CompSettingCommon.ERelocateType.None);
        return;
      }

      bool flagGameModeAutoVisible = false;
      if (CompSettingEnableChecker.GetInstance().FlagMenuVisible(CompSettingEnableChecker.GAME_MODE_AUTO, out flagGameModeAutoVisible)
        && flagGameModeAutoVisible)
      {
        // game mode auto
        CompSettingCommon.LaunchSettingApp(CompSettingEnableChecker.GAME_MODE_AUTO, CompSettingCommon.ERelocateType.None);
        return;
      }

      // game mode
      CompSettingCommon.LaunchSettingApp(CompSettingEnableChecker.GAME_MODE, CompSettingCommon.ERelocateType.None);
    }
  }

}
