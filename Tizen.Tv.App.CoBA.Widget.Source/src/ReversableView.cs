/*
 * Wraps an NUI view so its horizontal layout can be mirrored for a right-to-left UI direction.
 * While auto-reverse is on, the wrapper is registered with ReverseController, and its position,
 * parent-origin and pivot setters negate X or flip it to 1 − X in RTL, so callers keep writing
 * left-to-right values. Turning auto-reverse on or off while in RTL flips the view's current
 * values once. Update does the same flip unconditionally as the IReversable member, and Dispose
 * unregisters the wrapper and destroys the view.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public class ReversableView<V> : IReversable where V : View
    {
        /// <summary>
        /// Tracks both whether setters mirror in RTL and whether this wrapper is registered with
        /// ReverseController, so Add and Remove are called only when the state changes.
        /// </summary>
        private bool autoReverse = false;

        private V value = default(V);

        /// <summary>
        /// Auto-reverse starts off, so values pass straight through until EnableAutoReverse is set.
        /// </summary>
        public ReversableView(V view)
        {
            FSLogger.Assert(view != null, "Param view can not be empty!");
            Value = view;
        }

        public V Value
        {
            get
            {
                return value;
            }
            // Private, so only the constructor sets the view; Dispose clears the field directly.
            private set
            {
                this.value = value;
            }
        }

        public bool EnableAutoReverse
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return autoReverse;
            }
            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                // Registration changes only on a real transition, so setting true twice does not
                // add this wrapper twice.
                if (value && !autoReverse)
                {
                    ReverseController.Instance.Add(this);
                }
                else if (!value && autoReverse)
                {
                    ReverseController.Instance.Remove(this);
                }

                // Forces pivot-based positioning with a TopLeft pivot, so the pivot point mirrored
                // below actually governs where the view sits.
                if (value && !Value.PositionUsesPivotPoint)
                {
                    Value.PositionUsesPivotPoint = true;
                    Value.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                }

                // Existing values were written in the other convention, so they are flipped once
                // on a change, e.g. ParentOrigin X 0.0 becomes 1.0, TopLeft pivot X 0 becomes 1,
                // PositionX 40 becomes -40; disabling in RTL flips them back, and in left-to-right
                // nothing changes.
                if (value != autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // Arabic locale issue: need to reverse Component
                    Value.ParentOrigin = new Position(1.0f - Value.ParentOrigin.X, Value.ParentOrigin.Y, Value.ParentOrigin.Z);
                    Value.PivotPoint = new Position(1.0f - Value.PivotPoint.X, Value.PivotPoint.Y, Value.PivotPoint.Z);
                    Value.PositionX = -Value.PositionX;
                }

                // Stored last so the checks above compare against the previous state.
                autoReverse = value;
            }
        }

        /// <summary>
        /// Converts a left-to-right X into the value to write to Value directly, bypassing these
        /// setters: 40 becomes -40 only when auto-reverse is on in RTL.
        /// </summary>
        public float GetPositionXWithDirection(float positionX)
        {
            FSLogger.Assert(Value != null, "Param view can not be empty!");
            if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                return -positionX;
            }
            else
            {
                return positionX;
            }
        }

        /// <summary>
        /// Plain pass-through with no mirroring.
        /// </summary>
        public bool PositionUsesPivotPoint
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return Value.PositionUsesPivotPoint;
            }

            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                Value.PositionUsesPivotPoint = value;
            }
        }

        /// <summary>
        /// The getter returns the raw view value, so in RTL with auto-reverse, setting 40 reads
        /// back as -40.
        /// </summary>
        public float PositionX
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return Value.PositionX;
            }

            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // Arabic locale issue: need to reverse View
                    Value.PositionX = -value;
                }
                else
                {
                    Value.PositionX = value;
                }
            }
        }

        /// <summary>
        /// Only X is negated; Y is kept.
        /// </summary>
        public Position2D Position2D
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return Value.Position2D;
            }

            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // Arabic locale issue: need to reverse View
                    Value.Position2D = new Position2D(-value.X, value.Y);
                }
                else
                {
                    Value.Position2D = value;
                }
            }
        }

        public Position Position
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return Value.Position;
            }

            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // Arabic locale issue: need to reverse View
                    Value.Position = new Position(-value.X, value.Y, value.Z);
                }
                else
                {
                    Value.Position = value;
                }
            }
        }

        /// <summary>
        /// Parent origin is a normalized 0..1 fraction, so it is mirrored as 1 − X rather than
        /// negated: 0.25 becomes 0.75 and 0.5 stays 0.5.
        /// </summary>
        public Position ParentOrigin
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return Value.ParentOrigin;
            }

            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // Arabic locale issue: need to reverse View
                    Value.ParentOrigin = new Position(1.0f - value.X, value.Y, value.Z);
                }
                else
                {
                    Value.ParentOrigin = value;
                }
            }
        }

        public Position PivotPoint
        {
            get
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                return Value.PivotPoint;
            }

            set
            {
                FSLogger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    Value.PivotPoint = new Position(1.0f - value.X, value.Y, value.Z);
                }
                else
                {
                    Value.PivotPoint = value;
                }
            }
        }

        /// <summary>
        /// Unregisters only if it was registered, then hides, unparents and disposes the view;
        /// because the field is then cleared, a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (value != null)
            {
                if (autoReverse)
                {
                    ReverseController.Instance.Remove(this);
                }

                value.Hide();
                value.Unparent();
                value.Dispose();
                value = default(V);
            }
        }

        /// <summary>
        /// Flips regardless of UIDirection or autoReverse, so two calls restore the original
        /// values; parent origin and pivot use 1 − X, as in the setters.
        /// </summary>
        public void Update()
        {
            FSLogger.Assert(Value != null, "Param view can not be empty!");
            // Arabic locale issue: need to reverse View
            Value.PositionX = -Value.PositionX;
            Value.ParentOrigin = new Position(1.0f - Value.ParentOrigin.X, Value.ParentOrigin.Y, Value.ParentOrigin.Z);
            Value.PivotPoint = new Position(1.0f - Value.PivotPoint.X, Value.PivotPoint.Y, Value.PivotPoint.Z);
        }
    }
}
