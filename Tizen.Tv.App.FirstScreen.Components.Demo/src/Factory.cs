/*
 * Registers the five demo component class ids with the version manager. Each id is paired with a
 * ComponentAgent that wraps that class's static Alloc in a DelegateFork, with 1 as the second
 * argument.
 */
using Tizen.Tv.App.FirstScreen.Components.Demo;
using Util=Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// cvm is passed by ref and filled in place. The method returns true after all five Add
        /// calls have run.
        /// </summary>
        public bool GetComponents(ref Util.ComponentVersionManager cvm)
        {
            cvm.Add(Demo.CompDemo.CLASS_ID,      new ComponentAgent(new DelegateFork(Demo.CompDemo.Alloc), 1));
            cvm.Add(CompDemoLayer.CLASS_ID,      new ComponentAgent(new DelegateFork(CompDemoLayer.Alloc), 1));
            cvm.Add(CompDemoDllDelete.CLASS_ID,  new ComponentAgent(new DelegateFork(CompDemoDllDelete.Alloc), 1));
            cvm.Add(CompDemoDllAdd.CLASS_ID,     new ComponentAgent(new DelegateFork(CompDemoDllAdd.Alloc), 1));
            cvm.Add(CompDemoGUISelect.CLASS_ID,  new ComponentAgent(new DelegateFork(CompDemoGUISelect.Alloc), 1));

            return true;
        }
    }
}
