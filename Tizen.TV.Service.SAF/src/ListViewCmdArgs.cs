/*
 * Wraps the focused item index of a list view for command handlers; ItemIndex and FocusItemIndex
 * both return the same value given at construction.
 */
using Tizen.NUI;
using Tizen.NUI.Constants;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class ListViewCmdArgs
    {
        private int focusItemIndex;
        public ListViewCmdArgs(int ItemIndex)
        {
            focusItemIndex = ItemIndex;
        }
        public int ItemIndex
        {
            get { return focusItemIndex; }
        }
        public int FocusItemIndex
        {
            get { return focusItemIndex; }
        }
    }
}
