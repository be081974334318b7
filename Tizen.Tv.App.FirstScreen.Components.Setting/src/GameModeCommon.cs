/*
 * Shared helpers for the game mode menu entries. FlagGameModeEnable asks the enable checker
 * whether game mode can be used. ShowDisableInfomation uses that answer to either let a selection
 * proceed or show an explanatory popup. FlagSupportAutoMode combines a config value with the
 * detected device name of the current input source.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
  public sealed class GameModeCommon
  {
    /// <summary>
    /// Checks GAME_MODE, then GAME_MODE_AUTO, then GAME_MODE_SETTING. The first one that is visible
    /// decides alone: it gives true only if its enable query succeeds and reports enabled. A later
    /// ID is never consulted once an earlier one is visible, and if none is visible the result is
    /// false.
    /// </summary>
    public static bool FlagGameModeEnable()
    {
      bool flagGameModeMenuVisible = false;
      CompSettingEnableChecker.GetInstance().FlagMenuVisible(CompSettingEnableChecker.GAME_MODE, out flagGameModeMenuVisible);
      if (flagGameModeMenuVisible)
      {
        if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE, out bool gameModeMenuEnable))
        {
          if (gameModeMenuEnable)
          {
            return true;
          }
        }
        return false;
      }

      CompSettingEnableChecker.GetInstance().FlagMenuVisible(CompSettingEnableChecker.GAME_MODE_AUTO, out bool flagGameModeAutoMenuVisible);
      if (flagGameModeAutoMenuVisible)
      {
        if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE_AUTO, out bool gameModeAutoMenuEnable))
        {
          if (gameModeAutoMenuEnable)
          {
            return true;
          }
        }
        return false;
      }

      CompSettingEnableChecker.GetInstance().FlagMenuVisible(CompSettingEnableChecker.GAME_MODE_SETTING, out bool flagGameModeSettingMenuVisible);
      if (flagGameModeSettingMenuVisible)
      {
        if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE_SETTING, out bool gameModeSettingMenuEnable))
        {
          if (gameModeSettingMenuEnable)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Returns false, with no popup, only when the settings service is ready and game mode is
    /// enabled. Otherwise it shows a gray-dimmed popup with a single OK button and returns true so
    /// callers stop. The message is NotAvailable, or FunctionIsNotReady when the service is not
    /// ready.
    /// </summary>
    public static bool ShowDisableInfomation()
    {
      string message = ResourceGameMode.Text(ResourceGameMode.ETextType.NotAvailable);
      if (Tizen.TV.Service.Settings.Settings.FlagServiceReady())
      {
        if (FlagGameModeEnable())
        {
          return false;
        }

      }
      else
      {
        message = ResourceGameMode.Text(ResourceGameMode.ETextType.FunctionIsNotReady);
      }

      List<MessageBox.Button> button = new List<MessageBox.Button>
      {
        new MessageBox.Button(ResourceGameMode.Text(ResourceGameMode.ETextType.Ok), null),
      };

      string title = ResourceGameMode.Text(ResourceGameMode.ETextType.GameMode);
      MessageBox popup = new MessageBox(title, message, button, 0, MessageBox.DimType.Gray);
      popup.Show();

      return true;
    }

    /// <summary>
    /// Auto mode needs a nonzero GameMode config value and a current source whose detected name
    /// equals one of two exact strings. A failed config read, a null list or source info, a failed
    /// source ID lookup or any exception yields false.
    /// </summary>
    public static bool FlagSupportAutoMode()
    {
      try
      {
        if (!ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.GameMode, out int gameModeSupport))
        {
          Logger.Debug("Get EIntKey.GameMode is failed");
          return false;
        }
        Logger.Debug("gameMode, 0 do not support Auto, 1,2,3 support Auto: " + gameModeSupport);
        // As the log line states, 0 means no auto support, while 1, 2 and 3 support it.
        if (gameModeSupport == 0)
        {
          return false;
        }

        SourceManager sourceManager = SourceManager.GetInstance();
        List<string> sourceList;
        sourceManager.GetCurrentList(out sourceList);
        if (sourceList == null)
        {
          Logger.Debug("sourceList is null");
          return false;
        }

        string currentSourceId;
        if (!sourceManager.GetCurrentSourceID(out currentSourceId))
        {
          Logger.Debug("GetCurrentSourceID is failed");
          return false;
        }
        Logger.Debug("currentSourceId: " + currentSourceId);

        SourceInfo sourceInfo;
        sourceManager.GetSourceInfo(currentSourceId, out sourceInfo);
        if (sourceInfo == null)
        {
          Logger.Debug("sourceInfo is null");
          return false;
        }
        Logger.Debug("sourceInfo.SourceType: " + sourceInfo.SourceType);
        Logger.Debug("sourceInfo.ConnectionState: " + sourceInfo.ConnectionState);
        Logger.Debug("sourceInfo.DetectedName: " + sourceInfo.DetectedName);
        // Exact, case-sensitive comparison against the detected device name.
        if (sourceInfo.DetectedName == "PlayStation 4" || sourceInfo.DetectedName == "XBOX One")
        {
          return true;
        }
        return false;
      }
      catch (Exception exception)
      {
        Logger.Exception(exception);
        return false;
      }
    }
  }
}
