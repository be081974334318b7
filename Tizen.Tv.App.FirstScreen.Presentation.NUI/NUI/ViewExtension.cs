using System.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public static class ViewExtension
    {
        /// <summary>
        /// Sums each ancestor's offset (parent origin anchor plus position, minus pivot when it
        /// applies) until parent is reached. If parent is not an ancestor, the walk stops at the
        /// root and returns an offset from the root.
        /// </summary>
        public static Position2D GetRelativePosition(this View self, View parent)
        {
            int relativeX = 0;
            int relativeY = 0;
            View directChild = self;

            // When OverLayItem is not child of LinearLayout
            // while(true)~ infinite loop!
            while (directChild != parent && directChild != null)
            {
                // A detached view, with no View parent, contributes no anchor.
                int anchorX = (int)(directChild.ParentOrigin.X * (directChild.GetParent() as View)?.SizeWidth ?? 0f);
                int anchorY = (int)(directChild.ParentOrigin.Y * (directChild.GetParent() as View)?.SizeHeight ?? 0f);

                int pivotX = directChild.PositionUsesPivotPoint ? (int)(directChild.PivotPoint.X * directChild.SizeWidth) : 0;
                int pivotY = directChild.PositionUsesPivotPoint ? (int)(directChild.PivotPoint.Y * directChild.SizeHeight) : 0;

                int offsetX = anchorX + directChild.Position2D.X - pivotX;
                int offsetY = anchorY + directChild.Position2D.Y - pivotY;

                relativeX += offsetX;
                relativeY += offsetY;
                directChild = directChild.GetParent() as View;
            }

            return new Position2D(relativeX, relativeY);
        }

        /// <summary>
        /// Workaround for LinearView because of lack of its focus logic in NUI library
        /// 
        /// This method satisfies below conditions
        /// 1) When scene start first time, first item of first row gets focus.
        /// 2) At least one item moves it's focus, current item remember it's organized focus.
        ///    (When moved from Channel list to Content Row and move back to Channel list, current focused item of Channel list restored.)
        /// </summary>
        public static void FocusToSelf(this View self)
        {
            // Skips a redundant set so that focus change events are not raised again for the same
            // view.
            if (FocusManager.Instance.GetCurrentFocusView() != self)
            {
                FocusManager.Instance.SetCurrentFocusView(self);
            }
        }
    }
}
