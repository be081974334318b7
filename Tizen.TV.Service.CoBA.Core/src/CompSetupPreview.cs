/*
 * Shows a single preview tile for a setup entry and, when the tile is selected, launches the setup
 * flow that matches it. CompSetupPreview sorts its instance ID into a disclaimer launch type. For
 * IDs other than SETUPTV and TNCAGREE it first fetches preview and action data from WebAppSetup.
 * It then owns one CompSetupPreviewElement built from that preview data. The element repeats the
 * ID check to pick a ResourceSetup setup type, and on Update it builds its UI JSON, re-reading
 * preview data first for other setups.
 */
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompSetupPreview : Component
    {
        public const string CLASS_ID = "s/setup.layer.preview";

        /// <summary>
        /// Holds the enum default until CheckLauncherType assigns it, and keeps the last value
        /// assigned.
        /// </summary>
        private Disclaimer.LaunchType launchType;
        private Dictionary<string, string> uiData = null;
        /// <summary>
        /// Starts as an empty string so the Equals checks in CheckLauncherType can run for SETUPTV
        /// and TNCAGREE, where WebAppSetupActionData is never called.
        /// </summary>
        private string actionType = "";
        private string application = null;
        private Dictionary<string, string> payload = null;
        public CompSetupPreview(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Runs the override below so the launch type and the element exist as soon as the
            // component is built.
            SetID (InstanceID);
        }

        /// <summary>
        /// The ID check ignores case, so "setupTv" counts as SETUPTV. Any other ID starts as
        /// OtherSetup, and its action type can then promote it; for example, ID "abc" with action
        /// type "SMARTHUB" ends as SmartHubSetup.
        /// </summary>
        private void CheckLauncherType()
        {
            if (!InstanceID.ToUpperInvariant().Equals("SETUPTV") && !InstanceID.ToUpperInvariant().Equals("TNCAGREE")) {
                FSLogger.Debug ("==========> Other Setup");
                launchType = Disclaimer.LaunchType.OtherSetup;
                uiData = Singleton<WebAppSetup>.GetInstance().WebAppSetupPreviewData(InstanceID);
                Singleton<WebAppSetup>.GetInstance().WebAppSetupActionData(InstanceID, out actionType, out application, out payload);
            }

            if (InstanceID.ToUpperInvariant().Equals("SETUPTV") || actionType.Equals("TV"))
            {
                launchType = Disclaimer.LaunchType.TvSetup;
            }
            else if (InstanceID.ToUpperInvariant().Equals("TNCAGREE") || actionType.Equals("SMARTHUB"))
            {
                launchType = Disclaimer.LaunchType.SmartHubSetup;
            }
        }
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            FSLogger.Debug("instanceID:" + instanceID);
            CheckLauncherType();
            // Built after CheckLauncherType so the element receives the preview data just fetched;
            // each SetID call replaces the array.
            Elements = new Element[] {
                new CompSetupPreviewElement(this, uiData)
            };
            CurrentElement = Elements[0];
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When this call returns true, the selection ends here and nothing is launched.
            if (Valsalin.ShowPopup())
                return;
            // Runs again so the launch uses the current action data rather than the data read at
            // construction.
            CheckLauncherType();
            Singleton<Util.Disclaimer>.GetInstance().Launch(launchType, actionType, application, payload);
        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetupPreview(parent, instanceId);
        }
    }

    internal class CompSetupPreviewElement : Element
    {
        private CompSetupPreview parent;
        private ResourceSetup.SetupType SetupType;
        private string instanceId;
        private Dictionary<string, string> uiData = null;

        /// <summary>
        /// parent is null when the entity is not a CompSetupPreview.
        /// </summary>
        public CompSetupPreviewElement(Entity entity, Dictionary<string, string> uiData = null)
            : base(entity)
        {
            this.uiData = uiData;
            instanceId = entity.InstanceID;
            parent = entity as CompSetupPreview;
            FSLogger.Debug("instanceId(" + instanceId + ") parent.InstanceID.ToUpperInvariant():" + entity.InstanceID.ToUpperInvariant());
            switch (entity.InstanceID.ToUpperInvariant()) {
            case "SETUPTV":
                SetupType = ResourceSetup.SetupType.SetupTV;
                break;
            case "TNCAGREE":
                SetupType = ResourceSetup.SetupType.TnCAgree;
                break;
            default:
                SetupType = ResourceSetup.SetupType.OtherSetup;
                break;
            }
        }

        ~CompSetupPreviewElement()
        {
            
        }

        public override void Update()
        {
            FSLogger.Debug(string.Format("SetupType:{0}", SetupType));
            // For other setups the preview data is read again on each update; if it comes back
            // null, UIJson keeps its previous value.
            if (SetupType.Equals(ResourceSetup.SetupType.OtherSetup))
            {
                uiData = Singleton<WebAppSetup>.GetInstance().WebAppSetupPreviewData(instanceId);
                if (uiData != null)
                {
                    FSLogger.Debug("uiData:" + uiData["title"]);
                    UIJson = ResourceSetup.GenerateUIJsonPreview(SetupType, uiData);
                }
            }
            else
            {
                UIJson = ResourceSetup.GenerateUIJsonPreview(SetupType, null);
            }
        }
    }
}
