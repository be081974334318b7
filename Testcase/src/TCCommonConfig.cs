/*
 * Exercises the ConfigAdapter singleton in three ways. It reads system config keys of each type
 * and asserts only that the read succeeded. It round-trips set-then-get on the Tts, PipSource and
 * AdMoniker keys. It registers this object as a change listener, and its OnChange overloads set
 * answer flags that TC_VconfResult asserts before unregistering. Precondition must run before the
 * callback tests, because the bool and int registrations pass the static instance it sets. The
 * three callback tests must all run on the same object before TC_VconfResult, because the flags
 * are instance fields.
 */
namespace Testcase
{
    public class TCCommonConfig : TC, Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.IConfigIntListener, Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.IConfigStrListener, Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.IConfigBoolListener
    {
        /// <summary>
        /// Each answer flag is cleared by its callback test and set true only by the matching
        /// OnChange when the expected key and value arrive.
        /// </summary>
        bool answerBool;
        bool answerInt;
        bool answerStr;
        /// <summary>
        /// Stays null until Precondition runs, so TC_VconfBoolCallback and TC_VconfIntCallback
        /// would otherwise register null.
        /// </summary>
        static TCCommonConfig instance = null;

        public void Precondition()
        {
            instance = this;
        }

        public void Postcondition()
        {
        }

        /// Execute Section ///
        private void TC_SystemConfigBool()
        {
            bool value = false;
            bool ret = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigBool(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.SeniorModeSupport, out value);
            // The read value is only logged; the assertion below depends solely on GetConfigBool's
            // return.
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("KEY_SENIOR_MODE_SUPPORT: " + value.ToString());
            DTF.ASSERT("TCCommonConfig::SystemConfigBool", ret);
        }

        private void TC_SystemConfigInt()
        {
            int intValue = 0;
            bool ret = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigInt(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.RegionKind, out intValue);
            // The cast is only for the log; for a number with no matching enum member, the enum's
            // ToString prints the number itself.
            Tizen.TV.System.Config.SystemInfoRegionE systemInfoRegion = (Tizen.TV.System.Config.SystemInfoRegionE)intValue;
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("KEY_REGION_KIND: " + intValue.ToString() + " /systemInfoRegion: " + systemInfoRegion.ToString());
            DTF.ASSERT("TCCommonConfig::SystemConfigInt", ret);
        }

        private void TC_SystemConfigStr()
        {
            string value;
            bool ret = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigStr(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.SwVersion, out value);
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("KEY_SW_VERSION: " + value);
            DTF.ASSERT("TCCommonConfig::SystemConfigStr", ret);
        }

        private void TC_SystemSettingInt()
        {
            int intValue = 0;
            bool ret = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigInt(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.CountrySetting, out intValue);
            Tizen.TV.System.Config.SystemInfoCountryE systemInfoCountry = (Tizen.TV.System.Config.SystemInfoCountryE)intValue;
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("KEY_COUNTRY_SETTING: " + intValue.ToString() + " /systemInfoCountry: " + systemInfoCountry.ToString());
            // Reports under the same label as TC_SystemConfigInt, although it reads
            // CountrySetting.
            DTF.ASSERT("TCCommonConfig::SystemConfigInt", ret);
        }

        private void TC_VconfBool()
        {
            // Writing true and then false checks that each value round-trips, and leaves Tts at
            // false afterwards.
            DTF.ASSERT("TCCommonConfig::VconfBool TC1", VconfBoolTest(true));
            DTF.ASSERT("TCCommonConfig::VconfBool TC2", VconfBoolTest(false));
        }

        /// <summary>
        /// Returns true only when the set succeeds, the get succeeds and the value read equals the
        /// value written; each failure is logged and returns false early.
        /// </summary>
        private bool VconfBoolTest(bool value)
        {
            if (false == Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigBool(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.Tts, value))
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("SetConfigBool failed");
                return false;
            }

            bool returnValue = !value;
            if (false == Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigBool(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.Tts, out returnValue))
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("GetConfigBool failed");
                return false;
            }
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("input value:" + value.ToString() + " /KEY_TTS: " + returnValue.ToString());
            // For example, writing true and reading back true gives true, while reading back false
            // gives false.
            return value == returnValue ? true : false;
        }

        private void TC_VconfInt()
        {
            // Writes 1 and then 0, leaving PipSource at 0 when the test ends.
            DTF.ASSERT("TCCommonConfig::VconfInt TC1", VconfIntTest(1));
            DTF.ASSERT("TCCommonConfig::VconfInt TC2", VconfIntTest(0));
        }

        /// <summary>
        /// Follows the same set, get and compare steps as VconfBoolTest, on PipSource.
        /// </summary>
        private bool VconfIntTest(int value)
        {
            if (false == Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigInt(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.PipSource, value))
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("SetConfigInt failed");
                return false;
            }

            int returnValue = -1;
            if (false == Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigInt(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.PipSource, out returnValue))
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("GetConfigInt failed");
                return false;
            }
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("input value:" + value.ToString() + " /KEY_PIP_SOURCE: " + returnValue.ToString());
            return value == returnValue ? true : false;
        }

        private void TC_VconfStr()
        {
            string lastState;
            // Saves the current AdMoniker so the second call below writes it back, restoring the
            // key after the test string. The return of GetConfigStr is not checked here.
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigStr(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.AdMoniker, out lastState);
            DTF.ASSERT("TCCommonConfig::VconfStr TC1", VconfStrTest("test adMoniker"));
            DTF.ASSERT("TCCommonConfig::VconfStr TC2", VconfStrTest(lastState));
        }

        private bool VconfStrTest(string value)
        {
            if (false == Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigStr(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.AdMoniker, value))
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("SetConfigStr failed");
                return false;
            }

            string returnValue;
            if (false == Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigStr(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.AdMoniker, out returnValue))
            {
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("GetConfigStr failed");
                return false;
            }
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("input value:" + value + " /AdMoniker: " + returnValue);
            // Both operands are strings, so == compares their contents, not references.
            return value == returnValue ? true : false;
        }

        /// <summary>
        /// Only registers and writes; the notification is not waited for here, and TC_VconfResult
        /// checks the flag afterwards.
        /// </summary>
        private void TC_VconfBoolCallback()
        {
            answerBool = false;
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().RegisterConfigBoolChanged(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.Tts, instance);
            // OnChange sets answerBool only for Tts with value true, so this write must deliver
            // true.
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigBool(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.Tts, true);
        }

        /// <summary>
        /// The three OnChange overloads are told apart by the key's enum type, one for each
        /// listener interface this class implements.
        /// </summary>
        public void OnChange(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey key, bool changedValue)
        {
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            if (Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.Tts == key && true == changedValue)
            {
                answerBool = true;
            }
        }

        private void TC_VconfIntCallback()
        {
            answerInt = false;
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().RegisterConfigIntChanged(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.PipSource, instance);
            // Writing 1 matches the value that the int OnChange overload requires before it sets
            // answerInt.
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigInt(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.PipSource, 1);
        }

        public void OnChange(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey key, int changedValue)
        {
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            // Any other key or value is logged and ignored, leaving answerInt false.
            if (Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.PipSource == key && 1 == changedValue)
            {
                answerInt = true;
            }
        }

        private void TC_VconfStrCallback()
        {
            answerStr = false;
            // Passes this rather than instance; once Precondition has run on this object, both are
            // the same reference.
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().RegisterConfigStrChanged(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.CurrentSource, this);
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigStr(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.CurrentSource, "0");
        }

        public void OnChange(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey key, string changedValue)
        {
            // A null changedValue would throw at ToString here, before the key check.
            Tizen.Tv.App.FirstScreen.Common.Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            // String == compares contents, so any string whose contents are "0" matches.
            if (Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.CurrentSource == key && "0" == changedValue)
            {
                answerStr = true;
            }
        }

        private void TC_VconfResultPost()
        {
        }

        private void TC_VconfResult()
        {
            // All three flags must be true, so each callback test must have run and been notified
            // before this point.
            DTF.ASSERT("TCCommonConfig::VconfBoolCallback", answerBool);
            DTF.ASSERT("TCCommonConfig::VconfIntCallback", answerInt);
            DTF.ASSERT("TCCommonConfig::VconfStrCallback", answerStr);

            // Unregisters with this, the object that was registered for each key, so no listener
            // stays attached after the test.
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().UnregisterConfigBoolChanged(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.Tts, this);
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().UnregisterConfigIntChanged(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EIntKey.PipSource, this);
            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().UnregisterConfigStrChanged(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.CurrentSource, this);
        }
    }
}
