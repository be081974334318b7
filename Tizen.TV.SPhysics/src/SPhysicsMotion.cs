/*
 * Describes a single native animation and wraps it in SPhysicsMotion, which talks to
 * libSPMotion.so through SPhysicsSingle by an integer id. The constructor checks the platform
 * privilege, validates the type and the parameters that type uses, keeps a filtered copy in m_attr
 * and creates the native animation. Modify revalidates against that copy and sends it back, while
 * Play, Pause, Stop, Update and the Get calls forward the id. The StopEvent accessors keep one
 * native callback registered while any managed handler is subscribed.
 */
using System;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.SPhysics {
    /// <summary>
    /// Values 0 to 22 are contiguous. The constructor and Modify test ranges of them, so adding or
    /// reordering members changes which parameters a type accepts.
    /// </summary>
    public enum SPhysicsAnimationType {
        Snap = 0,           /*< Snap type*/
        Bounce = 1,         /*< Bounce type*/
        CurveElastic = 2,   /*< Curve elastic type*/
        CurveRepeat = 3,    /*< Curve repeat type*/
        Curve = 4,          /*< Curve type*/
        SnapFocusInP = 5,   /*< Snap focus in type*/
        SnapFocusOutP = 6,  /*< Snap focus out position type*/
        SnapFocusOutS = 7,  /*< Snap focus out size type*/
        SnapElasticS = 8,   /*< Snap elastic size type*/
        BounceBackL = 9,    /*< Bounce back large type*/
        BounceBackS = 10,   /*< Bounce back small type*/
        SnapMoveP = 11,     /*< Snap move position type*/
        SnapRemoveP = 12,   /*< Snap remove position type*/
        SnapInOutP = 13,    /*< Snap in out position type*/
        SnapAppearP = 14,   /*< Snap appear position type*/
        SnapAppearS = 15,   /*< Snap appear size type*/
        BezierOut = 16,     /*< Bezier out position type*/
        BezierBasic = 17,   /*< Bezier basic type*/
        BezierBreathIn = 18,    /*< Bezier breath in size type*/
        BezierBreathOut = 19,   /*< Bezier breath out size type*/
        SnapUnfocusMoveP = 20,  /*< Snap out focus move position type*/
        Bezier = 21,        /*< Bezier type*/
        Linear = 22,        /*< Linear type*/
    }
    /// <summary>
    /// Handed to native code as it is. C# structs default to sequential layout, so field order and
    /// types decide what the native side reads.
    /// </summary>
    public struct SPhysicsAttribute {
        public float FromX;
        public float FromY;
        public float ToX;
        public float ToY;
        /// <summary>
        /// Decides which of the remaining fields are validated and kept; FromX to ToY are kept for
        /// every type.
        /// </summary>
        public SPhysicsAnimationType AnimationType;
        public float Duration;
        public float Frequency;
        public float Damping;
        public float Force;
        public float ControlPointX1;
        public float ControlPointY1;
        public float ControlPointX2;
        public float ControlPointY2;
    }
    public class SPhysicsMotion {
        /// <summary>
        /// Copy of the attribute that holds only the fields the animation type uses, with the rest
        /// left zero. Modify compares against it and sends it to native code.
        /// </summary>
        private SPhysicsAttribute m_attr;
        private const string Privilege = "http://tizen.org/privilege/internal/default/platform";
        private const string LogTag = "Tizen.TV.SPhysics";
        /// <summary>
        /// Native animation id; it stays -1 until creation succeeds.
        /// </summary>
        private int SPhysicsID = -1;
        /// <summary>
        /// Keeps the callback delegate reachable while native code holds its function pointer; a
        /// delegate referenced only from native code could be collected.
        /// </summary>
        private SPhysicsSingle.StopEvent AnimationStopEventCB;

        public SPhysicsMotion(SPhysicsAttribute attr) {
            if (!PrivilegeUtil.IsAccessAllowed(Privilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required!!!");
            }
            // Rejects integers cast to the enum that fall outside 0..22.
            if (attr.AnimationType < SPhysicsAnimationType.Snap || attr.AnimationType > SPhysicsAnimationType.Linear) {
                throw new ArgumentException("SPhysicsAttribute.AnimationType is invalid!!!");
            }
            m_attr = new SPhysicsAttribute {
                AnimationType = attr.AnimationType,
                FromX = attr.FromX,
                FromY = attr.FromY,
                ToX = attr.ToX,
                ToY = attr.ToY,
            };

            // Snap keeps Damping and Frequency, and Bounce adds Force. The curve types, the
            // Bezier-family types and Linear keep Duration, and Bezier also keeps the control
            // points. Types 5 to 15 and 20 keep only the positions.
            if (attr.AnimationType == SPhysicsAnimationType.Snap) {
                if (attr.Damping < 0.0f || attr.Frequency < 0.0f) {
                    throw new ArgumentException("SPhysicsAttribute.Damping or SPhysicsAttribute.Frequency can't be negative!!!");
                }
                m_attr.Damping = attr.Damping;
                m_attr.Frequency = attr.Frequency;
            }
            else if (attr.AnimationType == SPhysicsAnimationType.Bounce) {
                if (attr.Damping < 0.0f || attr.Frequency < 0.0f || attr.Force < 0.0f) {
                    throw new ArgumentException("SPhysicsAttribute.Damping or SPhysicsAttribute.Frequency or SPhysicsAttribute.Force can't be negative!!!");
                }
                m_attr.Damping = attr.Damping;
                m_attr.Frequency = attr.Frequency;
                m_attr.Force = attr.Force;
            }
            else if ((attr.AnimationType >= SPhysicsAnimationType.CurveElastic && attr.AnimationType <= SPhysicsAnimationType.Curve) ||
                    (attr.AnimationType >= SPhysicsAnimationType.BezierOut && attr.AnimationType <= SPhysicsAnimationType.BezierBreathOut) ||
                    (attr.AnimationType >= SPhysicsAnimationType.Bezier && attr.AnimationType <= SPhysicsAnimationType.Linear)) {
                // Zero is accepted; here and in every other check, only negative values are
                // rejected.
                if (attr.Duration < 0.0f) {
                    throw new ArgumentException("SPhysicsAttribute.Duration can't be negative!!!");
                }
                m_attr.Duration = attr.Duration;
            }
            // This is a separate if, not an else branch. Bezier already took its Duration above,
            // so for Bezier with Duration 0.3 both blocks run.
            if (attr.AnimationType == SPhysicsAnimationType.Bezier) {
                if (attr.ControlPointX1 < 0.0f || attr.ControlPointY1 < 0.0f || attr.ControlPointX2 < 0.0f || attr.ControlPointY2 < 0.0f) {
                    throw new ArgumentException("SPhysicsAttribute.ControlPoints can't be negative!!!");
                }
                m_attr.ControlPointX1 = attr.ControlPointX1;
                m_attr.ControlPointY1 = attr.ControlPointY1;
                m_attr.ControlPointX2 = attr.ControlPointX2;
                m_attr.ControlPointY2 = attr.ControlPointY2;
            }
            // The caller's attr goes to native creation unfiltered, while m_attr is kept only for
            // later Modify calls. A negative id means failure.
            SPhysicsID = SPhysicsSingle.Create(attr);
            if (SPhysicsID < 0)
            {
                throw new ArgumentException("SPhysicsSingle Create() failed");
            }
        }

        /// <summary>
        /// A changed type or a negative Snap, Bounce, Duration or control point parameter is
        /// reported as InvalidArgument, and the native animation is left untouched.
        /// </summary>
        public SPhysicsErrorCode Modify(SPhysicsAttribute attr) {
            // The type is fixed for the life of the animation and is compared against the one
            // stored at construction.
            if (m_attr.AnimationType != attr.AnimationType) {
                Tizen.Log.Error(LogTag, "SPhysicsAttribute.AnimationType can't be modified!!!\n");
                return SPhysicsErrorCode.InvalidArgument;
            }
            // Positions FromX to ToY are never updated here, so they remain the ones given to the
            // constructor.
            if (m_attr.AnimationType == SPhysicsAnimationType.Snap) {
                if (attr.Damping < 0.0f || attr.Frequency < 0.0f) {
                    Tizen.Log.Error(LogTag, "SPhysicsAttribute.Damping or SPhysicsAttribute.Frequency can't be negative!!!\n");
                    return SPhysicsErrorCode.InvalidArgument;
                }
                m_attr.Damping = attr.Damping;
                m_attr.Frequency = attr.Frequency;
            }
            else if (m_attr.AnimationType == SPhysicsAnimationType.Bounce) {
                if (attr.Damping < 0.0f || attr.Frequency < 0.0f || attr.Force < 0.0f) {
                    Tizen.Log.Error(LogTag, "SPhysicsAttribute.Damping or SPhysicsAttribute.Frequency or SPhysicsAttribute.Force can't be negative!!!\n");
                    return SPhysicsErrorCode.InvalidArgument;
                }
                m_attr.Damping = attr.Damping;
                m_attr.Frequency = attr.Frequency;
                m_attr.Force = attr.Force;
            }
            else if ((m_attr.AnimationType >= SPhysicsAnimationType.CurveElastic && m_attr.AnimationType <= SPhysicsAnimationType.Curve) ||
                    (m_attr.AnimationType >= SPhysicsAnimationType.BezierOut && m_attr.AnimationType <= SPhysicsAnimationType.BezierBreathOut) ||
                    (attr.AnimationType >= SPhysicsAnimationType.Bezier && attr.AnimationType <= SPhysicsAnimationType.Linear)) {
                if (attr.Duration < 0.0f) {
                    Tizen.Log.Error(LogTag, "SPhysicsAttribute.Duration can't be negative!!!\n");
                    return SPhysicsErrorCode.InvalidArgument;
                }
                m_attr.Duration = attr.Duration;
            }
            // For Bezier, the new Duration is already in m_attr when the control points are
            // checked. A call rejected here therefore still changes the Duration that the next
            // successful Modify sends.
            if (attr.AnimationType == SPhysicsAnimationType.Bezier) {
                if (attr.ControlPointX1 < 0.0f || attr.ControlPointY1 < 0.0f || attr.ControlPointX2 < 0.0f || attr.ControlPointY2 < 0.0f) {
                    Tizen.Log.Error(LogTag, "SPhysicsAttribute.ControlPoints can't be negative!!!\n");
                    return SPhysicsErrorCode.InvalidArgument;
                }
                m_attr.ControlPointX1 = attr.ControlPointX1;
                m_attr.ControlPointY1 = attr.ControlPointY1;
                m_attr.ControlPointX2 = attr.ControlPointX2;
                m_attr.ControlPointY2 = attr.ControlPointY2;
            }
            // m_attr is sent rather than attr, so fields the type does not use go out as zero.
            SPhysicsSingle.Modify(SPhysicsID, m_attr);
            return SPhysicsErrorCode.NoError;
        }
        /// <summary>
        /// These calls always report NoError, because the native functions return nothing to check.
        /// </summary>
        public SPhysicsErrorCode Delete() {
            SPhysicsSingle.Delete(SPhysicsID);
            return SPhysicsErrorCode.NoError;
        }
        public SPhysicsErrorCode Play() {
            SPhysicsSingle.Play(SPhysicsID);
            return SPhysicsErrorCode.NoError;
        }
        public SPhysicsErrorCode Pause() {
            SPhysicsSingle.Pause(SPhysicsID);
            return SPhysicsErrorCode.NoError;
        }
        public SPhysicsErrorCode Stop() {
            SPhysicsSingle.Stop(SPhysicsID);
            return SPhysicsErrorCode.NoError;
        }
        public SPhysicsErrorCode Update(float delta) {
            // A negative delta is refused before it reaches native code; zero passes.
            if (delta < 0.0f) {
                return SPhysicsErrorCode.InvalidArgument;
            }
            SPhysicsSingle.Update(SPhysicsID, delta);
            return SPhysicsErrorCode.NoError;
        }
        public float GetX() {
            return SPhysicsSingle.GetX(SPhysicsID);
        }
        public float GetY() {
            return SPhysicsSingle.GetY(SPhysicsID);
        }
        /// <summary>
        /// Integer variants of GetX and GetY, read from separate native entry points.
        /// </summary>
        public int GetXi() {
            return SPhysicsSingle.GetXi(SPhysicsID);
        }
        public int GetYi() {
            return SPhysicsSingle.GetYi(SPhysicsID);
        }
        public event EventHandler StopEvent {
            add {
                // The first subscriber creates and registers the native callback; later
                // subscribers only join the managed handler list.
                if (AnimationStopEventHandler == null) {
                    AnimationStopEventCB = new SPhysicsSingle.StopEvent(OnStop);
                    SPhysicsSingle.RegisterStopEvent(SPhysicsID, AnimationStopEventCB);
                }
                AnimationStopEventHandler += value;
            }
            remove {
                AnimationStopEventHandler -= value;
                // When the last handler is removed, the native callback is cleared by registering
                // null, and a later add registers a fresh delegate.
                if (AnimationStopEventHandler == null) {
                    SPhysicsSingle.RegisterStopEvent(SPhysicsID, null);
                }
            }
        }
        void OnStop() {
            if (AnimationStopEventHandler != null) {
                // The handler receives this motion as the sender and null as the event arguments.
                AnimationStopEventHandler(this, null);
            }
        }
        /// <summary>
        /// Backing delegate for StopEvent; whether it is null tells the accessors if the native
        /// callback is registered.
        /// </summary>
        private event EventHandler AnimationStopEventHandler;
    }
}
