/*
 * Presents the senior mode setting as a two-element Off/On selector backed by the AVOC service.
 * The constructor works out whether the setting is enabled, builds one element per state in enum
 * order, and selects the element that matches the mode read from AVOC. It then subscribes to AVOC
 * picture mode changes, to config changes for picture mode and senior mode, and to source changes;
 * OnExit removes all of these. Every notification leads to UpdateCurrentElement, which rereads the
 * mode and refreshes the view. Selecting an element toggles the mode in AVOC, mirrors it into
 * config, and reads the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;

using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// CompSettingSeniorMode
    /// </summary>
    public sealed class CompSettingSeniorMode : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.seniormode";
        /// <summary>
        /// Kept so the exact delegate instance can be passed to UnregisterEventHandler; it is reset
        /// to null afterwards.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// The numeric values double as indexes into Elements, so Off maps to 0 and On maps to 1.
        /// The value is also cast to AvocSettingOnOffe unchanged when it is written to AVOC.
        /// </summary>
        private enum ESeniorOnOff
        {
            Off = 0,
            On  = 1
        }


        public CompSettingSeniorMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Must run before Elements is built, because settingEnable is handed to each element.
            UpdateEnableStatus();

            Elements = new Element[]
            {
                new SeniorModeElement(this, ResourceSeniorMode.EUIType.Off, settingEnable),
                new SeniorModeElement(this, ResourceSeniorMode.EUIType.On, settingEnable)
            };

            ESeniorOnOff currentSeniorModeValue = CurrentSeniorMode();
            // For example, when AVOC reports On, Convert gives 1 and the second (On) element
            // becomes current.
            CurrentElement = Elements[Convert.ToInt32(currentSeniorModeValue)];

            RegisterUpdateHandler();
        }

        ~CompSettingSeniorMode()
        {

        }

        public override void OnExit()
        {
            base.OnExit();
            // Runs after base.OnExit so that no AVOC, config or source callback reaches this
            // component once it has left.
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSeniorMode(parent, instanceId);
        }

        public override bool WantToMaintainLastFocus() 
        {
            string callerAppId = Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);

            // Focus is kept only when the caller is the menu app and its app control JSON has type
            // "accessibility-shortcuts". In every other case, including null or empty data, it
            // returns false.
            if (callerAppId != "org.tizen.menu")
                    return false;
           
            string appControlData = Vdb.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + appControlData);

            if (appControlData == null || appControlData == "")
                return false;

            Dictionary<string, string> vaule = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
            if (vaule.ContainsKey("type") && vaule["type"] == "accessibility-shortcuts") 
                return true;

            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_MENU_SENIOR_MODE";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When this returns true, the mode is not toggled, but base.OnSelected has already
            // run.
            if (SeniorModeCommon.ShowDisableInfomation())
            {
                return;
            }

            ESeniorOnOff currentSeniorMode = ToggleSeniorModeOnOff();

            // Uses the mode read back after the set. If AVOC rejected the change, the element
            // still shows the real state.
            CurrentElement = Elements[Convert.ToInt16(currentSeniorMode)];
            UpdateItem();

            KPIManager.SendSelect(this);

            return;
        }

        public override string AcceleratorInfo()
        {
            // Produces "SE_On" or "SE_Off".
            return "SE_" + CurrentSeniorMode().ToString();
        }

        private void RegisterUpdateHandler()
        {
            // Register a Handler for receiving callback from AVOC
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;

            // Register ConfigChanged
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.PictureMode, this);
            // This object listens to both keys, and OnChange handles them the same way.
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SeniorMode, this);

            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        private void UnregisterUpdateHandler()
        {
            // Unregister a Handler for receiving callback from AVOC
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;

            // Unregister ConfigChanged
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.PictureMode, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SeniorMode, this);

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());

            // The key and value are only logged. The mode itself is always reread from AVOC.
            UpdateCurrentElement();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            Logger.Debug("OnAvocPictureModeChanged");

            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            // The current element is chosen before the enable check, so both refresh paths see the
            // new selection. If the enable state changed, only UpdateEnableItem runs; otherwise
            // UpdateAll redraws everything.
            CurrentElement = Elements[Convert.ToInt32(CurrentSeniorMode())];
            // if enable status is chaged
            if (UpdateEnableStatus())
            {
                UpdateEnableItem();
            }
            else
            {
                UpdateAll();
            }
        }

        private ESeniorOnOff CurrentSeniorMode()
        {
            // A failed call, or an exception, is reported as Off. Callers therefore always get a
            // valid index into Elements.
            using (new CheckDeadlock("CurrentSeniorMode"))
            {
                try
                {
                    LibavocEnum.AvocSettingOnOffe seniorMode = LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_OFF;
                    if (Avocd.AvocGetSeniorMode(out seniorMode) == LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        Logger.Debug("AvocGetSeniorMode: " + seniorMode.ToString());
                        if (seniorMode == LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_ON)
                            return ESeniorOnOff.On;
                    }
                    else
                    {
                        Logger.Error("AvocGetSeniorMode is failed");
                    }
                    return ESeniorOnOff.Off;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    return ESeniorOnOff.Off;
                }
            }
        }

        /// <summary>
        /// Reads the current mode, flips it, writes the new value to AVOC, then to config, and
        /// returns the mode as AVOC reports it afterwards.
        /// </summary>
        private ESeniorOnOff ToggleSeniorModeOnOff()
        {
            ESeniorOnOff seniorModeOnOff = CurrentSeniorMode();

            bool flag = (seniorModeOnOff == ESeniorOnOff.Off);
            if (flag)
            {
                seniorModeOnOff = ESeniorOnOff.On;
            }
            else
            {
                seniorModeOnOff = ESeniorOnOff.Off;
            }

            Logger.Debug("Set seniorModeOnOff: " + seniorModeOnOff.ToString());
            using (new CheckDeadlock("ToggleSeniorModeOnOff AvocSetSeniorMode"))
            {
                try
                {
                    if (Avocd.AvocSetSeniorMode((LibavocEnum.AvocSettingOnOffe)seniorModeOnOff) != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        Logger.Error("AvocSetSeniorMode is failed");
                    }

                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
            // The config is written even if the AVOC set failed or threw. It can then hold a value
            // that differs from the one returned below.
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SeniorMode, Convert.ToInt32(seniorModeOnOff));

            seniorModeOnOff = CurrentSeniorMode();
            return seniorModeOnOff;
        }

        /// <summary>
        /// The setting is enabled only when AvocCheckSeniorMode returns AVOC_ERROR; any other
        /// result, including AVOC_ERROR_NONE, disables it. The method returns true only when
        /// settingEnable actually changes. If an exception is thrown, the stored state is left as
        /// it was and the method returns false.
        /// </summary>
        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {

            using (new CheckDeadlock("UpdateEnableStatus AvocCheckSeniorMode"))
            {
                try
                {
                    LibavocEnum.AvocErrore accessibility = Avocd.AvocCheckSeniorMode();
                    Logger.Debug($"Avocd.AvocCheckSeniorMode(): {accessibility}");
                    bool flagEnable = false;
                    if (accessibility == LibavocEnum.AvocErrore.AVOC_ERROR)
                    {
                        flagEnable = true;
                    }

                    Logger.Debug($"flagEnable: {flagEnable}");
                    // Returning false here makes UpdateCurrentElement do a full UpdateAll instead
                    // of an enable-only update.
                    if (settingEnable == flagEnable)
                    {
                        Logger.Debug("Do nothing same enable status");
                        return false;
                    }
                    settingEnable = flagEnable;
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    return false;
                }
            }
        }
    }
}
