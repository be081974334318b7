/*
 * Defines a source tile with one element that launches a remote-control app when selected. The
 * constructor creates its single element and makes it current, and Alloc wraps the constructor as
 * a factory. WantToMaintainLastFocus reads the caller app id and the app control reply from Vdb to
 * decide whether focus is restored. The accelerator methods fall back to fixed strings when the
 * parent or the element is not of the expected type.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceUniversalRemote : Component
    {
        public static readonly string CLASS_ID = "s/source.layer.universalremote";

        public static readonly string UNIVERSAL_REMOTE = "UNIVERSAL_REMOTE";

        public CompSourceUniversalRemote(Component parent, string instanceId) :
            base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] {
                new CompSourceUniversalRemoteElement(this)
            };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceUniversalRemote(parent, instanceId);
        }

        public override bool WantToMaintainLastFocus()
        {
            // Focus is kept only when the caller is that app and its reply carries the expected
            // return point; any other caller returns false without reading the reply.
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);
            if (callerAppId != "org.tizen.mbr-app")
            {
                return false;
            }
            else
            {
                string appControlReplyData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlReplyData);
                Logger.Debug("AppControlReplyData: " + appControlReplyData);
                if (appControlReplyData == null || appControlReplyData == "")
                {
                    return false;
                }
                else
                {
                    // Example: a reply of {"return_point":"manual_return_firstscreen"} returns
                    // true; a missing key or any other value returns false.
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlReplyData);
                    if (dic.ContainsKey("return_point") && dic["return_point"] == "manual_return_firstscreen")
                    {
                        return true;
                    }
                    else return false;
                }
            }
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When ShowPopup returns true, selection stops before KPI logging and the launch.
            if (Valsalin.ShowPopup()) {
                return;
            }

            KPIManager.SendSelect(this);

            Logger.Debug("launch Universal Remote !!!");

            // Both launch parameters carry this package's own name.
            var param = new Dictionary<string, string>();
            param.Add("called_app", DB.PACKAGE_NAME);
            param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.mbr-app", param, false);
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
            // The section title comes from the grandparent when it is a CompSource; otherwise
            // "Sources" is used.
            var parent = Parent.Parent as CompSource;
            if (parent != null)
                return parent.Title();
            return "Sources";
        }

        public override string AcceleratorInfo()
        {
            // Uses the element's title if the current element is a
            // CompSourceUniversalRemoteElement, else the static TITLE.
            var current = CurrentElement as CompSourceUniversalRemoteElement;
            if (current != null)
                return current.title;
            return CompSourceUniversalRemoteElement.TITLE;
        }

        public override string AcceleratorType()
        {
            return "function";
        }
    }
}
