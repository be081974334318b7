/*
 * A source-layer component with a single element that launches the connection guide app when
 * selected. The constructor creates one CompSourceConnectionGuideElement and makes it current, so
 * CurrentElement is set from the start. The content and accelerator methods return fixed strings,
 * the grandparent source's title, or the element's title. WantToMaintainLastFocus decides from the
 * caller app id and app-control data held in the Vdb singleton.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceConnectionGuide : Component
    {
        public static readonly string CLASS_ID = "s/source.layer.connectionguide";
        public static readonly string CONNECTION_GUIDE = "CONNECTION_GUIDE";

        public CompSourceConnectionGuide(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[]
            {
                new CompSourceConnectionGuideElement(this)
            };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceConnectionGuide (parent, instanceId);
        }

        /// <summary>
        /// Focus is kept only when the caller is the connection guide app and it sent no
        /// app-control data. Null, an empty string and "{}" all count as no data.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            FSLogger.Debug ("WantToMaintainLastFocus: " + Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId));
            if(Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId) != "org.tizen.connection-guide-app")
                return false;

            string appcontrolData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug ("AppControlData: " + appcontrolData);
            if (appcontrolData != null && appcontrolData != "" && appcontrolData != "{}")
                return false;
            else
                return true;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When Valsalin.ShowPopup() returns true, selection ends here, before the KPI report
            // and the app launch.
            if (Valsalin.ShowPopup() == true)
                return;

            KPIManager.SendSelect(this);

            FSLogger.Debug("launch Connection Guide !!!");
            Dictionary<string, string>  appContolData = new Dictionary<string, string> ();
            appContolData.Add("launchedby", DB.PACKAGE_NAME);
            appContolData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            // The app is launched with null as its second argument.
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
            CompSource source = Parent.Parent as CompSource; // skips the container
            // Falls back to "Sources" when the grandparent is not a CompSource.
            return source != null ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceConnectionGuideElement element = CurrentElement as CompSourceConnectionGuideElement;
            // Falls back to the TITLE constant when the current element is not a connection guide
            // element.
            return element != null ? element.title : CompSourceConnectionGuideElement.TITLE;
        }

        public override string AcceleratorType()
        {
            return "function";
        }
    }
}
