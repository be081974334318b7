namespace Tizen.TV.NUI
{
    /// <summary>
    /// The states, events and motion types of LinearView, and the range of loaded items.
    /// </summary>
    public partial class LinearView : Control
    {
        /// <summary>
        /// The list's own state: Select while an item is pressed, Moving while an item is moved.
        /// </summary>
        public enum States
        {
            Normal,
            Focused,
            Select,
            Moving
        }

        /// <summary>
        /// The events of the list (ListEvent).
        /// </summary>
        public enum ListEventType
        {
            ItemFocusInStart,
            ItemFocusInEnd,
            ItemFocusOutStart,
            ItemFocusOutEnd,
            ItemFocusIn,
            ItemFocusOut,
            ItemFocused,
            BubbleItemFocused,
            ItemClicked,
            ItemSelected,
            ItemMoved,
            ItemPreloaded,
            ItemRealized,
            ItemRangeCountReached,
            ItemContinueMoveModeCanceled,
            ItemContinueMoveModeFinished,
            MoveModeCanceled,
            MoveModeFinished,
            ListFocusOut,
            ListFocusPassBack,
            ListScrolled,
            ListStateChanged,
            StateChanged,
            PageMoveSuccess,
            PageToEnd,
            AppearFinished,
            AppearAnimationFinished,
            CancelDrawingItem,
            DataChanged,
            FocusMoveEnd,
            ResetScrollPosition,
            Scroll,
            ScrollEnd,
            VisibilityChanged
        }

        /// <summary>
        /// How the items come in when the list appears.
        /// </summary>
        public enum AppearAnimationType
        {
            OFF,
            Basic,
            Parallax,
            Ambient,
            Motion,
            FirstScreen
        }

        public enum ParallaxMotionType
        {
            NONE,
            Appear,
            Disappear
        }

        /// <summary>
        /// How the group titles move with the items.
        /// </summary>
        public enum TitleAnimationType
        {
            None,
            Opacity,
            FollowItemGroup,
            Skip
        }

        public enum FocusAnimationType
        {
            Elastic,
            Parallax
        }

        /// <summary>
        /// The loaded items, from the start group and item to the end group and item; -1 for none.
        /// </summary>
        protected class Range
        {
            public int startGroupIndex;
            public int startItemIndex;
            public int endGroupIndex;
            public int endItemIndex;

            public Range() : this(-1, -1, -1, -1)
            {
            }

            public Range(int startGroupIndex, int startItemIndex, int endGroupIndex, int endItemIndex)
            {
                this.startGroupIndex = startGroupIndex;
                this.startItemIndex = startItemIndex;
                this.endGroupIndex = endGroupIndex;
                this.endItemIndex = endItemIndex;
            }
        }
    }
}
