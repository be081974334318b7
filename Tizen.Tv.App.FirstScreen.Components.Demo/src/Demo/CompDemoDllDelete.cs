/*
 * Defines the "d/demo.layer.dlldelete" component, a single preview tile with AppId "DLL_DELETE".
 * When selected, it checks for CompLiveTV.dll in the package's bin folder under
 * /home/owner/apps_rw. If the file is there, it renames it to a .drr extension and ends the
 * process.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Demo;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Component;
using static Tizen.Tv.App.FirstScreen.Presentation.Element;
using Util = Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Demo
{
    public class CompDemoDllDelete : Util.Component
    {
        public static readonly string CLASS_ID = "d/demo.layer.dlldelete";

        public CompDemoDllDelete(Util.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Presentation.Element[]
            {
                new CompDemoDllDeleteElement(this)
            };
            CurrentElement = Elements[0];
        }

        public new static Util.Component Alloc(Util.Component parent, string instanceId)
        {
            return new CompDemoDllDelete(parent, instanceId);
        }

        public override void OnSelected(Presentation.Element element)
        {
            // Base selection handling runs before the file check, so it also happens when the
            // process ends.
            base.OnSelected(element);

            //Testing code add runtime error such as dll validation check or
            //dll execution error   -------start
            try
            {
                // The path is built from DB.PACKAGE_NAME. If the file is absent, nothing further
                // happens and the app keeps running.
                if (System.IO.File.Exists("/home/owner/apps_rw/" + DB.PACKAGE_NAME + "/bin" + "/CompLiveTV.dll"))
                {
                    System.IO.File.Move("/home/owner/apps_rw/" + DB.PACKAGE_NAME + "/bin" + "/CompLiveTV.dll",
                        "/home/owner/apps_rw/" + DB.PACKAGE_NAME + "/bin" + "/CompLiveTV.drr");
                    System.Console.WriteLine(" -> Test2 " + "CompLiveTV.drr");
                    // Blocks the calling thread for 3000 ms, then Environment.Exit(0) ends the
                    // whole process with code 0.
                    System.Threading.Thread.Sleep(3000);
                    Environment.Exit(0);
                }
            }
            catch (Exception e)
            {
                // File.Move throws if, for example, CompLiveTV.drr already exists. Such an error
                // is only logged, and the process is not exited.
                Logger.Exception(e);
            }
            //Testing code add runtime error such as dll validation check or
            //dll execution error   -------end
        }
    }

    public class CompDemoDllDeleteElement : Presentation.Element
    {
        private string AppId { get; set; }

        public CompDemoDllDeleteElement(Presentation.Entity parent) : base(parent)
        {
            // Fixed AppId passed with the PREVIEW resource type when the tile's UI data is built.
            this.AppId = "DLL_DELETE";
        }

        public override void Update()
        {
            UIJson = UIData();
        }

        private string UIData()
        {
            ResourceDemo res = new ResourceDemo();
            // This uses the PREVIEW resource type, so the only difference from the add tile is the
            // AppId "DLL_DELETE".
            return res.Data(ResourceDemo.EUIType.PREVIEW, AppId);
        }
    }
}
