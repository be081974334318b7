using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.UB.Extension
{
    /// <summary>
    /// Functions the UB views share.
    /// </summary>
    public static class UBCommonFunctions
    {
        /// <summary>
        /// Hides the view, takes it from its parent and disposes it; null does nothing.
        /// </summary>
        public static void ComponentDispose(View view)
        {
            if (view != null)
            {
                view.Hide();
                view.GetParent()?.Remove(view);
                view.Dispose();
            }
        }
    }
}
