/*
 * Wraps either a plain NUI Animation or a PhysicsAnimation behind one API, chosen once in the
 * constructor from GUIDef.TIZEN_LITE_FLAG. Every public member branches on that choice and
 * forwards to the one object that exists; the other field stays null. On lite devices, alpha
 * function choices, duration changes and stop actions are ignored and the fixed lite duration
 * applies. Callers add targets with AnimateTo, then Play, and may Stop or Clear and add targets
 * again. Dispose must come last, because it nulls the animation and later calls that reach it
 * throw NullReferenceException.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class FSPhysicsAnimation
    {
        private Animation normalAnimation = null;
        private PhysicsAnimation physicsAnimation = null;
        /// <summary>
        /// Readonly, so every member, including the event add and remove, takes the same branch for
        /// the object's whole lifetime.
        /// </summary>
        private readonly bool isLite = false;

        public FSPhysicsAnimation()
        {
            isLite = GUIDef.TIZEN_LITE_FLAG;
            if (isLite)
            {
                // GUIDef.TIZEN_LITE_ANIMATION_DURATION, taken as milliseconds by the Animation
                // constructor.
                normalAnimation = new Animation(GUIDef.TIZEN_LITE_ANIMATION_DURATION);
            }else
            {
                physicsAnimation = new PhysicsAnimation();
            }
        }

        public event EventHandler Finished
        {
            add
            {
                // Because the branch never changes, a handler that is added and later removed
                // always reaches the same underlying animation.
                if (isLite)
                {
                    normalAnimation.Finished += value;
                }else
                {
                    physicsAnimation.Finished += value;
                }
            }
            remove
            {
                if (isLite)
                {
                    normalAnimation.Finished -= value;
                }else
                {
                    physicsAnimation.Finished -= value;
                }
            }
        }

        public PhysicsAnimation.BuiltinFunctions DefaultAlphaFunction
        {
            get
            {
                if (isLite)
                {
                    // Lite reports a fixed cubic function; the setter below drops any assigned
                    // value.
                    return PhysicsAnimation.BuiltinFunctions.ProgressiveCubic;
                }
                else { return physicsAnimation.DefaultAlphaFunction; }
            }
            set
            {
                if (isLite)
                {
                    return;
                }else
                {
                    physicsAnimation.DefaultAlphaFunction = value;
                }
            }
        }

        public int Duration
        {
            get
            {
                if (isLite)
                {
                    // Returns the lite animation's own duration; the setter ignores assignments on
                    // lite.
                    return normalAnimation.Duration;
                }else{ return physicsAnimation.Duration; }
            }
            set
            {
                if (isLite)
                {
                    return;
                }else
                {
                    physicsAnimation.Duration = value;
                }
            }
        }

        public void AnimateTo(View target, string property, object destinationValue, PhysicsAnimation.BuiltinFunctions ? builtinFunctions = null )
        {
            if (isLite)
            {
                // The lite branch passes a null alpha function, so builtinFunctions has no effect
                // there.
                normalAnimation.AnimateTo(target, property, destinationValue, (AlphaFunction)null);
            }else
            {
                // Cubic functions end at Duration; any other function gets 1000 extra. With
                // Duration 500 and a non-cubic function, the target animates from 0 to 1500.
                if (IsBezierCurve(builtinFunctions))
                {
                    physicsAnimation.AnimateTo(target, property, destinationValue, 0, physicsAnimation.Duration, builtinFunctions);
                }else
                {
                    physicsAnimation.AnimateTo(target, property, destinationValue, 0, physicsAnimation.Duration + 1000, builtinFunctions);
                }
            }
        }

        public void AnimateTo(View target, string property, object destinationValue, int startTime, int endTime, PhysicsAnimation.BuiltinFunctions ? builtinFunctions = null)
        {
            if (isLite)
            {
                normalAnimation.AnimateTo(target, property, destinationValue, startTime, startTime, (AlphaFunction)null);
            } else {
                // The same rule applies to explicit times: startTime 100, endTime 400 and a
                // non-cubic function give 100 to 1400.
                if (IsBezierCurve(builtinFunctions)) {
                    physicsAnimation.AnimateTo(target, property, destinationValue, startTime, endTime, builtinFunctions);
                }else
                {
                    physicsAnimation.AnimateTo(target, property, destinationValue, startTime, endTime + 1000, builtinFunctions);
                }
            }
        }

        public void Play()
        {
            if (isLite)
            {
                normalAnimation.Play();
            }else
            {
                physicsAnimation.Play();
            }
        }

        public void Stop(PhysicsAnimation.EndActions endActions = PhysicsAnimation.EndActions.Discard)
        {
            if (isLite)
            {
                // endActions is ignored on lite, which always stops with StopFinal.
                normalAnimation.Stop(Animation.EndActions.StopFinal);
            }else
            {
                physicsAnimation.Stop(endActions);
            }
        }

        public void Clear()
        {
            if (isLite)
            {
                // Stops before clearing; the physics case discards its end state.
                normalAnimation.Stop();
                normalAnimation.Clear();
            }else
            {
                physicsAnimation.Stop(PhysicsAnimation.EndActions.Discard);
                physicsAnimation.Clear();
            }
        }

        public void Dispose()
        {
            if (isLite)
            {
                normalAnimation.Dispose();
                normalAnimation = null;
            }else
            {
                // The field is nulled after disposing, so this wrapper cannot be reused.
                physicsAnimation.Dispose();
                physicsAnimation = null;
            }
        }

        private bool IsBezierCurve(PhysicsAnimation.BuiltinFunctions? function = null)
        {
            // Null means AnimateTo got no function, so the check uses the physics animation's
            // current default. This is only reached on the non-lite path, where that animation
            // exists.
            if (!function.HasValue)
            {
                function = physicsAnimation.DefaultAlphaFunction;
            }
            // Only the four progressive cubic variants count as bezier; every other built-in
            // function takes the extended end time.
            switch (function) {
                case PhysicsAnimation.BuiltinFunctions.ProgressiveBacktrackCubic:
                case PhysicsAnimation.BuiltinFunctions.ProgressiveCubic:
                case PhysicsAnimation.BuiltinFunctions.ProgressiveCubicHeavy:
                case PhysicsAnimation.BuiltinFunctions.ProgressiveCubicSnap:
                    return true;
                default:
                    return false;
            }
        }
    }
}
