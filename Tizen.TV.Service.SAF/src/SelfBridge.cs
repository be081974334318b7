/*
 * Wraps a caller-supplied LinearBridge. The item data list goes to the base LinearBridge
 * constructor, while each overridden callback here is passed unchanged to the wrapped bridge, and
 * its result is returned. These cover item view creation, update and unload, focus change, and the
 * normal, focused and selected sizes. Members not overridden keep the base class behaviour.
 */
namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// SelfBridge
    /// </summary>
    internal class SelfBridge : Tizen.TV.NUI.LinearBridge
    {
        /// <summary>
        /// Wrapped bridge that serves every override below; it is assigned only in the constructor.
        /// </summary>
        private Tizen.TV.NUI.LinearBridge _userBridge;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userBridge"></param>
        /// <param name="data"></param>
        public SelfBridge(Tizen.TV.NUI.LinearBridge userBridge, global::System.Collections.Generic.List<global::System.Object> data) : base(data)
        {
            _userBridge = userBridge;
        }

        /// <summary>
        /// UnloadItemByViewType
        /// </summary>
        public override void UnloadItemByViewType(int viewType, Tizen.NUI.BaseComponents.View view)
        {
            // Unlike UnloadItem, this callback is keyed by view type instead of group and item
            // indices, and it is forwarded the same way.
            _userBridge.UnloadItemByViewType(viewType, view);
        }

        /// <inheritdoc/>
        public override Tizen.NUI.Size GetNormalSize(int groupIndex, int itemIndex)
        {
            return _userBridge.GetNormalSize(groupIndex, itemIndex);
        }

        /// <inheritdoc/>
        public override Tizen.NUI.BaseComponents.View GetItemView(int groupIndex, int itemIndex)
        {
            return _userBridge.GetItemView(groupIndex, itemIndex);
        }

        /// <inheritdoc/>
        public override void UpdateItem(int groupIndex, int itemIndex, Tizen.NUI.BaseComponents.View view)
        {
            _userBridge.UpdateItem(groupIndex, itemIndex, view);
        }

        /// <inheritdoc/>
        public override void FocusChange(int groupIndex, int itemIndex, Tizen.NUI.BaseComponents.View view, bool FlagFocused, bool bSelected = false)
        {
            // Both focus and selection flags reach the wrapped bridge exactly as received.
            _userBridge.FocusChange(groupIndex, itemIndex, view, FlagFocused, bSelected);
        }

        /// <inheritdoc/>
        public override void UnloadItem(int groupIndex, int itemIndex, Tizen.NUI.BaseComponents.View view)
        {
            _userBridge.UnloadItem(groupIndex, itemIndex, view);
        }

        /// <inheritdoc/>
        public override Tizen.NUI.Size GetSelectedSize(int groupIndex, int itemIndex)
        {
            return _userBridge.GetSelectedSize(groupIndex, itemIndex);
        }

        /// <inheritdoc/>
        public override Tizen.NUI.Size GetFocusedSize(int groupIndex, int itemIndex)
        {
            return _userBridge.GetFocusedSize(groupIndex, itemIndex);
        }
    }
}
