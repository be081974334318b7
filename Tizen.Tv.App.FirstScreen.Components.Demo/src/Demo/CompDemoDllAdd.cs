/*
 * Defines the "d/demo.layer.dlladd" component, a single preview tile identified by AppId
 * "DLL_ADD". Selecting it runs the base selection handling first. It then prints the tree of a
 * newly created PreviewManager.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Demo;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Component;
using static Tizen.Tv.App.FirstScreen.Presentation.Element;
using Util = Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Demo
{
    public class CompDemoDllAdd : Util.Component
    {
        public static readonly string CLASS_ID = "d/demo.layer.dlladd";

        public CompDemoDllAdd(Util.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Presentation.Element[]
            {
                new CompDemoDllAddElement(this)
            };
            CurrentElement = Elements[0];
        }

        public new static Util.Component Alloc(Util.Component parent, string instanceId)
        {
            return new CompDemoDllAdd(parent, instanceId);
        }

        public override void OnSelected(Presentation.Element element)
        {
            base.OnSelected(element);
            // A new PreviewManager is created on each selection just to print its tree.
            PreviewManager my = new PreviewManager();
            my.PrintTree();
        }
    }
        
    public class CompDemoDllAddElement : Presentation.Element
    {
        private string AppId { get; set; }

        public CompDemoDllAddElement(Presentation.Entity parent) : base(parent)
        {
            this.AppId = "DLL_ADD";
        }

        /// <summary>
        /// Regenerates UIJson from a fresh ResourceDemo each time it is called.
        /// </summary>
        public override void Update()
        {
            UIJson = UIData();
        }

        /// <summary>
        /// The AppId "DLL_ADD" is passed with the PREVIEW resource type.
        /// </summary>
        private string UIData()
        {
            ResourceDemo res = new ResourceDemo();
            return res.Data(ResourceDemo.EUIType.PREVIEW, AppId);
        }
    }
}
