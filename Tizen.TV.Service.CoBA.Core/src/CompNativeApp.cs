/*
 * Shows a native app as a focusable tile keyed by its instance ID, which also serves as its
 * package name and preview stored ID. Construction wires a cache-backed ComponentControl, one
 * CompNativeAppElement and a PreviewManager listener. OnExit removes that listener. Preview
 * changes reach OnUpdate, and focus changes in setup-preview state also reload through OnUpdate
 * and queue UpdateAll. Run queues a preview refresh, and selection launches the app.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompNativeApp : Component, IContentStatusListener, IChangedWebAppListener
    {
        public static readonly string CLASS_ID = "s/nativeapp";
        private bool flagSetup = false;
        private PreviewManager pm;

        /// <summary>
        /// The same instance ID fills InstanceID, packageName and the preview "stored_id", so all
        /// later lookups and listener filters match on it.
        /// </summary>
        public CompNativeApp(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            base.InstanceID = instanceId;
            using (new CheckTime("CompNativeApp:Constructor:" + base.InstanceID))
            {
                CompWebApp.ComponentCacheWebApp component = new CompWebApp.ComponentCacheWebApp();
                component.InstanceID = base.InstanceID;
                component.packageName = base.InstanceID;

                m_control = new ComponentControl(this, component);
                // The element records the parent's ClassID, or null when there is no parent.
                base.Elements = new Element[] { new CompNativeAppElement(this, (parent != null) ? parent.ClassID : null) };
                base.CurrentElement = base.Elements[0];

                pm = new PreviewManager();
                pm.Set(base.InstanceID, "stored_id", base.InstanceID, false);
                // Registration is keyed by this instance ID; OnExit must unregister with the same
                // key.
                pm.RegisterContentStatusListener(this, base.InstanceID);
            }
        }

        ~CompNativeApp()
        {

        }

        public override void OnExit()
        {
            base.OnExit();
            pm.UnregisterContentStatusListener(this, base.InstanceID);
        }

        public void OnUpdate(string id)
        {
            FSLogger.Debug("OnUpdate : " + id + ", InstanceID:" + base.InstanceID);
            // The listener may receive updates for other IDs, so only this instance's ID triggers
            // a reload.
            if (id != base.InstanceID)
            {
                return;
            }
            else
            {
                FSLogger.Debug("Load BEGIN");
                m_control.Load();
                FSLogger.Debug("Load END");
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // The preview refresh runs from the event queue rather than inside Run.
            FSEventManager.Send<FSEventManager.Object>(this.OnUpdatePreview, new FSEventManager.Object(null, new object[0] { }));
        }

        public void OnUpdatePreview(FSEventManager.Object obj)
        {
            FSLogger.Debug("CompWebApp::OnUpdatePreview : " + base.InstanceID);
            pm.Update(base.InstanceID);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompNativeApp(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            FSLogger.Debug("set priority : 1");
            // Always claims focus at a fixed priority of 1.
            priority = 1;
            return true;
        }

        private void CbUpdateAll(FSEventManager.Object obj)
        {
            UpdateAll();
        }

        public override void OnFocused(Element element)
        {
            if (element is CompNativeAppElement nativeAppElement)
            {
                nativeAppElement.FocusedCount++;
            }

            base.OnFocused(element);

            bool currentFlag = NeedToShowSetupPreview();
            FSLogger.Debug($"{InstanceID} prevflagSetup:{flagSetup} / currentFlag:{currentFlag}");

            // A reload happens on every focus while setup preview is needed, or once when it turns
            // off. Example: stored false, current false means no reload; stored true, current
            // false means one reload and the stored flag becomes false; current true means a
            // reload on each focus.
            if (currentFlag || currentFlag != flagSetup)
            {
                flagSetup = currentFlag;
                FSLogger.Debug("Update FSWebApp InstanceID:" + base.InstanceID);
                this.OnUpdate(base.InstanceID);

                // UpdateAll is queued at low priority so it runs after the reload.
                FSEventManager.Send(CbUpdateAll, new FSEventManager.Object(this), FSEventManager.Priority.Low);
            }
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);

            var parameters = new Dictionary<string, string>();

            try
            {
                parameters.Add("view", "center");
                // The launch passes a centered view and a relocate hint carrying this package's
                // name.
                parameters.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppLauncher.LaunchApp(InstanceID, parameters, false);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public override string ContentInfo()
        {
            return "Ambient";
        }

        public override string ContentType()
        {
            return "Ambient";
        }

        private bool NeedToShowSetupPreview()
        {
            using (new CheckTime("NeedToShowSetupPreview:" + base.InstanceID))
            {
                var webappSetup = Singleton<WebAppSetup>.GetInstance();
                // The setup state is looked up in the shared WebAppSetup singleton by instance ID,
                // treated as an app ID.
                return webappSetup.WebAppSetupByInstanceID(base.InstanceID, WebAppSetup.WebAppType.AppId);
            }
        }

        public void OnChangedUSBApp(string storedId, bool isExist)
        {
        }

        public void OnChangedLockApp(string storedId, bool islocked)
        {
        }

        public void OnChangedSetupPreview(string storeId)
        {
            // Notices for other stored IDs are ignored.
            if (base.InstanceID != storeId)
            {
                return;
            }

            FSLogger.Debug("OnChangedSetupPreview : " + storeId);
            UpdateAll();
        }

        public void OnWASIconUpdated()
        {

        }
    }
}
