/*
 * Builds a source-layer component with a single element that launches the connection guide app
 * when it is selected. The element's Update builds UIJson from a resource preview and pulls a
 * display title out of it, which AcceleratorInfo then reports. OnSelected first runs the base
 * selection, then gives way to a Valsalin popup if one shows, and otherwise sends a KPI event and
 * launches the app.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Common.Vdb;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceConnectionGuide : Component
    {
        public static readonly string CLASS_ID = "s/source.layer.connectionguide";
        public static readonly string CONNECTION_GUIDE = "CONNECTION_GUIDE";

        public CompSourceConnectionGuide(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // There is exactly one element, so Elements[0] is the only element that can be
            // current.
            Elements = new Element[] { new CompSourceConnectionGuideElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceConnectionGuide(parent, instanceId);
        }

        public override bool WantToMaintainLastFocus()
        {
            Logger.Debug("WantToMaintainLastFocus: " + Common.Util.Singleton<Vdb>.GetInstance().Data(StringKey.CallerAppId));
            // Any other caller ID, including null, gives false without reading the app control
            // data.
            if (Common.Util.Singleton<Vdb>.GetInstance().Data(StringKey.CallerAppId) != "org.tizen.connection-guide-app") return false;
            var appControlData = Common.Util.Singleton<Vdb>.GetInstance().Data(StringKey.AppControlData);
            Logger.Debug("AppControlData: " + appControlData);
            // Focus is kept only when no app control payload came along, so null, "" or "{}" give
            // true and any other text gives false.
            return appControlData != null && appControlData != "" && appControlData != "{}" ? false : true;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // A shown Valsalin popup takes over the selection, so no KPI is sent and nothing is
            // launched.
            if (Common.Util.Valsalin.ShowPopup())
            {
                // To do nothing because Valsalin blocked.
                return;
            }

            // The KPI select event is sent before the launch, and only when no popup took over the
            // selection.
            KPIManager.SendSelect(this);

            Logger.Debug("launch Connection Guide !!!");

            var appcData = new Dictionary<string, string>();
            appcData.Add("launchedby", DB.PACKAGE_NAME);
            appcData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.connection-guide-app", null, false);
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
            // The section label is the grandparent's title when that grandparent is a CompSource,
            // and "Sources" otherwise.
            var parentComp = Parent.Parent as CompSource;
            return parentComp != null ? parentComp.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            var element = CurrentElement as CompSourceConnectionGuideElement;
            // The constant title is used only when the current element is of another type; this
            // element's title stays null until its Update has run.
            return element != null ? element.title : CompSourceConnectionGuideElement.TITLE;
        }

        public override string AcceleratorType() {
            return "function";
        }
    }

    class CompSourceConnectionGuideElement : Element
    {
        public static readonly string TITLE = "Connection Guide";
        public string title;

        public CompSourceConnectionGuideElement(Entity entity) : base(entity, null)
        {

        }

        public override void Update()
        {
            // UIJson has to be set before ExtractTitle parses it.
            UIJson = ResourceSource.SourcePreviewWithoutExtension(CompSourceConnectionGuide.CONNECTION_GUIDE);
            Logger.Debug(this.UIJson);

            ExtractTitle();
        }

        private void ExtractTitle()
        {
            try
            {
                var json = Newtonsoft.Json.Linq.JObject.Parse(this.UIJson);
                // A missing title key gives null here, so ToString throws and the catch sets the
                // default title; null or unparsable UIJson takes the same path.
                title = json["title"].ToString();
                Logger.Debug(string.Format("Extracted Tile : {0}", title));
            }
            catch(Exception e)
            {
                Logger.Debug(string.Format("No Title : {0}", e));
                title = TITLE;
            }
        }
    }
}
