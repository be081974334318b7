/*
 * Defines the demo layer that CompDemo's child list returns for every instance id other than
 * "setuptv". Its constructor installs one element, which renders the DEMO_LAYER resource JSON, and
 * a ComponentControl fed by CompDemoLayerList, which yields a fixed list of GUI-select child
 * component ids.
 */
using static Tizen.Tv.App.FirstScreen.Components.Component;
using Util = Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Demo
{
    /// <summary>
    /// Layer that lists the demo tiles as GUI-select instances.
    /// </summary>
    public class CompDemoLayer : Util.Component
    {
        public CompDemoLayer(Util.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Elements must be filled before CurrentElement is set, because CurrentElement reads
            // Elements[0].
            Elements = new Presentation.Element[]
            {
                new CompDemoLayerElement(this)
            };
            CurrentElement = Elements[0];

            // Unlike CompDemoList, this list takes no component, since its items do not depend on
            // the instance id.
            m_control = new ComponentControl(this, new CompDemoLayerList());
        }

        /// <summary>
        /// Same shape as the other demo components' Alloc, so the layer can be created by id.
        /// </summary>
        public new static Util.Component Alloc(Util.Component parent, string instanceId)
        {
            return new CompDemoLayer(parent, instanceId);
        }

        /// <summary>
        /// CompDemoList returns this id as its only item when the instance id is not "setuptv".
        /// </summary>
        public static readonly string CLASS_ID = "d/demo.layer";

    }

    public class CompDemoLayerElement : Presentation.Element
    {
        public CompDemoLayerElement(Presentation.Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // UIJson is rebuilt on every Update from a new ResourceDemo, so no resource state is
            // kept between updates.
            UIJson = UIData();
        }

        private string UIData()
        {
            ResourceDemo res = new ResourceDemo();
            return res.Data(ResourceDemo.EUIType.DEMO_LAYER);
        }
    }

    public class CompDemoLayerList : ComponentCache
    {
        /// <summary>
        /// Each entry is a GUI-select component id built from the class id and an instance name.
        /// The order here is the order the list returns. Only "ratio" and "exception" match
        /// DemoViewFactory's allowed names and so get a DemoView.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            // The list is fixed at sixteen ids, all under the same GUI-select class id and
            // differing only by instance name.
            items = new string[]
            {
                    ComponentID(CompDemoGUISelect.CLASS_ID, "clock"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "video"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "iot-dashboard"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "left"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "ratio"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "right"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "com.quavilor.tv.csfs.res.tizen30"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "com.quavilor.tv.csfs.res.tizen-lite"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "gc"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "test1"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "update"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "exception"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "guilog"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "toggle_logging"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "copy_log"),
                    ComponentID(CompDemoGUISelect.CLASS_ID, "bixby_chooser")
            };

            // Always true, since the list is built locally and cannot fail.
            return true;
        }
    }
}
