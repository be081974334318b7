namespace Tizen.TV.NUI
{
    /// <summary>
    /// The states of a button-like control, used as indexes into its per-state attribute arrays.
    /// </summary>
    public static class BaseButton
    {
        /// <summary>
        /// The state slots. The values follow the slots of InputField.States: Normal, Focused,
        /// the normal-selected (dimmed) slot, Disabled and Selected.
        /// </summary>
        public enum State
        {
            Normal = 0,
            Focused = 1,
            NormalSelected = 2,
            Disabled = 3,
            Selected = 4
        }
    }
}
