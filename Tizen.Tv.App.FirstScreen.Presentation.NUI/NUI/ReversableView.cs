/*
 * Mirrors a NUI view's horizontal layout for right-to-left UI direction. Mirroring applies only
 * while auto-reverse is on: X positions are negated, and ParentOrigin and PivotPoint X become 1 −
 * X. Setters take left-to-right values and write the mirrored ones to the view, while getters
 * return the view's stored values unchanged. Turning auto-reverse on registers the wrapper with
 * ReverseController.Instance, and turning it off or calling Dispose removes it. Update flips the
 * current layout in place, so a second call restores it.
 */
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class ReversableView<V> : IReversable where V : View
    {
        /// <summary>
        /// The setter compares its new value against this flag to decide whether to register and
        /// whether to mirror, so the flag is assigned only after those checks.
        /// </summary>
        private bool autoReverse = false;

        private V value = default(V);

        public ReversableView(V view)
        {
            Common.Logger.Assert(view != null, "Param view can not be empty!");
            Value = view;
        }

        public V Value
        {
            get
            {
                return value;
            }
            private set
            {
                this.value = value;
            }
        }

        public bool EnableAutoReverse
        {
            get
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return autoReverse;
            }

            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                // The controller is changed only on a real transition, so setting the same value
                // twice never adds or removes the wrapper a second time.
                if (value && !autoReverse)
                {
                    ReverseController.Instance.Add(this);
                }
                else if (!value && autoReverse)
                {
                    ReverseController.Instance.Remove(this);
                }
                // A view that is not positioned by its pivot is switched to a TopLeft pivot. In
                // RTL the mirror below then turns that pivot into (1, 0), the top-right corner.
                if (value && !Value.PositionUsesPivotPoint)
                {
                    Value.PositionUsesPivotPoint = true;
                    Value.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                }
                // The existing layout is mirrored only when the flag changes, so turning reverse
                // on and then off restores the original. For example, ParentOrigin.X 0.2 and
                // PositionX 30 become 0.8 and -30.
                if (value != autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    Value.ParentOrigin = new Position(1f - Value.ParentOrigin.X, Value.ParentOrigin.Y, Value.ParentOrigin.Z);
                    Value.PivotPoint = new Position(1f - Value.PivotPoint.X, Value.PivotPoint.Y, Value.PivotPoint.Z);
                    Value.PositionX = -Value.PositionX;
                }
                else
                {
                    // Nothing need to do.
                }
                // The flag is stored last because the checks above need the old value.
                autoReverse = value;
            }
        }

        /// <summary>
        /// Converts a left-to-right X into the value that would be stored on the view. For example,
        /// 40 becomes -40 while reverse is on in RTL, and stays 40 otherwise.
        /// </summary>
        public float GetPositionXWithDirection(float positionX)
        {
            Common.Logger.Assert(Value != null, "Param view can not be empty!");
            if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                return -positionX;
            }
            else
            {
                return positionX;
            }
        }

        public bool PositionUsesPivotPoint
        {
            get
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return Value.PositionUsesPivotPoint;
            }
            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                Value.PositionUsesPivotPoint = value;
            }
        }

        public float PositionX
        {
            get
            {
                // The getter does not convert the value back. With reverse on in RTL, an X written
                // as 40 reads back as -40.
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return Value.PositionX;
            }
            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    Value.PositionX = -value;
                }
                else
                {
                    Value.PositionX = value;
                }
            }
        }

        public Position2D Position2D
        {
            get
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return Value.Position2D;
            }
            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                // Only X is negated; Y is passed through unchanged.
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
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
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return Value.Position;
            }
            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    Value.Position = new Position(-value.X, value.Y, value.Z);
                }
                else
                {
                    Value.Position = value;
                }
            }
        }

        public Position ParentOrigin
        {
            get
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return Value.ParentOrigin;
            }

            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                // Origins are normalized to the 0..1 range of the parent, so mirroring uses 1 − X
                // rather than negation. For example, 0.25 becomes 0.75.
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    Value.ParentOrigin = new Position(1f - value.X, value.Y, value.Z);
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
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                return Value.PivotPoint;
            }

            set
            {
                Common.Logger.Assert(Value != null, "Param view can not be empty!");
                if (autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // The pivot is mirrored like the parent origin, so TopLeft (0) becomes 1.
                    Value.PivotPoint = new Position(1f - value.X, value.Y, value.Z);
                }
                else
                {
                    Value.PivotPoint = value;
                }
            }
        }
        public void Dispose()
        {
            // After the view has been erased, a later call does nothing here.
            if (value != null)
            {
                // Removal from the controller happens before the view is disposed.
                if (autoReverse)
                {
                    ReverseController.Instance.Remove(this);
                }
                else
                {
                    // Nothing need to do.
                }
                // The field is passed by reference so the helper can act on the field itself.
                EraseUtil.DisposeAndErase(ref value);
            }
        }

        /// <summary>
        /// The flip runs without checking the flag or the UI direction. Each call inverts
        /// PositionX, ParentOrigin.X and PivotPoint.X, so two calls cancel out.
        /// </summary>
        public void Update()
        {
            Common.Logger.Assert(Value != null, "Param view can not be empty!");
            Value.PositionX = -Value.PositionX;
            Value.ParentOrigin = new Position(1f - Value.ParentOrigin.X, Value.ParentOrigin.Y, Value.ParentOrigin.Z);
            Value.PivotPoint = new Position(1f - Value.PivotPoint.X, Value.PivotPoint.Y, Value.PivotPoint.Z);
        }
    }
}
