/*
 * Runs the scale and fade animations of one launcher menu item as focus moves, building on the
 * base MenuItemView's shared scaleAni, textAni and opacityAni objects, its focusedBG and text
 * views, and its SCALE_RATE constants. ShowItem and HideItem each clear the animations they use
 * before queuing new keyframes, so a call replaces any animation still running. The scale effects
 * and text auto-scroll apply only when the focus argument equals this item's Index. HideItem also
 * fades every item it is called on to zero opacity.
 */
using static Tizen.TV.NUI.PhysicsAnimation;
using Tizen.TV.NUI;
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// The View class for menu item of Launcher menu
    /// </summary>
    internal class LauncherMenuItemView : MenuItemView
    {
        protected static readonly int ANIMATION_GAP = 83;

        /// <summary>
        /// Dip target for the hide effect: 93% in x and y, with depth left unchanged.
        /// </summary>
        private static readonly Vector3 SCALE_RATE_TEMP = new Vector3(0.93f, 0.93f, 1f);

        /// <summary>
        /// Initializes the LauncherMenuItemView
        /// </summary>
        /// <param name="itemData">MenuItem Data of this item</param>
        /// <param name="index">Index number</param>
        public LauncherMenuItemView(MenuItemData itemData, int index) : base(itemData, index)
        {

        }

        /// <summary>
        /// Plays the focus animation of this item
        /// </summary>
        /// <param name="focus"></param>
        public override void ShowItem(int focus)
        {
            base.ShowItem(focus);
            scaleAni.Clear();
            textAni.Clear();
            // Only the item that the focus index names is animated; other items skip the scale
            // effects.
            if (focus == Index)
            {
                text.StartAutoScroll();

                focusedBG.Scale = SCALE_RATE_INITIAL;
                scaleAni.AnimateTo(
                    focusedBG,
                    "Scale",
                    SCALE_RATE_NORMAL,
                    283,
                    1400,
                    BuiltinFunctions.Linear
                    );

                text.Scale = SCALE_RATE_INITIAL;
                scaleAni.Play();


                // The text uses the background's start scale times its own resting rate, so it
                // grows to SCALE_RATE_TEXT rather than to SCALE_RATE_NORMAL.
                text.Scale = SCALE_RATE_INITIAL * SCALE_RATE_TEXT;
                textAni.AnimateTo(
                    text,
                    "Scale",
                    SCALE_RATE_TEXT,
                    283,
                    1400,
                    BuiltinFunctions.Linear
                    );
                textAni.Play();
            }
        }

        /// <summary>
        /// Plays the unfocus animation of this item
        /// </summary>
        /// <param name="focus"></param>
        public override void HideItem(int focus)
        {
            base.HideItem(focus);

            opacityAni.Clear();
            scaleAni.Clear();
            textAni.Clear();
            if (focus == Index)
            {
                text.StopAutoScroll();

                // A two-step pulse: shrink to SCALE_RATE_TEMP from 0 to 167, then return to
                // SCALE_RATE_NORMAL from 167 to 500.
                scaleAni.AnimateTo(
                    this.focusedBG,
                    "Scale",
                    SCALE_RATE_TEMP,
                    0,
                    167,
                    BuiltinFunctions.EaseInCubic
                    );

                scaleAni.AnimateTo(
                    this.focusedBG,
                    "Scale",
                    SCALE_RATE_NORMAL,
                    167,
                    500,
                    BuiltinFunctions.EaseInCubic
                    );
                scaleAni.Play();

                // The text follows the same pulse scaled by its own rate, for example 0.93 times
                // SCALE_RATE_TEXT at the dip.
                textAni.AnimateTo(
                    text,
                    "Scale",
                    SCALE_RATE_TEMP * SCALE_RATE_TEXT,
                    0,
                    167,
                    BuiltinFunctions.EaseInCubic
                    );
                textAni.AnimateTo(
                    text,
                    "Scale",
                    SCALE_RATE_TEXT,
                    167,
                    500,
                    BuiltinFunctions.EaseInCubic
                    );
                textAni.Play();
            }
            // This fade runs whether or not this item matches the focus index.
            opacityAni.AnimateTo(
                this,
                "Opacity",
                0f,
                0,
                167
            );
            opacityAni.Play();
            opacityAni.Finished += OnIndicatorAnimationFinished;
        }


        /// <summary>
        /// Sets Opacity to 0 if it is still above zero once the fade finishes.
        /// </summary>
        private void OnIndicatorAnimationFinished(object sender, EventArgs e)
        {
            if (Opacity > 0)
                Opacity = 0;
        }
    }
}
