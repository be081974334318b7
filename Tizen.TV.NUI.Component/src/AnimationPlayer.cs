using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// One animated property: the view, the property name, the value it goes to, the start and end
    /// time in milliseconds and the curve.
    /// </summary>
    public class AnimationParameter
    {
        public View Target;
        public string Property;
        public object DestinationValue;
        public int StartTime;
        public int EndTime;
        public AnimationCurve? Curve;

        public AnimationParameter()
        {
        }

        public AnimationParameter(View target, string property, object destinationValue, int startTime, int endTime, AnimationCurve? curve = null)
        {
            Target = target;
            Property = property;
            DestinationValue = destinationValue;
            StartTime = startTime;
            EndTime = endTime;
            Curve = curve;
        }

        public AnimationParameter Clone()
        {
            return new AnimationParameter(Target, Property, DestinationValue, StartTime, EndTime, Curve);
        }
    }

    /// <summary>
    /// Plays property animations of views with the toolkit's curves, on the NUI animator or the
    /// physics animator. A player made for a TV motion type starts with that motion's animation
    /// queued (DefaultParam), so Play alone plays the motion.
    /// </summary>
    public class AnimationPlayer : IDisposable
    {
        public enum EndActions
        {
            Cancel,
            Discard,
            StopFinal
        }

        public enum States
        {
            Stopped,
            Playing,
            Paused
        }

        private readonly AnimatorType animatorType;
        private Animation animation;
        private readonly List<AnimationParameter> parameters = new List<AnimationParameter>();
        private readonly List<View> targets = new List<View>();
        private TVMotionType? motionType;
        private bool enlarged;
        private bool disposed;
        private EventHandler finishedHandler;

        internal AnimationPlayer(AnimatorType animatorType) : this(0, animatorType)
        {
        }

        internal AnimationPlayer(int duration, AnimatorType animatorType)
        {
            this.animatorType = animatorType;
            animation = (animatorType == AnimatorType.PhysicsAnimator) ? new PhysicsAnimation(duration) : new Animation(duration);
            animation.Finished += OnFinished;
            DefaultAnimationCurve = AnimationCurve.Linear;
        }

        internal AnimationPlayer(View target, TVMotionType motionType, AnimatorType animatorType = AnimatorType.NUIAnimator)
            : this(new List<View> { target }, motionType, animatorType)
        {
        }

        internal AnimationPlayer(List<View> targetList, TVMotionType motionType, AnimatorType animatorType = AnimatorType.NUIAnimator)
            : this(0, animatorType)
        {
            this.motionType = motionType;
            if (targetList != null)
            {
                foreach (View view in targetList)
                {
                    if (view != null)
                    {
                        targets.Add(view);
                    }
                }
            }

            if (AnimationStyle.TVMotionCuveTable.ContainsKey(motionType))
            {
                DefaultAnimationCurve = AnimationStyle.TVMotionCuveTable[motionType];
            }
            QueueMotion();
        }

        /// <summary>
        /// Raised on the main loop when a play comes to its end.
        /// </summary>
        public event EventHandler Finished
        {
            add
            {
                finishedHandler += value;
            }
            remove
            {
                finishedHandler -= value;
            }
        }

        /// <summary>
        /// The TV motion the player plays. Setting it takes the motion's curve and queues the
        /// motion's animation of each target again (a player without targets queues nothing).
        /// </summary>
        internal TVMotionType MotionType
        {
            get
            {
                return motionType.GetValueOrDefault();
            }
            set
            {
                motionType = value;
                if (AnimationStyle.TVMotionCuveTable.ContainsKey(value))
                {
                    DefaultAnimationCurve = AnimationStyle.TVMotionCuveTable[value];
                }
                Clear();
                QueueMotion();
            }
        }

        /// <summary>
        /// The curve of an AnimateTo that names none.
        /// </summary>
        public AnimationCurve DefaultAnimationCurve { get; set; }

        /// <summary>
        /// The motion's animation of the first target; null for a player without a motion type.
        /// </summary>
        public AnimationParameter DefaultParam { get; private set; }

        public int Duration
        {
            get
            {
                return animation.Duration;
            }
            set
            {
                animation.Duration = value;
            }
        }

        public bool Looping
        {
            get
            {
                return animation.Looping;
            }
            set
            {
                animation.Looping = value;
            }
        }

        public EndActions EndAction
        {
            get
            {
                return (EndActions)animation.EndAction;
            }
            set
            {
                animation.EndAction = (Animation.EndActions)value;
            }
        }

        public States State
        {
            get
            {
                switch (animation.State)
                {
                    case Animation.States.Playing:
                        return States.Playing;
                    case Animation.States.Paused:
                        return States.Paused;
                    default:
                        return States.Stopped;
                }
            }
        }

        public void AnimateTo(View target, string property, object destinationValue, AnimationCurve? curve = null)
        {
            AnimateTo(new AnimationParameter(target, property, destinationValue, 0, Duration, curve));
        }

        public void AnimateTo(View target, string property, object destinationValue, int startTime, int endTime, AnimationCurve? curve = null)
        {
            AnimateTo(new AnimationParameter(target, property, destinationValue, startTime, endTime, curve));
        }

        public void AnimateTo(AnimationParameter param)
        {
            if (param == null || param.Target == null || disposed)
            {
                return;
            }

            parameters.Add(param);
            if (param.EndTime > animation.Duration)
            {
                animation.Duration = param.EndTime;
            }

            AnimationCurve curve = param.Curve ?? DefaultAnimationCurve;
            if (animation is PhysicsAnimation physics)
            {
                PhysicsAnimation.BuiltinFunctions function = AnimationStyle.PhysicsAlphaFunction.ContainsKey(curve) ? AnimationStyle.PhysicsAlphaFunction[curve] : physics.DefaultAlphaFunction;
                physics.AnimateTo(param.Target, param.Property, param.DestinationValue, param.StartTime, param.EndTime, function);
            }
            else
            {
                AlphaFunction alpha = AnimationStyle.NUIAlphaFunction.ContainsKey(curve) ? AnimationStyle.NUIAlphaFunction[curve] : null;
                animation.AnimateTo(param.Target, param.Property, param.DestinationValue, param.StartTime, param.EndTime, alpha);
            }
        }

        public void Play()
        {
            if (!disposed)
            {
                animation.Play();
            }
        }

        public void Stop(EndActions action = EndActions.StopFinal)
        {
            if (!disposed)
            {
                animation.Stop((Animation.EndActions)action);
            }
        }

        public void Stop(Animation.EndActions action)
        {
            Stop((EndActions)action);
        }

        /// <summary>
        /// Drops every queued animation, the motion's own included.
        /// </summary>
        public void Clear()
        {
            if (!disposed)
            {
                animation.Clear();
                parameters.Clear();
            }
        }

        /// <summary>
        /// With enlarge on, the motion's scales are taken from the enlarged size; the queued motion is
        /// made again.
        /// </summary>
        public void EnlargeUpdate(bool enlarge)
        {
            if (enlarged == enlarge)
            {
                return;
            }

            enlarged = enlarge;
            if (motionType != null)
            {
                Clear();
                QueueMotion();
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            animation.Finished -= OnFinished;
            animation.Stop();
            animation.Clear();
            animation.Dispose();
            parameters.Clear();
            targets.Clear();
            disposed = true;
        }

        private void OnFinished(object sender, EventArgs e)
        {
            finishedHandler?.Invoke(this, e);
        }

        private void QueueMotion()
        {
            float baseScale = enlarged ? Constants.SCALE_ENLARGE : Constants.SCALE_ORIGINAL;
            DefaultParam = null;
            foreach (View target in targets)
            {
                switch (motionType)
                {
                    case TVMotionType.FocusIn:
                        Queue(target, "Scale", new Vector3(baseScale * Constants.SCALE_FOCUS_IN, baseScale * Constants.SCALE_FOCUS_IN, 1.0f), Constants.DURATION_FOCUS_IN);
                        break;
                    case TVMotionType.FocusOut:
                        Queue(target, "Scale", new Vector3(baseScale, baseScale, 1.0f), Constants.DURATION_FOCUS_OUT);
                        break;
                    case TVMotionType.SelectIn:
                        Queue(target, "Scale", new Vector3(baseScale, baseScale, 1.0f), Constants.DURATION_SELECT_IN);
                        break;
                    case TVMotionType.SelectOut:
                        Queue(target, "Scale", new Vector3(baseScale * Constants.SCALE_FOCUS_IN, baseScale * Constants.SCALE_FOCUS_IN, 1.0f), Constants.DURATION_SELECT_OUT);
                        break;
                    case TVMotionType.DimIn:
                        Queue(target, "Opacity", Constants.OPACITY_DIM, Constants.DURATION_DIM_IN);
                        break;
                    case TVMotionType.DimOut:
                        Queue(target, "Opacity", Constants.OPACITY_ORIGINAL, Constants.DURATION_DIM_OUT);
                        break;
                    case TVMotionType.PressFeedback:
                        Queue(target, "Scale", new Vector3(baseScale * Constants.SCALE_RELEASE, baseScale * Constants.SCALE_RELEASE, 1.0f), Constants.DURATION_PRESS + Constants.DURATION_RELEASE);
                        break;
                    case TVMotionType.Appear:
                        Queue(target, "Opacity", Constants.OPACITY_ORIGINAL, Constants.DURATION_APPEAR_OPACITY);
                        break;
                    case TVMotionType.Disappear:
                        Queue(target, "Opacity", Constants.OPACITY_HIDE, Constants.DURATION_DISAPPEAR);
                        break;
                    case TVMotionType.Show:
                        Queue(target, "Opacity", Constants.OPACITY_ORIGINAL, Constants.DURATION_APPEAR_OPACITY);
                        break;
                    case TVMotionType.Hide:
                        Queue(target, "Opacity", Constants.OPACITY_HIDE, Constants.DURATION_HIDE);
                        break;
                    default:
                        break;
                }
            }
        }

        private void Queue(View target, string property, object value, int duration)
        {
            AnimationParameter param = new AnimationParameter(target, property, value, 0, duration, DefaultAnimationCurve);
            if (DefaultParam == null)
            {
                DefaultParam = param;
            }
            AnimateTo(param);
        }
    }
}
