/*
 * Gives accelerator menu rows a staggered entrance and a collapsing exit on top of MenuItemView's
 * focus handling. ShowItem pops the focused row in at once and delays every other row by its
 * distance from the focus. HideItem shrinks backgrounds and text to zero and fades the row out.
 * Both methods reuse the base class's three animations and clear them before adding new steps, and
 * a Finished handler on the opacity animation forces full transparency after a hide.
 */
using static Tizen.TV.NUI.PhysicsAnimation;
using Tizen.TV.NUI;
using System;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorMenuItemView : MenuItemView
    {
        /// <summary>
        /// Delay step for each index of distance between a row and the focused row.
        /// </summary>
        protected static readonly int ANIMATION_GAP = 83;

        public AcceleratorMenuItemView(MenuItemData itemData, int index) : base(itemData, index)
        {
            // Rows start invisible until ShowItem fades them in.
            Opacity = 0.0f;
        }

        public override void ShowItem(int focus)
        {
            base.ShowItem(focus);
            // Drops the handler left by an earlier HideItem, so a finishing hide fade cannot zero
            // the opacity of a row that is now being shown.
            opacityAni.Finished -= OnHideAnimationFinished;

            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();

            unfocusedBG.SynchronosLoading = true;
            focusedBG.SynchronosLoading = true;

            if (focus == Index)
            {
                text.StartAutoScroll();
                // index is focused
                focusedBG.Scale = SCALE_RATE_INITIAL;
                // The focused row has no delay: its background starts at 90% and overshoots to
                // full size, and its text starts at 90% of the focused text scale.
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_NORMAL, 0, 1400,
                    BuiltinFunctions.Overshoot);
                text.Scale = SCALE_RATE_INITIAL * SCALE_RATE_TEXT;
                textAni.AnimateTo(text, "Scale", SCALE_RATE_TEXT, 0, 1400,
                    BuiltinFunctions.Overshoot);

                opacityAni.AnimateTo(this, "Opacity", 1.0f, 0, 100, null);
            }
            else
            {
                unfocusedBG.Scale = SCALE_RATE_INITIAL;
                // The offset is (focus - Index) * 83. With focus 3 and Index 1, both scale times
                // shift by 166, giving 166 and 1566, and the opacity times become 166 and 566. A
                // row after the focus gets a negative offset.
                scaleAni.AnimateTo(unfocusedBG, "Scale", SCALE_RATE_NORMAL, (focus - Index) * ANIMATION_GAP,
                    1400 + (focus - Index) * ANIMATION_GAP, BuiltinFunctions.Overshoot);
                text.Scale = SCALE_RATE_INITIAL;
                textAni.AnimateTo(text, "Scale", SCALE_RATE_NORMAL, (focus - Index) * ANIMATION_GAP,
                    1400 + (focus - Index) * ANIMATION_GAP, BuiltinFunctions.Overshoot);

                opacityAni.AnimateTo(this, "Opacity", 1.0f, (focus - Index) * ANIMATION_GAP,
                    400 + (focus - Index) * ANIMATION_GAP, null);
            }

            opacityAni.Play();
            scaleAni.Play();
            textAni.Play();

            // Background images load synchronously only while start scales and animations are set
            // up, and the flag is turned off again once they are playing.
            unfocusedBG.SynchronosLoading = false;
            focusedBG.SynchronosLoading = false;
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
                scaleAni.AnimateTo(focusedBG, "Scale", SCALE_RATE_RESET, 0, 1400, BuiltinFunctions.EaseInCubic);
            }
            else
            {
                scaleAni.AnimateTo(unfocusedBG, "Scale", SCALE_RATE_RESET, 0, 1400,
                    BuiltinFunctions.EaseInCubic);
            }

            // The opacity fade (150) is much shorter than the 1400 shrink of the backgrounds and
            // text toward zero scale.
            opacityAni.AnimateTo(this, "Opacity", 0.0f, 0, 150, null);
            textAni.AnimateTo(text, "Scale", SCALE_RATE_RESET, 0, 1400, BuiltinFunctions.EaseInCubic);

            scaleAni.Play();
            textAni.Play();
            opacityAni.Play();
            // Any earlier handler is removed first, so the finish check runs once per hide.
            opacityAni.Finished -= OnHideAnimationFinished;
            opacityAni.Finished += OnHideAnimationFinished;
        }

        private void OnHideAnimationFinished(object sender, EventArgs e)
        {
            // Makes sure the row ends fully transparent once the hide fade completes.
            if (Opacity > 0)
            {
                Opacity = 0;
            }
        }
    }
}
