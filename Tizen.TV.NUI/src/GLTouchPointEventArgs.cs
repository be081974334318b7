using System;
using Tizen.NUI;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Event Args for Touch Point event
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public class GLTouchPointEventArgs : EventArgs
    {
        private TouchPoint touchPoint;

        /// <summary>
        /// TouchState defines every possible state of a GLTouchPointEventArgs.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum States
        {
            /// <summary>
            /// Finger down event
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Down, /// <summary>
            /// Finger Up event
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Up, /// <summary>
            /// Finger Motion event
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Motion
        }

        internal GLTouchPointEventArgs(global::System.IntPtr touchPointPtr)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            // The false flag leaves ownership of the native touch point with the caller.
            touchPoint = new TouchPoint(touchPointPtr, false);

            // Only Down and Up map directly. Every other native state is reported as Motion.
            if (touchPoint.State == TouchPoint.StateType.Down)
            {
                State = States.Down;
            }
            else if (touchPoint.State == TouchPoint.StateType.Up)
            {
                State = States.Up;
            }
            else
            {
                State = States.Motion;
            }

            // Read once here, and the property is not refreshed afterwards.
            ScreenCoordinate = touchPoint.Screen;
        }

        /// <summary>
        /// Gets a GLTouchPointEventArgs type.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public States State { get; private set; }

        /// <summary>
        /// Gets the coordinate position of finger on the screen.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public Vector2 ScreenCoordinate { get; private set; }
    }
}
