/*
 * Builds the preview tile for one setup entry and starts that setup when the tile is selected. The
 * instance ID picks the kind: "SETUPTV" and "TNCAGREE" (any letter case) are built in, and any
 * other ID is treated as a web-app setup whose preview text and launch action come from
 * WebAppSetup. SetID works out the launch type and passes the preview data to a single
 * CompSetupPreviewElement. OnSelected works out the launch type again and then calls
 * Disclaimer.Launch, unless Valsalin.ShowPopup returns true.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Common
{
    public class CompSetupPreview : Component
    {
        public const string CLASS_ID = "s/setup.layer.preview";

        private Dictionary<string, string> uiData = null;

        public CompSetupPreview(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        private Disclaimer.ELaunchType LaunchType;
        private string actionType = "";
        private string application = null;
        private Dictionary<string, string> payload = null;

        private void CheckLauncherType()
        {
            // Only web-app setups fill uiData, actionType, application and payload here; for the
            // two built-in IDs these fields keep their defaults, so actionType stays empty and the
            // checks below decide by the ID.
            if ((!InstanceID.ToUpperInvariant().Equals("SETUPTV")) && (!InstanceID.ToUpperInvariant().Equals("TNCAGREE")))
            {
                Logger.Debug("Other Setup");
                LaunchType = Disclaimer.ELaunchType.OtherSetup;
                uiData = Singleton<WebAppSetup>.GetInstance().WebAppSetupPreviewData(InstanceID);
                Singleton<WebAppSetup>.GetInstance().WebAppSetupActionData(InstanceID, out actionType, out application, out payload);
            }

            // A web-app entry becomes TvSetup when its action type is "TV" and SmartHubSetup when
            // it is "SMARTHUB"; any other action leaves it OtherSetup.
            if (InstanceID.ToUpperInvariant().Equals("SETUPTV") || actionType.Equals("TV"))
            {
                LaunchType = Disclaimer.ELaunchType.TvSetup;
            }
            else if (InstanceID.ToUpperInvariant().Equals("TNCAGREE") || actionType.Equals("SMARTHUB"))
            {
                LaunchType = Disclaimer.ELaunchType.SmartHubSetup;
            }
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            Logger.Debug(string.Format("instanceID:{0}", instanceID));

            // Get Custom Setup Data
            CheckLauncherType();

            // Set Elements
            Elements = new Element[]
            {
                new CompSetupPreviewElement(this, uiData),
            };
            CurrentElement = Elements[0];
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When ShowPopup returns true, nothing is launched for this selection.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            // Run again so the launch reads the WebAppSetup action data anew instead of reusing
            // the values read in SetID.
            CheckLauncherType();
            Singleton<Disclaimer>.GetInstance().Launch(LaunchType, actionType, application, payload);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetupPreview(parent, instanceId);
        }
    }

    class CompSetupPreviewElement : Element
    {
        private CompSetupPreview parent;
        private ResourceSetup.ESetupType SetupType;
        private string instanceId;

        private Dictionary<string, string> uiData = null;


        public CompSetupPreviewElement(Entity entity, Dictionary<string, string> uiData = null) : base(entity)
        {
            this.uiData = uiData;
            instanceId = entity.InstanceID;
            parent = entity as CompSetupPreview;

            Logger.Debug(string.Format("instanceId({0}) parent.InstanceID.ToUpperInvariant():{1}", instanceId, entity.InstanceID.ToUpperInvariant()));

            // Uses the same case-insensitive ID test as CheckLauncherType, so for example
            // "SetupTv" maps to SetupTV; every other ID falls through to OtherSetup.
            switch (entity.InstanceID.ToUpperInvariant())
            {
                case "SETUPTV":
                    SetupType = ResourceSetup.ESetupType.SetupTV;
                    break;
                case "TNCAGREE":
                    SetupType = ResourceSetup.ESetupType.TnCAgree;
                    break;
                default:
                    SetupType = ResourceSetup.ESetupType.OtherSetup;
                    break;
            }
        }

        ~CompSetupPreviewElement()
        {
        }

        public override void Update()
        {
            Logger.Debug(string.Format("SetupType:{0}", SetupType));

            // Web-app previews fetch their data again on every update instead of using the
            // dictionary from the constructor. A null result leaves UIJson unchanged, and a
            // non-null dictionary must hold a "title" key or the indexer throws.
            if (SetupType.Equals(ResourceSetup.ESetupType.OtherSetup))
            {
                uiData = Singleton<WebAppSetup>.GetInstance().WebAppSetupPreviewData(instanceId);

                if(uiData != null)
                {
                    Logger.Debug(string.Format("uiData:{0}", uiData["title"]));
                    UIJson = ResourceSetup.GenerateUIJsonPreview(SetupType, uiData);
                }
            }
            else
            {
                UIJson = ResourceSetup.GenerateUIJsonPreview(SetupType);
            }
        }
    }
}
