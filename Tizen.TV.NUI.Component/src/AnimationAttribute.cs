/*
 * Maps animation curve names and TV motion types to curves, and curves to the easing an animation
 * can use. GetAnimationCurve turns a style string into an AnimationCurve, and TVMotionCuveTable
 * gives a default curve for each motion type. NUIAlphaFunction and PhysicsAlphaFunction then turn
 * a curve into a Bezier or built-in NUI alpha function, or a physics built-in function. These
 * tables are static and shared, so each AlphaFunction object is created once and the same instance
 * is returned by every lookup. AnimationAttributes holds Bezier points, a duration and an internal
 * curve type, and its copy constructor and Clone build an independent copy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class AnimationStyle
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "elastic", an unknown name or a null string all
        /// fall to the default. Only seven names are recognised, so AppearP, AppearS, BounceS,
        /// BounceL and EaseInOUt can never come from this method.
        /// </summary>
        public static AnimationCurve GetAnimationCurve(string style)
        {
            switch (style)
            {
                case "Elastic":
                    return AnimationCurve.Elastic;

                case "Out":
                    return AnimationCurve.Out;

                case "Basic":
                    return AnimationCurve.Basic;

                case "BreathIn":
                    return AnimationCurve.BreathIn;

                case "BreathOut":
                    return AnimationCurve.BreathOut;

                case "Airy":
                    return AnimationCurve.Airy;

                case "SinInOut":
                    return AnimationCurve.SinInOut;

                // Linear is the fallback, and NUIAlphaFunction maps it to the built-in linear
                // function rather than a Bezier pair.
                default:
                    return AnimationCurve.Linear;
            }
        }

        /// <summary>
        /// Each motion type listed here gets Elastic, Out or Basic: focus-in and select-out use
        /// Elastic, focus-out and select-in use Out, and the rest use Basic. The dictionary is
        /// public, static and mutable, so any change to it is seen by every later lookup.
        /// </summary>
        public static Dictionary<TVMotionType, AnimationCurve> TVMotionCuveTable = new Dictionary<TVMotionType, AnimationCurve>
        {
            {TVMotionType.FocusIn, AnimationCurve.Elastic},
            {TVMotionType.FocusOut, AnimationCurve.Out},
            {TVMotionType.SelectIn, AnimationCurve.Out},
            {TVMotionType.SelectOut, AnimationCurve.Elastic},
            {TVMotionType.DimIn, AnimationCurve.Basic},
            {TVMotionType.DimOut, AnimationCurve.Basic},
            {TVMotionType.PressFeedback, AnimationCurve.Basic},
            {TVMotionType.Appear, AnimationCurve.Basic},
            {TVMotionType.Disappear, AnimationCurve.Basic},
            {TVMotionType.Show, AnimationCurve.Basic},
            {TVMotionType.Hide, AnimationCurve.Basic},
            { TVMotionType.Scroll, AnimationCurve.Basic},
        };

        /// <summary>
        /// The keys are nullable so that AnimationAttributes.CurveType can be used as the key
        /// directly. AppearP and AppearS share one pair of control points, and BounceS and BounceL
        /// reuse the Basic points, so those pairs ease the same way.
        /// </summary>
        public static Dictionary<AnimationCurve?, Tizen.NUI.AlphaFunction> NUIAlphaFunction = new Dictionary<AnimationCurve?, Tizen.NUI.AlphaFunction>
        {
            {AnimationCurve.Basic, new Tizen.NUI.AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2)},
            {AnimationCurve.Elastic, new Tizen.NUI.AlphaFunction(Constants.CURVE_ELASTIC_V1, Constants.CURVE_ELASTIC_V2)},
            {AnimationCurve.Out, new Tizen.NUI.AlphaFunction(Constants.CURVE_OUT_V1, Constants.CURVE_OUT_V2)},
            {AnimationCurve.Linear, new Tizen.NUI.AlphaFunction(Tizen.NUI.AlphaFunction.BuiltinFunctions.Linear)},
            {AnimationCurve.BreathIn, new Tizen.NUI.AlphaFunction(Constants.CURVE_BREATH_IN_V1, Constants.CURVE_BREATH_IN_V2)},
            {AnimationCurve.BreathOut, new Tizen.NUI.AlphaFunction(Constants.CURVE_BREATH_OUT_V1, Constants.CURVE_BREATH_OUT_V2)},
            {AnimationCurve.Airy, new Tizen.NUI.AlphaFunction(Constants.CURVE_AIRY_V1, Constants.CURVE_AIRY_V2)},
            {AnimationCurve.SinInOut, new Tizen.NUI.AlphaFunction(Constants.CURVE_SININOUT_V1, Constants.CURVE_SININOUT_V2)},
            {AnimationCurve.AppearP, new Tizen.NUI.AlphaFunction(Constants.CURVE_APPEARS_V1, Constants.CURVE_APPEARS_V2)},
            {AnimationCurve.AppearS, new Tizen.NUI.AlphaFunction(Constants.CURVE_APPEARS_V1, Constants.CURVE_APPEARS_V2)},
            {AnimationCurve.BounceS, new Tizen.NUI.AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2)},
            {AnimationCurve.BounceL, new Tizen.NUI.AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2)},
            {AnimationCurve.EaseInOUt, new Tizen.NUI.AlphaFunction(Constants.CURVE_EASEINOUT_V1, Constants.CURVE_EASEINOUT_V2)},
        };

        /// <summary>
        /// This table has no entry for Airy or EaseInOUt, so the indexer throws
        /// KeyNotFoundException for those curves. TryGetValue returns false for them instead.
        /// </summary>
        public static Dictionary<AnimationCurve?, PhysicsAnimation.BuiltinFunctions> PhysicsAlphaFunction = new Dictionary<AnimationCurve?, PhysicsAnimation.BuiltinFunctions>
        {
            {AnimationCurve.Basic, PhysicsAnimation.BuiltinFunctions.BasicToneOut},
            {AnimationCurve.Elastic, PhysicsAnimation.BuiltinFunctions.OptFastInOut},
            {AnimationCurve.Out, PhysicsAnimation.BuiltinFunctions.BasicFastInOut},
            {AnimationCurve.Linear, PhysicsAnimation.BuiltinFunctions.BasicFastInOut},
            {AnimationCurve.BreathIn, PhysicsAnimation.BuiltinFunctions.ReverseBasicFastInOut},
            {AnimationCurve.BreathOut, PhysicsAnimation.BuiltinFunctions.ImplicitReverseBasicFastInOut},
            {AnimationCurve.SinInOut, PhysicsAnimation.BuiltinFunctions.SwingingInOut},
            {AnimationCurve.AppearP, PhysicsAnimation.BuiltinFunctions.DoubleSwingingInOut},
            {AnimationCurve.AppearS, PhysicsAnimation.BuiltinFunctions.DoubleSwingingInOutReverse},
            {AnimationCurve.BounceS, PhysicsAnimation.BuiltinFunctions.BounceInOut3},
            { AnimationCurve.BounceL, PhysicsAnimation.BuiltinFunctions.BounceInOut}
        };
    }

    /// <summary>
    /// AnimationAttributes defines the focus animation type and attributes of animation.
    /// </summary>
    public class AnimationAttributes
    {
        /// <summary>The animation progress speed control value.(P2)</summary>
        public Vector2 BezierPoint1 = null;

        /// <summary>The animation progress speed control value(P3).</summary>
        public Vector2 BezierPoint2 = null;

        /// <summary>Property to control the duration of animation.</summary>
        public int Duration;

        /// <summary>Property to control start time of animation query.(not use yet)</summary>
        public int? StartTime = null;

        /// <summary>Property to control end time of animation query.(not use yet)</summary>
        public int? EndTime = null;

        /// <summary>Property to control a new type of animation.</summary>
        internal AnimationCurve? CurveType = null;

        /// <summary>
        /// Constructs an instance of AnimationAttributes.
        /// </summary>
        public AnimationAttributes()
        {

        }

        public AnimationAttributes(string curve)
        {
        }

        /// <summary>
        /// Constructs an instance of AnimationAttributes with configured animation attributes.
        /// </summary>
        /// <param name="attrs">The configured animation attributes.</param>
        public AnimationAttributes(AnimationAttributes attrs = null)
        {
            // A null source leaves every field at its default: Duration is 0 and the points, times
            // and curve are null.
            if (attrs == null)
            {
                return;
            }

            if (attrs.BezierPoint1 is not null)
            {
                // A new Vector2 is built from the source's x and y, so the copy and the source
                // never share a point object. Editing one later does not change the other.
                BezierPoint1 = new Vector2(attrs.BezierPoint1[0], attrs.BezierPoint1[1]);
            }

            if (attrs.BezierPoint2 is not null)
            {
                BezierPoint2 = new Vector2(attrs.BezierPoint2[0], attrs.BezierPoint2[1]);
            }

            // Duration, the nullable times and the curve are value types, so plain assignment
            // already copies them.
            Duration = attrs.Duration;
            StartTime = attrs.StartTime;
            EndTime = attrs.EndTime;
            CurveType = attrs.CurveType;
        }

        /// <summary>
        /// Makes a copy of itself from the AnimationAttributes object.
        /// </summary>
        /// <returns>Returns the AnimationAttributes object.</returns>
        public AnimationAttributes Clone()
        {
            // Because this is never null, the copy constructor always copies every field,
            // including fresh Bezier points.
            return new AnimationAttributes(this);
        }
    }
}
