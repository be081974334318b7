/*
 * Builds the child list for an HTTP function layer, and only when the layer's source is HDMI. On
 * Tizen Lite it uses a fixed list of three function names. Otherwise it asks MbrManager which
 * functions the box on the layer's HDMI port supports. Each name is then turned into a component
 * ID under "s/livetv.func.http", whose instance part is the layer's instance ID and the function
 * name joined by a dot.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Manager.Source;

    public class CacheFuncLayerHttp: ComponentCache
    {
        public CacheFuncLayerHttp(CompFuncLayerHttp component) : base(component) { }

        /// <summary>
        /// Returns false, with items left null, in three cases: the component is not a
        /// CompFuncLayerHttp, the source is anything but HDMI, or no function names are found.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompFuncLayerHttp component = this.m_component as CompFuncLayerHttp;
            items = null;
            if (component == null)
            {
                return false;
            }

            switch (component.Param.Source)
            {
                case EParamSource.HDMI:
                    string[] stbSupportedFunctions = null;
                    if (SystemProperty.IsTizenLite)
                    {
                        Logger.Info($"(TizenLite Case), But Show STB Function Preview (HTTP, IP Control MVPD)");
                        stbSupportedFunctions = new string[]{ "Home", "EPG", "Recording" };
                    }
                    else
                    {
                        Logger.Info($"(Normal Case) Show STB Function Preview (HTTP, IP Control MVPD)");
                        stbSupportedFunctions = MbrManager.GetInstance().GetSTBSupportedFunctions(component.Param.HdmiPort);
                    }

                    // A null or empty list means the layer has no children, so the method stops
                    // before building any IDs.
                    if (stbSupportedFunctions == null || stbSupportedFunctions.Length == 0)
                    {
                        return false;
                    }

                    for (int i = 0; i < stbSupportedFunctions.Length; i++)
                    {
                        // Overwrites each entry of the same array in place. For example, instance
                        // "X" with function "EPG" becomes the ID made from "s/livetv.func.http"
                        // and "X.EPG".
                        stbSupportedFunctions[i] = Component.ComponentID("s/livetv.func.http", $"{component.InstanceID}.{stbSupportedFunctions[i]}");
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

                // Every non-HDMI source gives no children.
                default:
                    return false;
            }
        }
    }
}
