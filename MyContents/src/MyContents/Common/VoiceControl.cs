/*
 * Wraps the Tizen voice control client for the app. Initialize starts the client and, once it
 * reports Initialized, creates fresh command collections, subscribes to client events and calls
 * Prepare. When the client then moves from Initialized to Ready, a fixed set of localized phrases
 * is registered as foreground commands. Each recognized phrase that was registered is broadcast
 * through EventMediator, and the target depends on the current app status. cmdList is what the
 * client receives, and cmdDict mirrors it by phrase to block duplicates and look up results, so
 * both must change together. Deinitialize undoes the steps in reverse.
 */
using System;
using System.Collections.Generic;
using Tizen.Uix.VoiceControl;
using Tizen.TV.Service.SAF;
using TextResources;

namespace MyContents.Common
{
	public static class VoiceControl
	{
		/// <summary>
		/// Both are null until Initialize succeeds. Deinitialize leaves them as they are, and a
		/// later Initialize replaces them.
		/// </summary>
		private static VoiceCommandList cmdList = null;
		private static Dictionary<string, VoiceCommand> cmdDict = null;

		public static Tizen.Uix.VoiceControl.State CurrentState
		{
			get
			{
				return VoiceControlClient.State;
			}
		}

		public static void Initialize()
		{
			Logger.E("VoiceControl Initialize");

			VoiceControlClient.Initialize();

			if (CurrentState == Tizen.Uix.VoiceControl.State.Initialized)
			{
				// recreate cmdList and cmdDict if Initialize after Deinitialize
				cmdList = new VoiceCommandList();
				cmdDict = new Dictionary<string, VoiceCommand>();
				Logger.E("to set voice control callback");
				setCallback();
				prepare();
			}
			else
			{
				Logger.E("not initialized");
			}
		}

		public static void Deinitialize()
		{
			Logger.E("[VoiceControl] Deinitialize");
			// This is the reverse of Initialize: events are unsubscribed, then Unprepare runs,
			// then the client itself is deinitialized.
			removeCallback();
			unprepare();
			VoiceControlClient.Deinitialize();
		}

		private static void prepare()
		{
			Logger.E("VoiceControl prepare ");
			VoiceControlClient.Prepare();
		}

		private static void unprepare()
		{
			Logger.E("VoiceControl unprepare ");
			VoiceControlClient.Unprepare();
		}

		public static List<string> GetSupportedLanguages()
		{
			Logger.E("VoiceControl GetSupportedLanguages ");
			try
			{
				// The result is cast to List<string>. If the client returns some other collection
				// type, the cast throws; that exception, like any client error, is caught and
				// turned into a null return.
				List<string> supportedLanguage = (List<string>)VoiceControlClient.GetSupportedLanguages();
				Logger.E("VoiceControl GetSupportedLanguages list: " + supportedLanguage);
				return supportedLanguage;
			}
			catch (Exception e)
			{
				Logger.E("VoiceControl GetSupportedLanguages error: " + e.Message);
				return null;
			}

		}

		// function to add each command to a command list
		private static void addCommand(string cmd, CommandType cmdType = CommandType.Foreground)
		{

			try
			{
			    // A phrase already in cmdDict is skipped, so repeated AddCommandList calls put no
			    // duplicates in cmdList. If Initialize never succeeded, cmdDict is null, and the
			    // resulting exception is logged here.
			    if (cmdDict.ContainsKey(cmd))
			    {
			    	Logger.E(" cmd exist in cmdDict, return");
			    	return;
			    }
				var command = new VoiceCommand();
				command.Command = cmd;
				command.Type = cmdType;
				Logger.E("add command: " + command.Command);
				cmdList.Add(command);
				cmdDict.Add(cmd, command);
			}
			catch (Exception e)
			{
				Logger.E("addCommand error: " + e.Message);
			}
		}

		public static void AddCommandList(string[] cmds, CommandType cmdType = CommandType.Foreground)
		{
			Logger.E("AddCommandList  ");
			// cmds must not be null, because this loop is outside the try block. After adding, the
			// whole accumulated cmdList, not just the new phrases, is sent to the client for
			// cmdType.
			foreach (var cmd in cmds)
			{
				addCommand(cmd, cmdType);
			}
			try
			{
				VoiceControlClient.SetCommandList(cmdList, cmdType);
			}
			catch (Exception e)
			{
				Logger.E("AddCommandList error: " + e.Message);
			}
		}

		public static void RemoveCommandList(CommandType cmdType = CommandType.Foreground)
		{
			try
			{
				// The client list is unset first, and if that throws, the local collections are
				// left untouched. removeCommand edits only cmdList, so enumerating cmdDict in this
				// loop is safe, and cmdDict is emptied after the loop.
				VoiceControlClient.UnsetCommandList(cmdType);
				Logger.E("UnsetCommandList cmdType: " + cmdType);

				// clear cmdDict here
				foreach (KeyValuePair<string,VoiceCommand> item in cmdDict)
				{
					removeCommand(item.Key);
					Logger.E("removeCommand item.key: " + item.Key);
				}
				cmdDict.Clear();
			}
			catch (Exception e)
			{
				Logger.E("RemoveCommandList error: " + e.Message);
			}
		}

		private static void removeCommand(string cmd)
		{
			Logger.E("[VoiceControl] removeCommand cmd: " + cmd);
			try
			{
				// Only cmdList is changed here; the caller clears cmdDict.
				if (!cmdDict.ContainsKey(cmd))
				{
					Logger.E("no this cmd: " + cmd + ", return");
					return;
				}
				var command = cmdDict[cmd];
				Logger.E("command: " + command);
				cmdList.Remove(command);
			}
			catch (Exception e)
			{
				Logger.E("removeCommand error: " + e.Message);
			}
		}

		private static void setCallback()
		{
			Logger.E("VoiceControl setCallback");
			// Prevents subscribing when the client did not reach Initialized; Initialize checks
			// the same state before calling this method.
			if (CurrentState != Tizen.Uix.VoiceControl.State.Initialized)
			{
				Logger.E("voiceCtrol is not initilished, return");
				return;
			}
			try
			{
				VoiceControlClient.StateChanged += VoiceControlStateChanged;

				VoiceControlClient.ServiceStateChanged += VoiceControlServiceStateChanged;

				VoiceControlClient.CurrentLanguageChanged += VoiceControlCurrentLanguageChanged;

				VoiceControlClient.RecognitionResult += VoiceControlRecognitionResult;

				VoiceControlClient.ErrorOccured += VoiceControlErrorOccured;
			}
			catch (Exception e)
			{
				Logger.E("VoiceControl setCallback error: " + e.Message);
			}
		}

		private static void removeCallback()
		{
			Logger.E("[VoiceControl] removeCallback");
			try
			{
				VoiceControlClient.StateChanged -= VoiceControlStateChanged;

				VoiceControlClient.ServiceStateChanged -= VoiceControlServiceStateChanged;

				VoiceControlClient.CurrentLanguageChanged -= VoiceControlCurrentLanguageChanged;

				VoiceControlClient.RecognitionResult -= VoiceControlRecognitionResult;

				VoiceControlClient.ErrorOccured -= VoiceControlErrorOccured;
			}
			catch (Exception e)
			{
				Logger.E("[VoiceControl] removeCallback error: " + e.Message);
			}
		}

		private static void VoiceControlStateChanged(object sender, StateChangedEventArgs e)
		{
			// Callback function that is invoked when State changed.
			Logger.E("VoiceControlStateChanged Previous: " + e.Previous);
			Logger.E("VoiceControlStateChanged Current: " + e.Current);

			if (e.Current == Tizen.Uix.VoiceControl.State.Initialized)
			{
				Logger.E("current state is Initialized ");
			}
			else if (e.Current == Tizen.Uix.VoiceControl.State.Ready && e.Previous == Tizen.Uix.VoiceControl.State.Initialized )
			{
				// Commands are registered only on the step from Initialized to Ready, not on every
				// Ready. The phrases are localized strings, so a recognition result matches only
				// if its text equals the resource text that was registered.
				Logger.E("[VoiceControl]  add commands list");
				string[] cmdStrList = {
					TextResources.TextResources.Resources.UID_REPEAT,
					TextResources.TextResources.Resources.UID_REPEAT_ALL,
					TextResources.TextResources.Resources.UID_REPEAT_ONE,
					TextResources.TextResources.Resources.UID_REPEAT_OFF_2,
					TextResources.TextResources.Resources.UID_SHUFFLE,
					TextResources.TextResources.Resources.UID_TURN_ON_SHUFFLE,
					TextResources.TextResources.Resources.UID_TURN_OFF_SHUFFLE,
					TextResources.TextResources.Resources.UID_PICTURE_OFF,
				    TextResources.TextResources.Resources.UID_OPTIONS,
					TextResources.TextResources.Resources.UID_FILTER,
					TextResources.TextResources.Resources.UID_FILTER_BY_ALL,
					TextResources.TextResources.Resources.UID_FILTER_BY_MUSIC,
					TextResources.TextResources.Resources.UID_FILTER_BY_PHOTOS,
					TextResources.TextResources.Resources.UID_FILTER_BY_RECORDED_TV,
					TextResources.TextResources.Resources.UID_FILTER_BY_VIDEOS,
					TextResources.TextResources.Resources.COM_SID_SORT,
					TextResources.TextResources.Resources.UID_SORT_BY_TITLE,					
					TextResources.TextResources.Resources.UID_SORT_BY_DATE,
					TextResources.TextResources.Resources.UID_SORT_BY_CHANNEL,
					TextResources.TextResources.Resources.UID_TENTH,
					TextResources.TextResources.Resources.UID_ELEVENTH,
					TextResources.TextResources.Resources.UID_TWELFTH,
					TextResources.TextResources.Resources.UID_THIRTEENTH,
					TextResources.TextResources.Resources.UID_FOURTEENTH,
					TextResources.TextResources.Resources.UID_FIFTEENTH,
					TextResources.TextResources.Resources.UID_SIXTEENTH,
					TextResources.TextResources.Resources.UID_SEVENTEENTH,
					TextResources.TextResources.Resources.UID_EIGHTEENTH,
				};
				AddCommandList(cmdStrList);
			}
		}

		private static void VoiceControlServiceStateChanged(object sender, ServiceStateChangedEventArgs e)
		{
			// Callback function that is invoked when ServiceState changed.
			Logger.E("[VoiceControl] VoiceControlServiceStateChanged Previous: " + e.Previous);
			Logger.E("[VoiceControl] VoiceControlServiceStateChanged Current: " + e.Current);

			if (e.Current == Tizen.Uix.VoiceControl.ServiceState.Ready)
			{
				Logger.E("ServiceState is ready");
			}
		}

		private static void VoiceControlCurrentLanguageChanged(object sender, Tizen.Uix.VoiceControl.CurrentLanguageChangedEventArgs e)
		{
			// Only logs the change; cmdDict and cmdList keep the phrases registered earlier.
			Logger.E("[VoiceControl] VoiceControlRecognitionResult PreviousLanguage: " + e.PreviousLanguage);
			Logger.E("[VoiceControl] VoiceControlRecognitionResult CurrentLanguage: " + e.CurrentLanguage);
		}

		private static void VoiceControlRecognitionResult(object sender, RecognitionResultEventArgs e)
		{
			// Callback function that is invoked when a command is recognized correctly.
			Logger.E("VoiceControlRecognitionResult e.Resulte.ResultMessage: " + e.Result.ResultMessage);

			// Only phrases this class registered are acted on; anything else the client reports is
			// dropped.
			if (!cmdDict.ContainsKey(e.Result.ResultMessage))
			{
				Logger.E("key is not in Dict, return");
				return;
			}

			Logger.E("key is in Dict, to trigger event");

			// The navigation event goes to the grid or to the music list, depending on status; in
			// any other status neither one fires.
			if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatus.GridView)
			{
				Logger.E("browser view");
			    EventMediator.Trigger("GridViewVoiceNaviCmd", e.Result.ResultMessage);
			}
			else if (MyContentsStatusMachine.GetCurrentStatus() == MyContentsStatus.MusicListView)
			{
				Logger.E("music view");
			    EventMediator.Trigger("MusicListVoiceNaviCmd", e.Result.ResultMessage);
			}

			// These two events fire for every registered phrase, whatever the status. Their
			// handlers therefore also receive navigation and ordinal phrases and must ignore what
			// they do not handle.
			EventMediator.Trigger("ChangePlayModeVoiceCmd", e.Result.ResultMessage);

			Logger.E("enter into filter or sort change");
			EventMediator.Trigger("FilterSortChangeVoiceCmd", e.Result.ResultMessage);

		}

		private static void VoiceControlErrorOccured(object sender, ErrorOccuredEventArgs e)
		{
			Logger.E("VoiceControlErrorOccured error:" + e.ErrorValue);
		}
	}
}
