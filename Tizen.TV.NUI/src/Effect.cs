using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A class to provide effect.
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public abstract class Effect
    {
        /// <summary>
        /// The shown subclasses build or reuse a renderer here, while GetRenderer never builds.
        /// </summary>
        internal abstract Renderer Build(View view = null);

        internal abstract Renderer GetRenderer();
    }
}
