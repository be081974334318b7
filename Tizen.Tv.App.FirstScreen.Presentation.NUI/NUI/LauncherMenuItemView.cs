using System;
using Tizen.NUI;
using static Tizen.TV.NUI.PhysicsAnimation;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A menu item of the launcher menu: the focused item grows into place when the menu shows,
    /// and shrinks, springs back and fades with every item when it hides.
    /// </summary>
    internal class LauncherMenuItemView : MenuItemView
    {
        /// <summary>
        /// Shrinks x and y to 93% and leaves z at 1.
        /// </summary>
        private static readonly Vector3 SCALE_RATE_TEMP = new Vector3(0.93f, 0.93f, 1f);

        public LauncherMenuItemView(MenuItemData itemData, int index) : base(itemData, index)
        {
        }

        public override void ShowItem(int focus)
        {
            base.ShowItem(focus);
            // Clearing first stops segments from an earlier call from being replayed with the new
            // ones.
            scaleAni.Clear();
            textAni.Clear();
            if (focus == Index)
            {
                text.StartAutoScroll();
                focusedBG.Scale = SCALE_RATE_INITIAL;
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_NORMAL, startTime: 283, endTime: 1400, BuiltinFunctions.Linear);
                scaleAni.Play();
                // The text keeps the same ratio to the background at both ends.
                text.Scale = SCALE_RATE_INITIAL * SCALE_RATE_TEXT;
                textAni.AnimateTo(text, "Scale", SCALE_RATE_TEXT, startTime: 283, endTime: 1400, BuiltinFunctions.Linear);
                textAni.Play();
            }
        }

        public override void HideItem(int focus)
        {
            base.HideItem(focus);
            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();
            if (focus == Index)
            {
                text.StopAutoScroll();
                // Shrinks for 167 ms, then springs back from where the shrink ends.
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_TEMP, startTime: 0, endTime: 167, BuiltinFunctions.EaseInCubic);
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_NORMAL, startTime: 167, endTime: 500, BuiltinFunctions.EaseInCubic);
                scaleAni.Play();
                textAni.AnimateTo(text, "Scale", SCALE_RATE_TEMP * SCALE_RATE_TEXT, startTime: 0, endTime: 167, BuiltinFunctions.EaseInCubic);
                textAni.AnimateTo(text, "Scale", SCALE_RATE_TEXT, startTime: 167, endTime: 500, BuiltinFunctions.EaseInCubic);
                textAni.Play();
            }
            // Every item fades out, not only the focused one.
            opacityAni.AnimateTo(this, "Opacity", 0f, startTime: 0, endTime: 167);
            opacityAni.Play();
            opacityAni.Finished -= OnHideFinished;
            opacityAni.Finished += OnHideFinished;
        }

        private void OnHideFinished(object sender, EventArgs e)
        {
            if (Opacity > 0)
            {
                Opacity = 0;
            }
        }
    }
}
