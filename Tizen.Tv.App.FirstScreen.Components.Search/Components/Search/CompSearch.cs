/*
 * Puts the search launcher tile on the first screen and lets it react to consent and reset events.
 * The constructor gives the tile a single launcher element and a child list built by
 * CompSearchList, and it subscribes to four sources: the disclaimer, the wizard-mode string
 * config, the first-screen-reset int config and the Vdb SmartHub reset trigger. OnExit removes the
 * same four subscriptions. Run creates a timer. Each disclaimer change restarts that timer, and
 * OnTimer then clears stored search data if the default disclaimer is not agreed and reloads the
 * children. Selecting the tile launches the search app with a fixed parameter set.
 */
using System.Collections.Generic;
using System;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public class CompSearch : Component, ITimer, IConfigIntListener, IConfigStrListener, IChangeValue, IDisclaimerChangedListener
    {
        /// <summary>
        /// Class ID under which this component is created; its child list is chosen by
        /// CompSearchList.
        /// </summary>
        public static readonly string CLASS_ID = "s/search";
        /// <summary>
        /// Delay passed to GetTimer in Run; each disclaimer change waits this long before OnTimer
        /// reloads the children.
        /// </summary>
        private static readonly uint TIMER_DELAY = 300;
        /// <summary>
        /// Stays null until Run succeeds, so disclaimer changes that arrive earlier, or after a
        /// failed timer creation, trigger no reload.
        /// </summary>
        private CSTimer timer = null;

        public CompSearch(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("CompSearch Constructor");
            Elements = new Element[1] { new SearchLauncherElement(this) };
            CurrentElement = Elements[0];
            // Children come from CompSearchList, which returns different layers depending on
            // disclaimer agreement.
            m_control = new ComponentControl(this, new CompSearchList());

            // Registers the events handler for the event that Disclaimer agree or not 
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);

            // Registers the events handler for the event that TV Profile changed event
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.WizardMode, this);

            // Registers the event handler for the event that Trigger SmartHub reset event
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.FirstScreenReset, this);

            // Registers the events handler for the event that SmartHub reset trigger
            Singleton<Vdb>.GetInstance().RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
        }

        /// <summary>
        /// Only logs; listener removal happens in OnExit, not here.
        /// </summary>
        ~CompSearch()
        {
            Logger.Debug("CompSearch Destructor");
        }

        public override void OnExit()
        {
            Logger.Debug("CompSearch OnExit");
            // Each registration made in the constructor is undone below, so the singletons stop
            // calling back into an exited component.
            base.OnExit();
            //Unregisters the events handler for the event that Disclaimer agree or not 
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);

            // Unregisters the events handler for the event that the Pnp Mode Changed event
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.WizardMode, this);

            // Unregisters the event handler for the event that the First Screen reset event
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.FirstScreenReset, this);

            // Unregisters the events handler for the event that SmartHub reset trigger
            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
        }

        /// <summary>
        /// Must run before disclaimer changes can have any effect, because OnDisclaimerChanged only
        /// acts once the timer exists.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            Logger.Debug("Run Start");
            try
            {
                timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
            }
            catch (Exception e)
            {
                // A failed creation is only logged and leaves timer null, so disclaimer-driven
                // reloads are then skipped for this instance.
                Logger.Error(string.Format("Can't create timer {0}", e.Message));
            }
        }

        // IConfigIntListener
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            // Only FirstScreenReset is expected because it is the only int key registered; any
            // other key throws.
            switch (key)
            {
                case ConfigAdapter.EIntKey.FirstScreenReset:
                    OnFirstScreenReset(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        // IConfigStrListener
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            // Only WizardMode is registered as a string key; any other key throws.
            switch (key)
            {
                case ConfigAdapter.EStrKey.WizardMode:
                    OnPnpModeChanged(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSearch(parent, instanceId);
        }

        /// <summary>
        /// While the search app is in the foreground, this tile claims focus with priority 100;
        /// otherwise the base decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (CommonApp.IsForeground("com.quavilor.tv.searchall") == true)
            {
                Logger.Debug("WantToFocus !!");
                priority = 100;
                return true;
            }
            return base.WantToFocus(ref priority);
        }
        public override void OnSelected(Element element)
        {
            // If Valsalin.ShowPopup returns true, the method stops before sending the KPI event or
            // launching anything.
            base.OnSelected(element);
            if (Valsalin.ShowPopup() == true)
            {
                return;
            }
            KPIManager.SendSelect(this);
            // Launch parameters: the localized title, the entry point, the launcher type, the
            // splash screen key and this package's name as the relocate-below target.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Title", ResourceSearch.Text(ResourceSearch.ETextType.Title));
            dictionary.Add("enter_point", "firstscreen");
            dictionary.Add("launcherType", "Volt");
            dictionary.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
            dictionary.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("com.quavilor.tv.searchall", dictionary, false);
        }

        public override string ContentInfo()
        {
            return "com.quavilor.tv.searchall";
        }

        public override string ContentType()
        {
            return "search";
        }

        #region IDisclaimerChangedListener
        /// <summary>
        /// Stopping and then starting the timer restarts the delay on every change, so OnTimer runs
        /// only once the changes have paused for TIMER_DELAY.
        /// </summary>
        public void OnDisclaimerChanged(object arg)
        {
            if(timer != null)
            {
                timer.Stop(true);
                timer.Start();
            }
        }
        #endregion

        #region ITimer
        /// <summary>
        /// Runs after the delay. It checks the default disclaimer agreement, clears all search data
        /// when agreement is missing, and then calls ReloadChild so CompSearchList rebuilds the
        /// child layers for the new state. It returns false in every case.
        /// </summary>
        public bool OnTimer()
        {
            using (new CheckTime("OnDisclaimerChanged"))
            {
                bool isDisclaimerAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
                Logger.Debug(string.Format("DefaultDisclaimerAgree: {0}", isDisclaimerAgree));
                if (!isDisclaimerAgree)
                {
                    Logger.Debug("Remove search data by IsDisclaimerAgree is false");
                    SearchManager.GetInstance().RemoveAllSearchData();
                }
                ReloadChild();
            }
            return false;
        }
        #endregion

        #region Voice
        public override string VoiceName()
        {
            return ResourceSearch.VoiceName();
        }
        #endregion

        #region Private Method
        private void OnPnpModeChanged(ConfigAdapter.EStrKey key, string changedValue)
        {
            using (new CheckTime(string.Format("OnPnpModeChanged changedValue: {0}", changedValue)))
            {
                // The comparison is exact and case-sensitive; any other wizard value, such as an
                // empty string, leaves the history untouched.
                if (changedValue == "PNP_SETUP" || changedValue == "INITIAL_SETUP")
                {
                    // remove the recent search history
                    SearchManager.GetInstance().RemoveAllSearchData();
                }
            }
        }

        /// <summary>
        /// Only logs the new value; a first-screen reset clears no data here.
        /// </summary>
        private void OnFirstScreenReset(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug(string.Format("OnFirstScreenReset {0}", changedValue));
        }
        #endregion

        #region IChangeValue
        /// <summary>
        /// String keys are ignored because no string Vdb key is registered.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value) { }
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
            // Keys other than TriggerSmartHubReset fall through silently, unlike the ConfigAdapter
            // handlers, which throw.
            switch (key)
            {
                case Vdb.IntegerKey.TriggerSmartHubReset:
                    OnTriggerSmartHubReset(key, value);
                    break;
            }
        }

        private void OnTriggerSmartHubReset(Vdb.IntegerKey key, int value)
        {
            // Only a value of 1 clears the data; 0 or any other value does nothing.
            if (value == 1)
            {
                using (new CheckTime(string.Format("OnTriggerSmartHubReset value: {0}", value)))
                {
                    SearchManager.GetInstance().RemoveAllSearchData();
                }
            }
        }
        #endregion
    }
}
