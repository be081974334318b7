/*
 * Gives an RVU function layer a fixed child list of three component IDs under "s/livetv.func.rvu",
 * for Home, EPG and Recording, without asking any manager.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;

    public class CacheFuncLayerRvu : ComponentCache
    {
        public CacheFuncLayerRvu(CompFuncLayerRvu component) : base(component) { }

        /// <summary>
        /// Returns false only when the component is not a CompFuncLayerRvu; otherwise it returns
        /// true with exactly three items. The instance part of each ID is the source enum's text
        /// and the function name, such as "&lt;source&gt;.Home".
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompFuncLayerRvu component = this.m_component as CompFuncLayerRvu;
            items = null;
            if (component == null)
            {
                return false;
            }

            // RVU Function items are 3 items.
            items = new string[] { Component.ComponentID("s/livetv.func.rvu", $"{component.Param.Source}.{EParamFunction.Home}"),
                                   Component.ComponentID("s/livetv.func.rvu", $"{component.Param.Source}.{EParamFunction.EPG}"),
                                   Component.ComponentID("s/livetv.func.rvu", $"{component.Param.Source}.{EParamFunction.Recording}") };


            // Set Items
            Logger.Debug($"Children [{this.m_component.InstanceID}] [Count {items.Length}]");
            foreach (string childID in items)
            {
                Logger.Debug($"Child: {childID}");
            }
            return true;
        }
    }
}
