/*
 * Builds the child list for an MBR function layer by asking MbrManager which functions are
 * supported on the layer's input. That input is the first AV input, the first component input, or
 * the layer's HDMI port. Each function name becomes a component ID under "s/livetv.func.mbr", with
 * the instance part "<layer instance>.<function>".
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Manager.Source;

    public class CacheFuncLayerMbr : ComponentCache
    {
        public CacheFuncLayerMbr(CompFuncLayerMbr component) : base(component) { }

        public override bool GetItems(out string[] items)
        {
            CompFuncLayerMbr component = this.m_component as CompFuncLayerMbr;
            items = null;
            if (component == null)
            {
                return false;
            }

            string[] stbSupportedFunctions = null;

            // Sources other than AV, COMP and HDMI match no case. The list then stays null and the
            // method returns false.
            switch (component.Param.Source)
            {
                case EParamSource.AV:
                    stbSupportedFunctions = MbrManager.GetInstance().GetSTBSupportedFunctions(ESourceType.AV1);
                    break;
                case EParamSource.COMP:
                    stbSupportedFunctions = MbrManager.GetInstance().GetSTBSupportedFunctions(ESourceType.COMP1);
                    break;
                case EParamSource.HDMI:
                    stbSupportedFunctions = MbrManager.GetInstance().GetSTBSupportedFunctions(component.Param.HdmiPort);
                    break;
            }

            // Only null is rejected here, so an empty array still returns true with zero items.
            if (stbSupportedFunctions == null)
            {
                return false;
            }

            for (int i = 0; i < stbSupportedFunctions.Length; i++)
            {
                // Rewrites the array in place. For example, instance "X" and function "Home"
                // become the ID built from "X.Home".
                stbSupportedFunctions[i] = Component.ComponentID("s/livetv.func.mbr", $"{component.InstanceID}.{stbSupportedFunctions[i]}");
                Logger.Debug($"[Child ID] {stbSupportedFunctions[i]}");
            }

            // Set Items
            items = stbSupportedFunctions;
            Logger.Debug($"Children [{this.m_component.InstanceID}] [Count {items.Length}]");
            foreach (string childID in items)
            {
                Logger.Debug($"Child: {childID}");
            }
            return true;
        }
    }
}
