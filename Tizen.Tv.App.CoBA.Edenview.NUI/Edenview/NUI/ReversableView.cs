/*
 * Wraps a NUI View so its horizontal layout can be mirrored for right-to-left UI direction.
 * Enabling EnableAutoReverse registers the wrapper with ReverseController and, under RTL, flips
 * the view's ParentOrigin and PivotPoint X to 1 - x and negates PositionX; disabling it
 * unregisters and applies the same flip, which undoes itself. While auto-reverse is on under RTL,
 * the position, origin and pivot setters take left-to-right values and store mirrored ones,
 * whereas the getters return what the view holds. Dispose unregisters and disposes the wrapped
 * view.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	public class ReversableView<V> : IReversable where V : View
	{
		private bool autoReverse = false;

		public ReversableView(V view)
		{
			// A null view is only reported through FSLogger.Exception here; the constructor still
			// stores it, and each member below repeats the same report before using Value.
			if (null == view)
			{
				FSLogger.Exception(new Exception("Param view can not be empty!"));
			}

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

		private V value = null;

		public bool EnableAutoReverse
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                return autoReverse;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                // Registration changes only on a real transition, so setting the same value twice
                // never adds the wrapper twice.
                if (true == value && false == autoReverse)
				{
					ReverseController.Instance.Add(this);
				}
				else if (false == value && true == autoReverse)
				{
					ReverseController.Instance.Remove(this);
				}

				// Switching to pivot-based positioning with a top-left pivot before the flip below
				// means the flip turns the pivot into top-right, e.g. pivot X 0 becomes 1, so the
				// view hangs from its right edge.
				if (true == value && false == Value.PositionUsesPivotPoint)
				{
					Value.PositionUsesPivotPoint = true;
					Value.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
				}

				// The flip runs only when the flag changes and only under RTL; under left-to-right
				// the flag just records the mode for the setters.
				if (value != autoReverse)
				{
					if(SystemProperty.Instance.UIDirection == UIDirection.RTL)
					{
						Value.ParentOrigin = new Tizen.NUI.Position(1.0f - Value.ParentOrigin.X, Value.ParentOrigin.Y, Value.ParentOrigin.Z);
	
						Value.PivotPoint = new Tizen.NUI.Position(1.0f - Value.PivotPoint.X, Value.PivotPoint.Y, Value.PivotPoint.Z);

						Value.PositionX = -Value.PositionX;
					}
				}

				autoReverse = value;
			}
		}

		public float GetPositionXWithDirection(float positionX)
		{

            if (null == Value)
            {
                FSLogger.Exception(new Exception("Param Value can not be empty!"));
            }

            // Example: with auto-reverse on under RTL, 40 becomes -40; otherwise 40 is returned
            // unchanged.
            if (true == autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
			{
				return -positionX;
			}

			return positionX;
		}

		public bool PositionUsesPivotPoint
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                return Value.PositionUsesPivotPoint;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                Value.PositionUsesPivotPoint = value;
			}
		}

		public float PositionX
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                // Returns the stored value, already negated under RTL with auto-reverse, so
                // reading it and writing it back through this setter negates it again.
                return Value.PositionX;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                if (true == autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
				{
					Value.PositionX = -value;
				}
				else
				{
					Value.PositionX = value;
				}
			}
		}

		public Tizen.NUI.Position2D Position2D
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                return Value.Position2D;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                if (true == autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
				{
					Value.Position2D = new Tizen.NUI.Position2D(-value.X, value.Y);
				}
				else
				{
					Value.Position2D = value;
				}
			}
		}

		public Tizen.NUI.Position Position
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                return Value.Position;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                if (true == autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
				{
					Value.Position = new Tizen.NUI.Position(-value.X, value.Y, value.Z);
				}
				else
				{
					Value.Position = value;
				}
			}
		}

		public Tizen.NUI.Position ParentOrigin
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                return Value.ParentOrigin;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                if (true == autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
				{
					// Origin and pivot are mirrored with 1 - x rather than negation because they
					// are fractions of the parent or view size: 0.25 becomes 0.75.
					Value.ParentOrigin = new Tizen.NUI.Position(1.0f - value.X, value.Y, value.Z);
				}
				else
				{
					Value.ParentOrigin = value;
				}
			}
		}

		public Tizen.NUI.Position PivotPoint
		{
			get
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                return Value.PivotPoint;
			}
			set
			{
                if (null == Value)
                {
                    FSLogger.Exception(new Exception("Param Value can not be empty!"));
                }

                if (true == autoReverse && SystemProperty.Instance.UIDirection == UIDirection.RTL)
				{
					Value.PivotPoint = new Tizen.NUI.Position(1.0f - value.X, value.Y, value.Z);
				}
				else
				{
					Value.PivotPoint = value;
				}
			}
		}

		public void Dispose()
		{
			if (null != value)
			{
				if (autoReverse)
				{
					ReverseController.Instance.Remove(this);
				}

				// Only a registered wrapper is removed from ReverseController; the field goes to
				// the helper by reference, so the helper can change it.
				EraseUtil.DisposeAndErase(ref value);
			}
		}

		public void Update()
		{
            if (null == Value)
            {
                FSLogger.Exception(new Exception("Param Value can not be empty!"));
            }

            // Flips unconditionally, without checking autoReverse or UI direction; two calls
            // restore the original PositionX, ParentOrigin and PivotPoint, e.g. origin X 0.2 goes
            // to 0.8 and back.
            Value.PositionX = -Value.PositionX;
            Value.ParentOrigin = new Tizen.NUI.Position(1.0f - Value.ParentOrigin.X, Value.ParentOrigin.Y, Value.ParentOrigin.Z);
            Value.PivotPoint = new Tizen.NUI.Position(1.0f - Value.PivotPoint.X, Value.PivotPoint.Y, Value.PivotPoint.Z);
		}
	}
}
