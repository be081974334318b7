/*
 * Wraps one of two animation engines behind a single API, chosen once in the constructor from
 * GUIDef.TIZEN_LITE_FLAG: a plain Animation with a fixed lite duration, or a PhysicsAnimation.
 * Each member branches on isLite and forwards only to the engine that was created, while the other
 * field stays null. In lite mode the alpha-function and duration setters do nothing, AnimateTo
 * drops the requested alpha function, and Stop always ends at the final values. Callers add steps
 * with AnimateTo and then call Play; Clear stops and empties the animation, and Dispose releases
 * the engine.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using System;
    using Tizen.NUI;
    using Tizen.TV.NUI;
    using Tizen.TV.Service.CoBA.Common;

    internal class FSPhysicsAnimation
    {
        private Animation normalAnimation = null;
        private PhysicsAnimation physicsAnimation = null;
        /// <summary>
        /// Fixed for the object's life, so only one of the two animation fields is ever created.
        /// </summary>
        private readonly bool isLite = false;

        public FSPhysicsAnimation()
        {
            isLite = GUIDef.TIZEN_LITE_FLAG;
            if (isLite)
            {
                normalAnimation = new Animation(GUIDef.TIZEN_LITE_ANIMATION_DURATION);
            }
            else
            {
                physicsAnimation = new PhysicsAnimation();
            }
        }

        public event EventHandler Finished
        {
            add
            {
                if (isLite)
                {
                    normalAnimation.Finished += value;
                }
                else
                {
                    physicsAnimation.Finished += value;
                }
            }
            remove
            {
                if (isLite)
                {
                    normalAnimation.Finished -= value;
                }
                else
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
                    // Reported only; lite AnimateTo never applies an alpha function.
                    return PhysicsAnimation.BuiltinFunctions.EaseInOutCubic;
                }
                else
                {
                    return physicsAnimation.DefaultAlphaFunction;
                }
            }
            set
            {
                if (isLite)
                {

                }
                else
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
                    // Comes from GUIDef.TIZEN_LITE_ANIMATION_DURATION, since the setter ignores
                    // values in lite mode.
                    return this.normalAnimation.Duration;
                }
                else
                {
                    return physicsAnimation.Duration;
                }
            }
            set
            {
                if (isLite)
                {

                }
                else
                {
                    physicsAnimation.Duration = value;
                }
            }
        }

        public void AnimateTo(Tizen.NUI.BaseComponents.View target, string property, object destinationValue, PhysicsAnimation.BuiltinFunctions? builtinFunctions = null)
        {
            if (isLite)
            {
                normalAnimation.AnimateTo(target, property, destinationValue, null);
            }
            else
            {
                // Bezier-style functions run from 0 to the engine's Duration; any other function
                // ends 1000 later, so a Duration of 500 gives an end time of 1500.
                if (this.IsBezierCurve(builtinFunctions))
                {
                    physicsAnimation.AnimateTo(target, property, destinationValue, 0, physicsAnimation.Duration, builtinFunctions);
                }
                else
                {
                    physicsAnimation.AnimateTo(target, property, destinationValue, 0, physicsAnimation.Duration + 1000, builtinFunctions);
                }
            }
        }

        public void AnimateTo(Tizen.NUI.BaseComponents.View target, string property, object destinationValue, int startTime, int endTime, PhysicsAnimation.BuiltinFunctions? builtinFunctions = null)
        {
            if (isLite)
            {
                normalAnimation.AnimateTo(target, property, destinationValue, startTime, endTime, null);
            }
            else
            {
                if (this.IsBezierCurve(builtinFunctions))
                {
                    physicsAnimation.AnimateTo(target, property, destinationValue, startTime, endTime, builtinFunctions);
                }
                else
                {
                    // Same rule with explicit times: start 200 and end 600 become 200 to 1600
                    // unless the function is one of the bezier cases.
                    physicsAnimation.AnimateTo(target, property, destinationValue, startTime, endTime + 1000, builtinFunctions);
                }
            }
        }

        public void Play()
        {
            if (isLite)
            {
                normalAnimation.Play();
            }
            else
            {
                physicsAnimation.Play();
            }
        }

        public void Stop(PhysicsAnimation.EndActions endActions = PhysicsAnimation.EndActions.StopFinal)
        {
            if (isLite)
            {
                // The requested end action is ignored in lite mode.
                this.normalAnimation.Stop(Animation.EndActions.StopFinal);
            }
            else
            {
                physicsAnimation.Stop(endActions);
            }
        }

        public void Clear()
        {
            if (isLite)
            {
                // Stopped before clearing so the animated properties are left at their end values.
                this.normalAnimation.Stop(Animation.EndActions.StopFinal);
                this.normalAnimation.Clear();
            }
            else
            {
                physicsAnimation.Stop(PhysicsAnimation.EndActions.StopFinal);
                physicsAnimation.Clear();
            }
        }

        public void Dispose()
        {
            if (isLite)
            {
                this.normalAnimation.Dispose();
                // After this the field is null, so calling any other member on this wrapper
                // throws.
                this.normalAnimation = null;
            }
            else
            {
                this.physicsAnimation.Dispose();
                this.physicsAnimation = null;
            }
        }

        private bool IsBezierCurve(PhysicsAnimation.BuiltinFunctions? function = null)
        {
            // A null argument falls back to the engine's DefaultAlphaFunction; this is only
            // reached on the non-lite path, where physicsAnimation exists.
            PhysicsAnimation.BuiltinFunctions? newfunc = function ?? this.physicsAnimation.DefaultAlphaFunction;

            // Only these four count as bezier; every other function, EaseInOutCubic included,
            // returns false.
            switch (newfunc)
            {
                case PhysicsAnimation.BuiltinFunctions.EaseIn:
                case PhysicsAnimation.BuiltinFunctions.EaseOut:
                case PhysicsAnimation.BuiltinFunctions.EaseInOut:
                case PhysicsAnimation.BuiltinFunctions.EaseInOutSine:
                    {
                        return true;
                    }
            }

            return false;
        }
    }
}
