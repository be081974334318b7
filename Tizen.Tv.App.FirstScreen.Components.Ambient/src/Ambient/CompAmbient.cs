/*
 * Shows a home-screen preview for the single app whose ID is this component's instance ID, and
 * launches that app when selected. The constructor builds a control around a web-app cache keyed
 * by that ID, one element, and a preview-manager listener registration, which OnExit later
 * removes. The preview manager calls OnUpdate, which reloads the control only for matching IDs.
 * Run queues a preview refresh through the event manager, and focus or setup-change notifications
 * trigger reloads and a full update.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Web;
using static Tizen.Tv.App.FirstScreen.Components.Web.CompWebApp;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Ambient
{
    public class CompAmbient : Component, IContentStatusListener, Common.Util.IChangedWebAppListener
    {
        public static readonly string CLASS_ID = "s/nativeapp";
        private bool flagSetup = false;

        /// <summary>
        /// Shared by the constructor, OnExit and OnUpdatePreview, so registration and
        /// unregistration go through the same instance.
        /// </summary>
        private PreviewManager pm = new PreviewManager();
        public CompAmbient(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {

            this.InstanceID = instanceId;
            using (new CheckTime($"CompAmbient:Constructor:{this.InstanceID}"))
            {
                ComponentCacheWebApp c = new ComponentCacheWebApp();

                c.InstanceID = this.InstanceID;
                c.packageName = this.InstanceID;

                this.m_control = new ComponentControl(this, c);
                this.Elements = new Element[] { new CompAmbientElement(this) };
                this.CurrentElement = this.Elements[0];

                // Stores the ID under "stored_id" before registering, so the manager has it before
                // any update reaches OnUpdate.
                pm.Set(this.InstanceID, "stored_id", this.InstanceID);
                pm.RegisterContentStatusListener(this, this.InstanceID);
            }


        }
        ~CompAmbient()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            pm.UnregisterContentStatusListener(this, this.InstanceID);
        }
        public void OnUpdate(string id)
        {
            Logger.Debug($"OnUpdate : {id}, InstanceID:{this.InstanceID}");
            // The listener can receive notifications for other IDs; only this component's own ID
            // triggers a reload.
            if (id != this.InstanceID)
                return;
            Logger.Debug("Load BEGIN");
            this.m_control.Load();
            Logger.Debug("Load END");
        }
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // The refresh is posted through the event manager with a null payload instead of
            // calling pm.Update directly inside Run.
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnUpdatePreview), new EventManager.Object(null));
        }

        public void OnUpdatePreview(EventManager.Object obj)
        {
            Logger.Debug($"CompWebApp::OnUpdatePreview : {this.InstanceID}");
            pm.Update(this.InstanceID);
        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAmbient(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            Logger.Debug("set priority : 1");
            // Always claims focus with priority 1, whatever the current state.
            priority = 1;
            return true;
        }

        private void CbUpdateAll(EventManager.Object obj)
        {
            this.UpdateAll();
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);

            bool showFlagSetup = this.NeedToShowSetupPreview();
            Logger.Debug($"{this.InstanceID} prevflagSetup:{flagSetup} / currentFlag:{showFlagSetup}");

            // Reloads on every focus while the setup preview is needed, and once more when it
            // turns off. Example: previous true, now false gives one reload and stores false; a
            // later focus that is still false skips the reload.
            if (showFlagSetup || showFlagSetup != flagSetup)
            {
                flagSetup = showFlagSetup;

                Logger.Debug($"Update WebApp InstanceID:{this.InstanceID}");
                this.OnUpdate(this.InstanceID);
                // UpdateAll is queued to run after the control has been reloaded.
                EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(CbUpdateAll), new EventManager.Object(this, null));
            }

        }
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);

            // The app is launched with view=center and this package's name under the relocate key;
            // launch exceptions are logged and not rethrown.
            Dictionary<string, string> param = new Dictionary<string, string>();
            try
            {
                param.Add("view", "center");
                param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppLauncher.LaunchApp(this.InstanceID, param);
            } catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public override string ContentInfo()
        {
            string info = "Ambient";

            return info;
        }

        public override string ContentType()
        {
            return "Ambient";
        }

        private bool NeedToShowSetupPreview()
        {
            using (new CheckTime($"NeedToShowSetupPreview:{this.InstanceID}"))
            {
                WebAppSetup webAppSetup = Common.Util.Singleton<WebAppSetup>.GetInstance();
                // Asks the WebAppSetup singleton about this instance ID, treating it as an app ID.
                return webAppSetup.WebAppSetupByInstanceID(this.InstanceID, WebAppSetup.WebAppType.AppId);
            }
        }

        /// <summary>
        /// USB app changes are ignored by this component.
        /// </summary>
        public void OnChangedUSBApp(String storedId, bool isExist)
        {
            return;
        }

        /// <summary>
        /// Lock changes are ignored as well.
        /// </summary>
        public void OnChangedLockApp(String storedId, bool islocked)
        {
            return;
        }

        public void OnChangedSetupPreview(string storeId)
        {
            // Only a setup change for this component's own ID triggers a full update.
            if (this.InstanceID != storeId)
                return;

            Logger.Debug($"OnChangedSetupPreview : {storeId}");
            this.UpdateAll();
        }

        public void OnWASIconUpdated()
        {
        }
    }
}
