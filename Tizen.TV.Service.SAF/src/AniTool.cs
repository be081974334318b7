using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Ani tool.
    /// </summary>
    internal class AniTool
    {
        /// <summary>
        /// The elastic.
        /// </summary>
        public static AlphaFunction Elastic = new AlphaFunction(new Vector2(0.21f, 2), new Vector2(0.14f, 1));

        /// <summary>
        /// Plays the scale ani.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="ani">Ani.</param>
        /// <param name="rate">Rate.</param>
        /// <param name="start">Start.</param>
        /// <param name="end">End.</param>
        /// <param name="f">F.</param>
        public static void PlayScaleAni(View obj, Animation ani, float rate, int start, int end, AlphaFunction f = null)
        {
            // Stopping and clearing first drops any earlier AnimateTo on this reused animation, so
            // each call runs only the one scale target given here.
            ani.Stop();
            ani.Clear();
            // Scale is uniform in X and Y with Z left at 1; start and end are in milliseconds, so
            // 0 and 667 play for two thirds of a second.
            ani.AnimateTo(obj, "Scale", new Vector3(rate, rate, 1), start, end, f);
            ani.Play();
        }

        /// <summary>
        /// Plays the opacity ani.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="ani">Ani.</param>
        /// <param name="opacity">Opacity.</param>
        /// <param name="start">Start.</param>
        /// <param name="end">End.</param>
        /// <param name="f">F.</param>
        public static void PlayOpacityAni(View obj, Animation ani, float opacity, int start, int end, AlphaFunction f = null)
        {
            ani.Stop();
            ani.Clear();
            ani.AnimateTo(obj, "Opacity", opacity, start, end, f);
            ani.Play();
        }

        /// <summary>
        /// Plays the position ani.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="ani">Ani.</param>
        /// <param name="positionX">Position x.</param>
        /// <param name="start">Start.</param>
        /// <param name="end">End.</param>
        /// <param name="f">F.</param>
        public static void PlayPositionAni(View obj, Animation ani, float positionX, int start, int end, AlphaFunction f = null)
        {
            // Unlike scale and opacity, a running position animation is cancelled rather than
            // stopped, so the view is not first snapped to the old target.
            if (ani.State == Animation.States.Playing)
            {
                ani.Stop(Animation.EndActions.Cancel);
            }
            ani.Clear();
            ani.AnimateTo(obj, "PositionX", positionX, start, end, f);
            ani.Play();
        }
    }
}
