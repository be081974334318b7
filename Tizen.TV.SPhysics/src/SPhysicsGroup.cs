/*
 * Wraps a native group of tiles held in libSPMotion.so behind a managed object. The constructor
 * only checks the platform privilege, so CreateGroup must run next to obtain groupPtr. Every other
 * member except the two property getters throws NullReferenceException while groupPtr is zero.
 * CreateAnimation then adds one animation per mode (Navigation, Edit), AddGroupMotionAttribute
 * configures it, and ActivateGroupMode needs the chosen mode's animation to exist. Play*, Update
 * and the tile calls forward groupPtr to SPhysicsGroupInterop, and Dispose frees the native
 * objects and zeroes the handles, which returns the object to its unusable state.
 */
using System;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.SPhysics {
    public class SPhysicsGroup {
        private const string privilege = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Native group handle; IntPtr.Zero means no group, and every guard tests for it.
        /// </summary>
        private IntPtr groupPtr = IntPtr.Zero;
        /// <summary>
        /// Animation handles, one per mode, set by CreateAnimation and freed together with the
        /// group in Dispose.
        /// </summary>
        private IntPtr animNaviPtr = IntPtr.Zero;
        private IntPtr animEditPtr = IntPtr.Zero;
        /// <summary>
        /// Tile index for RegisterTileStopEvent; any negative value, including the default -1,
        /// turns that call into a no-op.
        /// </summary>
        public int stopEventTileIndex = -1;


        /// <summary>
        /// Passed as a native callback by the Register methods. Each registration hands over the
        /// event's delegate as it stands at the moment of the call, so handlers added afterwards
        /// are not included.
        /// </summary>
        public event SPhysicsGroupInterop.StopEvent stopEventGroup;
        public event SPhysicsGroupInterop.StopEvent stopEventTile;

        public SPhysicsGroup() {

            // The check runs before any native object exists, so a refused caller never reaches
            // the native library.
            if (!PrivilegeUtil.IsAccessAllowed(privilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required!!!");
            }
        }
        public void CreateGroup(SPhysicsGroupLayout attribute) {
            this.groupPtr = SPhysicsGroupInterop.CreateGroup(attribute);
            // A zero handle from native creation becomes an exception, and groupPtr is left zero.
            if (this.groupPtr == IntPtr.Zero) {
                throw new ArgumentException("CreateGroup failed");
            }
        }
        public void CreateAnimation(SPhysicsGroupMode type) {
            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }

            // Only Navigation and Edit are handled; any other mode value creates nothing and
            // returns without error.
            if (type == SPhysicsGroupMode.Navigation) {
                this.animNaviPtr = SPhysicsGroupInterop.CreateAnimation(type);
                // The animation is created on its own and then attached to the group under the
                // same mode.
                SPhysicsGroupInterop.AddAnimation(this.groupPtr, type, this.animNaviPtr);
            }
            else if (type == SPhysicsGroupMode.Edit) {
                this.animEditPtr = SPhysicsGroupInterop.CreateAnimation(type);
                SPhysicsGroupInterop.AddAnimation(this.groupPtr, type, this.animEditPtr);
            }
        }
        /// <summary>
        /// Throws if the group was never created or was already disposed, so a second call fails.
        /// </summary>
        public void Dispose() {
            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.DisposeGroup(this.groupPtr);
            // Both animation handles are passed even when a mode's animation was never created; in
            // that case the native call receives IntPtr.Zero.
            SPhysicsGroupInterop.DisposeAnimation(this.animNaviPtr);
            SPhysicsGroupInterop.DisposeAnimation(this.animEditPtr);
            // Zeroing the handles makes every later guarded call throw instead of reaching freed
            // native objects.
            this.groupPtr = IntPtr.Zero;
            this.animNaviPtr = IntPtr.Zero;
            this.animEditPtr = IntPtr.Zero;
        }
        public void AddGroupMotionAttribute(SPhysicsGroupMode type, SPhysicsGroupMotion motion, SPhysicsGroupAttribute attribute) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }

            // As in CreateAnimation, a mode other than Navigation or Edit falls through and does
            // nothing.
            if (type == SPhysicsGroupMode.Navigation) {
                if (this.animNaviPtr == IntPtr.Zero) {
                    throw new NullReferenceException("Animation was not created");
                }
                SPhysicsGroupInterop.AddMotionAttribute(this.animNaviPtr, motion, attribute);
            }
            else if (type == SPhysicsGroupMode.Edit) {
                if (this.animEditPtr == IntPtr.Zero) {
                    throw new NullReferenceException("Animation was not created");
                }
                SPhysicsGroupInterop.AddMotionAttribute(this.animEditPtr, motion, attribute);
            }
        }
        public void ActivateGroupMode(SPhysicsGroupMode type) {
            
            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }

            // Only the requested mode needs its animation, so the other mode may still be missing.
            // Other mode values pass both checks and reach native code.
            if (type == SPhysicsGroupMode.Navigation && this.animNaviPtr == IntPtr.Zero) {
                throw new NullReferenceException("Animation was not created");
            }
            if (type == SPhysicsGroupMode.Edit && this.animEditPtr == IntPtr.Zero) {
                throw new NullReferenceException("Animation was not created");
            }
            SPhysicsGroupInterop.ActivateGroupMode(this.groupPtr, type);
        }
        public void RegisterGroupStopEvent() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.RegisterCallback(this.groupPtr, stopEventGroup);
        }

        public void RegisterTileStopEvent() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }

            // Registration is skipped without error until a caller sets a nonnegative
            // stopEventTileIndex.
            if (this.stopEventTileIndex < 0) {
                return;
            }
            // This overload maps to the RegisterCallbackToSingleTile entry point and passes the
            // tile index along.
            SPhysicsGroupInterop.RegisterCallback(this.groupPtr, stopEventTile, this.stopEventTileIndex);
        }
        public void EnableJump(bool flag) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.EnableJump(this.groupPtr, flag);
        }
        /// <summary>
        /// The index is forwarded without any range check.
        /// </summary>
        public void SetFocus(int index) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.SetFocus(this.groupPtr, index);
        }
        public void RemoveTile() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.RemoveTile(this.groupPtr);
        }
        public void AddTile() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.AddTile(this.groupPtr);
        }
        /// <summary>
        /// delayTime is forwarded unchanged as an int; unlike Update, it is not scaled.
        /// </summary>
        public void PlayAppearMotion(int delayTime) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayAppearMotion(this.groupPtr, delayTime);
        }
        public void PlayDisappearMotion(int delayTime) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayDisappearMotion(this.groupPtr, delayTime);
        }
        public void PlayFocusMove() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayFocusMove(this.groupPtr);
        }
        public void PlaySelectedMotion() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlaySelectedMotion(this.groupPtr);
        }
        public void PlayBounceBackForward(int delayTime) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayBounceBackForward(this.groupPtr, delayTime);
        }
        public void PlayBounceBackBackward(int delayTime) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayBounceBackBackward(this.groupPtr, delayTime);
        }
        public void PlayAddMotion() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            // Forwards to PlayAddTile, not to AddTile; the two are distinct native entry points.
            SPhysicsGroupInterop.PlayAddTile(this.groupPtr);
        }
        public void PlayRemoveMotion() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayRemoveTile(this.groupPtr);
        }
        public void AddTileWithProperty(SPhysicsProperty property) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.AddTileWithProperty(this.groupPtr, property);
        }
        public void PlayReturnMotion() {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayReturnMotion(this.groupPtr);
        }
        public void PlayMoveListTo(int x, int y) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayMoveListTo(this.groupPtr, x, y);
        }
        public void PlayResizeList(int width, int height) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            SPhysicsGroupInterop.PlayResizeList(this.groupPtr, width, height);
        }
        public void Update(int deltaTime) {

            if (this.groupPtr == IntPtr.Zero) {
                throw new NullReferenceException("Group was not created");
            }
            // The integer is scaled by 0.001 into a float before it crosses to native code. For
            // example, 16 becomes 0.016f and 0 becomes 0f.
            SPhysicsGroupInterop.Update(this.groupPtr, (float)deltaTime * 0.001f);
        }
        /// <summary>
        /// Unlike the other members, this has no groupPtr guard: before CreateGroup or after
        /// Dispose, the native call is made with IntPtr.Zero.
        /// </summary>
        public SPhysicsProperty GetTileProperty(int index) {

            return SPhysicsGroupInterop.GetTileProperty(this.groupPtr, index);
        }
        /// <summary>
        /// Same as GetTileProperty: there is no guard, and the handle is forwarded as it is.
        /// </summary>
        public SPhysicsProperty GetListProperty() {

            return SPhysicsGroupInterop.GetListProperty(this.groupPtr);
        }
    }
}
