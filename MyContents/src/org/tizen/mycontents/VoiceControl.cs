/*
 * Connects the app to the platform voice control client and turns recognized phrases into
 * EventMediator events. Initialize starts the client, and only if it reaches Initialized builds
 * the shared command list and lookup dictionary, subscribes to client events and prepares it. When
 * the client then moves from Initialized to Ready, a fixed set of localized commands is
 * registered. A recognition result is forwarded only if its text is a registered command.
 * Deinitialize unsubscribes, unprepares and releases the client, but leaves the two collections as
 * they are.
 */
using System;
using System.Collections.Generic;
using Tizen.Uix.VoiceControl;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI.Component;

namespace org.tizen.mycontents
{
    using TextResources = global::TextResources.TextResources;

    public static class VoiceControl
    {
        public static State CurrentState
        {
            // Read from the client on every access; nothing is cached here.
            get { return VoiceControlClient.State; }
        }

        /// <summary>
        /// Initialize the voice control event
        /// </summary>
        public static void Initialize()
        {
            Logger.E("VoiceControl Initialize");
            VoiceControlClient.Initialize();  // Initialize VoiceControl Client

            // If the client did not reach Initialized, cmdList and cmdDict stay null and no events
            // are wired, so no recognition result is ever delivered.
            if (CurrentState == State.Initialized)
            {
                cmdList = new VoiceCommandList();
                cmdDict = new Dictionary<string, VoiceCommand>();
                Logger.E("to set voice control callback");
                // Events are subscribed before prepare() so VoiceControlStateChanged can see the
                // move to Ready, which is where the commands get registered.
                setCallback();
                prepare();
            }
            else
            {
                Logger.E("not initialized");
            }
        }
        /// <summary>
        /// Deinitialize the voice control event
        /// </summary>
        public static void Deinitialize()
        {
            Logger.E("[VoiceControl] Deinitialize");
            // Handlers are removed before the client is unprepared and released. Registered
            // commands are not unset here.
            removeCallback();
            unprepare();
            VoiceControlClient.Deinitialize();
        }

        private static  void prepare()
        {
            Logger.E("VoiceControl prepare ");
            VoiceControlClient.Prepare(); // Prepare VoiceControl Client

        }
        private static  void unprepare()
        {
            Logger.E("VoiceControl unprepare ");
            VoiceControlClient.Unprepare(); // Unprepare
        }
        /// <summary>
        /// Get supported languages
        /// </summary>
        /// <returns>The supported languages.</returns>
        public static List<string> GetSupportedLanguages()
        {
            Logger.E("VoiceControl GetSupportedLanguages ");
            try
            {
                // The cast assumes the client returns a List<string>. Any failure, including a
                // different collection type, is logged and null is returned, so callers must
                // handle null.
                List<string> languageList = (List<string>)VoiceControlClient.GetSupportedLanguages();
                Logger.E("VoiceControl GetSupportedLanguages list: " + languageList);
                return languageList;
            }
            catch (Exception e)
            {
                Logger.E("VoiceControl GetSupportedLanguages error: " + e.Message);
                return null;
            }
            
        }

        private static void addCommand(string cmd, CommandType cmdType = CommandType.Foreground)
        {
            try
            {
                VoiceCommand command;
                //exist in dict
                if (cmdDict.ContainsKey(cmd))
                {
                    Logger.E(" cmd exist in cmdDict, return");
                    return;
                }
                //not exist in dict                
                command = new VoiceCommand();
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
            foreach (string cmd in cmds)
            {
                addCommand(cmd, cmdType);
            }
            try
            {
                // The whole accumulated cmdList is sent, not just the commands passed in, so
                // earlier commands are registered again under this cmdType.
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
                // The client's list for this type is unset first, but every local command is
                // dropped, whatever type it was added with. The loop removes each command from
                // cmdList only. The dictionary is emptied after the loop because changing it
                // inside foreach would throw.
                VoiceControlClient.UnsetCommandList(cmdType);
                Logger.E("UnsetCommandList cmdType: " + cmdType);
                foreach (var item in cmdDict)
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
                // Unknown text is ignored. This method never touches cmdDict, so the caller has to
                // clear it.
                if (!cmdDict.ContainsKey(cmd))
                {
                    Logger.E("no this cmd: " + cmd + ", return");
                    return;
                }

                VoiceCommand command = cmdDict[cmd];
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
            // Guards against subscribing while the client is in any other state; in that case no
            // handler is attached.
            if (CurrentState != State.Initialized)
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
            Logger.E("VoiceControlStateChanged Previous: " + e.Previous); // Get previous state
            Logger.E("VoiceControlStateChanged Current: " + e.Current);  // Get current state
            if (e.Current == State.Initialized)
            {
                Logger.E("current state is Initialized ");
            }
            else if (e.Current == State.Ready && e.Previous == State.Initialized)
            {
                Logger.E("[VoiceControl]  add commands list");
                
                // Commands are added only on the Initialized-to-Ready move, not on other
                // transitions into Ready. The phrases come from TextResources, so they follow the
                // current UI language. The ordinal words match those Utility.GetNumberFromText
                // converts to 10 through 18.
                string[] cmds = { TextResources.Resources.UID_REPEAT,
                                      TextResources.Resources.UID_REPEAT_ALL,
                                      TextResources.Resources.UID_REPEAT_ONE,
                                      TextResources.Resources.UID_REPEAT_OFF_2,
                                      TextResources.Resources.UID_SHUFFLE,
                                      TextResources.Resources.UID_TURN_ON_SHUFFLE,
                                      TextResources.Resources.UID_TURN_OFF_SHUFFLE,
                                      TextResources.Resources.UID_PICTURE_OFF,
                                      TextResources.Resources.UID_OPTIONS,
                                      TextResources.Resources.UID_FILTER,
                                      TextResources.Resources.UID_FILTER_BY_ALL,
                                      TextResources.Resources.UID_FILTER_BY_MUSIC,
                                      TextResources.Resources.UID_FILTER_BY_PHOTOS,
                                      TextResources.Resources.UID_FILTER_BY_RECORDED_TV,
                                      TextResources.Resources.UID_FILTER_BY_VIDEOS,
                                      TextResources.Resources.UID_SORT,
                                      TextResources.Resources.UID_SORT_BY_TITLE,
                                      TextResources.Resources.UID_SORT_BY_DATE,
                                      TextResources.Resources.UID_SORT_BY_CHANNEL,
                                      TextResources.Resources.UID_TENTH,
                                      TextResources.Resources.UID_ELEVENTH,
                                      TextResources.Resources.UID_TWELFTH,
                                      TextResources.Resources.UID_THIRTEENTH,
                                      TextResources.Resources.UID_FOURTEENTH,
                                      TextResources.Resources.UID_FIFTEENTH,
                                      TextResources.Resources.UID_SIXTEENTH,
                                      TextResources.Resources.UID_SEVENTEENTH,
                                      TextResources.Resources.UID_EIGHTEENTH
                };
                // Registered with the default Foreground command type.
                AddCommandList(cmds);
            }
        }

        private static void VoiceControlServiceStateChanged(object sender, ServiceStateChangedEventArgs e)
        {
            Logger.E("[VoiceControl] VoiceControlServiceStateChanged Previous: " + e.Previous);
            Logger.E("[VoiceControl] VoiceControlServiceStateChanged Current: " + e.Current);
            if (e.Current == ServiceState.Ready)
            {
                Logger.E("ServiceState is ready");
            }
        }

        private static void VoiceControlCurrentLanguageChanged(object sender, CurrentLanguageChangedEventArgs e)
        {
            Logger.E("[VoiceControl] VoiceControlRecognitionResult PreviousLanguage: " + e.PreviousLanguage);
            Logger.E("[VoiceControl] VoiceControlRecognitionResult CurrentLanguage: " + e.CurrentLanguage);
        }

        private static void VoiceControlRecognitionResult(object sender, RecognitionResultEventArgs e)
        {
            Logger.E("VoiceControlRecognitionResult e.Resulte.ResultMessage: " + e.Result.ResultMessage);
            // The recognized text must equal a registered phrase exactly; anything else is dropped
            // here.
            if (!cmdDict.ContainsKey(e.Result.ResultMessage))
            {
                Logger.E("key is not in Dict, return");
                return;
            }
            else
            {
                Logger.E("key is in Dict, to trigger event");
                // Status 1 sends the phrase to the grid view and status 3 to the music list; any
                // other status skips both.
                if (MyContentsStatusMachine.GetCurrentStatus() == 1)
                {
                    Logger.E("browser view");
                    EventMediator.Trigger("GridViewVoiceNaviCmd", e.Result.ResultMessage);
                }
                else if (MyContentsStatusMachine.GetCurrentStatus() == 3)
                {
                    Logger.E("music view");
                    EventMediator.Trigger("MusicListVoiceNaviCmd", e.Result.ResultMessage);
                }

                // These two events fire for every registered phrase regardless of status, with the
                // raw phrase as payload, and each listener decides whether it applies.
                EventMediator.Trigger("ChangePlayModeVoiceCmd", e.Result.ResultMessage);
                Logger.E("enter into filter or sort change");
                EventMediator.Trigger("FilterSortChangeVoiceCmd", e.Result.ResultMessage);
            }
        }

        private static void VoiceControlErrorOccured(object sender, ErrorOccuredEventArgs e)
        {
            Logger.E("VoiceControlErrorOccured error:" + e.ErrorValue); // Get error value
        }


        /// <summary>
        /// Shared by all methods. Both stay null until Initialize sees the Initialized state, so
        /// the command methods only work after that.
        /// </summary>
        private static VoiceCommandList cmdList = null;
        private static Dictionary<string, VoiceCommand> cmdDict = null;
    }

}
