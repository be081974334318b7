/*
 * Supplies the "Universal Remote Setup" entry of the source list, which launches the
 * org.tizen.mbr-app application when selected. Its element builds UIJson from the UNIVERSAL_REMOTE
 * preview resource and takes the display title from that JSON, and AcceleratorInfo reports it.
 * WantToMaintainLastFocus reads the caller app ID and app-control reply data from Vdb, so focus is
 * kept after returning from that application only when it asks for it.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using Newtonsoft.Json;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceUniversalRemote : Component
    {
        public static readonly string CLASS_ID = "s/source.layer.universalremote";
        public static readonly string UNIVERSAL_REMOTE = "UNIVERSAL_REMOTE";

        public CompSourceUniversalRemote(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompSourceUniversalRemoteElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceUniversalRemote(parent, instanceId);
        }

        /// <summary>
        /// True only when the caller is org.tizen.mbr-app and its reply JSON holds return_point
        /// equal to "manual_return_firstscreen". For example,
        /// {"return_point":"manual_return_firstscreen"} keeps focus; an empty or null reply, or any
        /// other value, does not.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: "+ callerAppId);
            if (callerAppId != "org.tizen.mbr-app") return false;

            string replyData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlReplyData);
            FSLogger.Debug("AppControlReplyData: " + replyData);
            if (replyData == null || replyData == "") return false;

            Dictionary<string, string> keyValues = JsonConvert.DeserializeObject<Dictionary<string, string>>(replyData);

            // check where UR goes
            if (keyValues.ContainsKey("return_point")
                && keyValues["return_point"] == "manual_return_firstscreen")
            {
                return true;
            }

            return false;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When the popup is shown, the KPI report and the app launch are both skipped.
            if(Valsalin.ShowPopup())
            {
                return;
            }
            KPIManager.SendSelect(this);
            FSLogger.Debug("launch Universal Remote !!!");
            // The launched app receives this package's name both as the caller and as the
            // __K_RELOCATE_BELOW value.
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("called_app", DB.PACKAGE_NAME);
            args.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.mbr-app", args, false);
        }

        public override string ContentInfo()
        {
            return "SOURCE";
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            var comp = Parent.Parent as CompSource;
            return comp != null ? comp.Title() : "Sources";
        }

        /// <summary>
        /// Falls back to the TITLE constant when the current element is not of this type.
        /// </summary>
        public override string AcceleratorInfo()
        {
            var element = CurrentElement as CompSourceUniversalRemoteElement;
            return element != null ? element.title : CompSourceUniversalRemoteElement.TITLE;
        }

        public override string AcceleratorType()
        {
            return "function";
        }
    }

    class CompSourceUniversalRemoteElement : Element
    {
        public static readonly string TITLE = "Universal Remote Setup";
        public string title;
        public CompSourceUniversalRemoteElement(Entity parent) : base(parent)
        {
        }

        /// <summary>
        /// Rebuilds UIJson and then re-extracts the title, so title always matches the latest JSON.
        /// </summary>
        public override void Update()
        {
            UIJson = SourcePreviewWithoutExtension(CompSourceUniversalRemote.UNIVERSAL_REMOTE);
            FSLogger.Debug(UIJson);
            ExtractTitle();
        }

        /// <summary>
        /// Reads "title" from the JSON. A parse error, or a missing key (whose null value then
        /// fails on ToString), is caught and title falls back to TITLE.
        /// </summary>
        private void ExtractTitle()
        {
            try
            {
                var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(UIJson);
                title = jsonObj["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch (Exception ex)
            {
                FSLogger.Debug(string.Format("No Title : {0}", ex));
                title = TITLE;
            }
        }

    }
}
