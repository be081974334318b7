/*
 * Holds a group index and an item index fixed at construction and exposes them read-only; each
 * value is returned under two property names, GroupIndex/FocusGroupIndex and
 * ItemIndex/FocusItemIndex.
 */
namespace Tizen.TV.Service.SAF
{
    public class LinearViewCmdArgs
    {
        private int focusGroupIndex;
        private int focusItemIndex;

        /// <summary>
        /// Values are stored as given with no range check.
        /// </summary>
        public LinearViewCmdArgs(int GroupIndex, int ItemIndex)
        {
            this.focusGroupIndex  = GroupIndex;
            this.focusItemIndex = ItemIndex;
        }

        public int GroupIndex
        {
            get { return focusGroupIndex; }
        }

        public int ItemIndex
        {
            get { return focusItemIndex; }
        }

        public int FocusItemIndex
        {
            get { return focusItemIndex; }
        }
        public int FocusGroupIndex
        {
            get { return focusGroupIndex; }
        }
    }
}
