/*
 * Represents one installed application package as a component with a single element. That
 * element's Update builds its UI JSON from icon paths and a title file under the package's shared
 * resources. The constructor routes through SetID, which builds the control, the element and a
 * content-status registration for the instance ID. Selecting the component launches the app. An
 * OnUpdate for the same instance ID reloads the component through its control.
 */
using System;
using System.IO;

using Tizen.Applications;

using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;

using Tizen.Tv.App.FirstScreen.Components.Web;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class CompPackage : Component,
		IContentStatusListener
    {
        public static readonly string CLASS_ID = "s/package";

        public class PackageJson
        {
            public string focused_icon;
            public string unfocused_icon;
            public string title;
        }

        public class CompPackageElement : Element
        {
            public CompPackageElement(Entity parent, string json = null) : base(parent, json)
            {
            }

            public override void Update()
            {
                PackageJson json = new PackageJson();

                // The parent entity's instance ID is used as the package ID, so every path below
                // is rooted at that package's install directory.
                Package package = PackageManager.GetPackage(Parent.InstanceID);

                // Icon paths are built by string concatenation only; whether the files exist is
                // not checked here.
                json.focused_icon = package.RootPath + "/shared/res/focused_icon.jpg";
                json.unfocused_icon = package.RootPath + "/shared/res/unfocused_icon.jpg";

                // title is text file
                try
                {
                    FileInfo f = new FileInfo(package.RootPath + "/shared/res/title");

                    Logger.Debug("A");

                    // open file
                    using (FileStream fs = f.Open(FileMode.OpenOrCreate))
                    {
                        Logger.Debug("A");
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            Logger.Debug("A");
							// read text file
                            json.title = sr.ReadLine();
                            Logger.Debug("A");
                        }
                    }
                }
                catch (Exception e)
                {
                    // On any failure the icon paths are still serialized, with title left null.
                    Logger.Error("Can't read title : " + e.Message);
                }

                // The JSON keys come from the PackageJson field names: focused_icon,
                // unfocused_icon and title.
                base.UIJson = JsonConvert.SerializeObject(json);
                Logger.Debug(" PATH:" + package.RootPath);
            }
        }

        public class ComponentCacheWebApp : ComponentCache
        {
            public string InstanceID { get; set; }

            public override bool GetItems(out string[] items)
            {
                items = new string[0];
                return false;
            }

            private PreviewManager pm = new PreviewManager();
        }

		private PreviewManager pm = new PreviewManager();

        public CompPackage(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
			SetID(instanceId);
        }

		~CompPackage()
		{
            Logger.Debug("Destructor CompPackage:" + ID);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            CompWebApp.ComponentCacheWebApp cache = new CompWebApp.ComponentCacheWebApp();
            cache.InstanceID = instanceID;
            // The control is rebuilt on every SetID call, pairing this component with a cache
            // bound to the new instance ID.
            m_control = new ComponentControl(this, cache);

            string data = "";

            // Exactly one element is created, so CurrentElement below can safely be Elements[0];
            // its UIJson is filled by a later Update.
            Elements = new Element[]{
                new CompPackageElement(this, data)
            };
            CurrentElement = Elements[0];

            // Registration is keyed by instance ID, and OnUpdate filters callbacks against
            // InstanceID to match.
            pm.RegisterContentStatusListener(this, instanceID);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPackage(parent, instanceId);
        }

       public override void OnSelected(Element element)
        {
            Logger.Debug();

            base.OnSelected(element);

            System.Collections.Generic.Dictionary<string, string> extraData =
				new System.Collections.Generic.Dictionary<string, string>();

            try
            {
                // The app is launched with an empty extra-data dictionary; only
                // InvalidOperationException is caught and logged, and other exceptions propagate
                // to the caller.
                AppLauncher.LaunchApp(InstanceID, extraData, false);
            }
            catch (InvalidOperationException e)
            {
                Logger.Exception(e);
            }
        }
		public void OnUpdate(string id)
		{
			Logger.Debug(string.Format("OnUpdate : {0}, instanceId:{1}", id, InstanceID));

			// Notifications for other packages are ignored.
			if (id != InstanceID)
			{
				return;
			}

			// CheckTime wraps Load so its disposal at the end of the using block marks the end of
			// the timed reload.
			using (CheckTime ct = new CheckTime("Load", "OnUpdate"))
			{
				m_control.Load(0);
			}
		}

		public override string ContentType()
		{
			return "app";
		}
    }
}
