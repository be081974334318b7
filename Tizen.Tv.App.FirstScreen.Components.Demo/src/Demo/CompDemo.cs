/*
 * Defines the root demo component "d/demo". It has one launcher element, whose UI JSON comes from
 * ResourceDemo's LAUNCHER data, and a child list chosen by instance id. It also registers a
 * DemoViewFactory with BPI, so the JSON these components produce is drawn as DemoView tiles.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.CompDemo.UI;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Util = Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Demo
{
    class CompDemo : Util.Component
    {
        public CompDemo(Util.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Presentation.Element[]
            {
                new CompDemoLauncherElement(this)
            };
            // The single launcher element is made current right away.
            CurrentElement = Elements[0];

            // The control pairs this component with CompDemoList, which supplies its child item
            // ids.
            m_control = new ComponentControl(this, new CompDemoList(this));

            var demoViewFactory = new DemoViewFactory();
            BPI.GetInstance().RegisterViewFactory(demoViewFactory);

            // Register view creater
            BPI.GetInstance().RegisterViewFactory(demoViewFactory);
        }

        /// <summary>
        /// Static constructor hook hiding the base Alloc; Factory wraps it in a DelegateFork under
        /// CLASS_ID.
        /// </summary>
        public new static Util.Component Alloc(Util.Component parent, string instanceId)
        {
            return new CompDemo(parent, instanceId);
        }

        public static readonly string CLASS_ID = "d/demo";
    }

    class CompDemoLauncherElement : Element
    {
        public CompDemoLauncherElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // UIJson is rebuilt from a fresh ResourceDemo on every Update.
            UIJson = UIData();
        }

        private string UIData()
        {
            ResourceDemo res = new ResourceDemo();
            return res.Data(ResourceDemo.EUIType.LAUNCHER);
        }
    }

    class CompDemoList : ComponentCache
    {
        public CompDemoList(Util.Component component) : base(component)
        {
        }

        /// <summary>
        /// The comparison ignores case: "SetupTV" or "setuptv" yields only the setup layer, and any
        /// other instance id yields the demo layer. It returns true in every case.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            if (m_component.InstanceID.ToUpperInvariant().Equals("SETUPTV"))
            {
                items = new string[]
                {
                    "s/setup.layer@SetupTV"
                };
            }
            else
            {
                items = new string[]
                {
                    CompDemoLayer.CLASS_ID
                };
            }

            return true;
        }
    }
}
