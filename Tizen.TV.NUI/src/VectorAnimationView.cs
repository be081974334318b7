using System;
using System.Runtime.InteropServices;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// View that renders a vector animation from a JSON resource.
    /// It is calculated from the width and height set in Vector Graphic resource
    /// Minimum frame is 0
    /// Maximum need to set @ref MaxFrame
    /// </summary>
    public class VectorAnimationView : View
    {
        /// <summary>
        /// Defines the remaining state of the view's animation.
        /// </summary>
        public enum AnimationStates
        {
            /// <summary>
            /// 0 : Animation Stopped
            /// </summary>
            Stopped = 0,

            /// <summary>
            /// 1 : Animation Playing
            /// </summary>
            Playing = 1,
            
            /// <summary>
            /// 2 : Animation Paused
            /// </summary>
            Paused = 2,
        }

        /// <summary>
        /// Defines End Actions when Stop called
        /// </summary>
        public enum EndActions {
            /// <summary>
            /// 0 : Cancel - Stop immediately leaving current frame
            /// </summary>
            Cancel = 0,

            /// <summary>
            /// 1 : Discard - First Frame
            /// </summary>
            Discard = 1,

            /// <summary>
            /// 2 : StopFinal - Last Frame
            /// </summary>
            StopFinal = 2
        }

        /// <summary>
        /// Repeat Modes during Play once it reaches end of RepeatCount
        /// </summary>
        public enum RepeatModes {
            /// <summary>
            /// 1 : Restart animation
            /// </summary>
            Restart = 1,

            /// <summary>
            /// 2 : Reverse animation
            /// Starts from the last and comes back till start
            /// </summary>
            Reverse = 2,
        }

        private global::System.Runtime.InteropServices.HandleRef swigCPtr;

        private const float MINSCALE = 0.001f;

        private VectorAnimationData mVGData = null;
        private int mMinFrame = 0;
        private int mMaxFrame = 0;
        private bool mIsMinMaxSet = false;
        private RepeatModes mRepeatMode = RepeatModes.Restart;
        private string mResourceURL = null;
        private int mRepeatCount = 0;
        /// <summary>
        /// -1 means no frame has been reported yet.
        /// </summary>
        private int mCurrentFrame = -1;
        private int mFrameCount = 0;
        private float mScale = 1.0f;
        private SynchronizationContext mUIContext = null;
        
        //Member variables
        private VGFrameSignal mFrameSignal = null; 

        private FinishedCallBack vgFinishedCallBack = null;
        private VGRequestFrameCallbackType requestFrameCallback = null;
        /// <summary>
        /// mDataSyncObject guards mVGData. mFrameNumSyncObject guards mCurrentFrame. Frame reads do
        /// not wait on a data swap.
        /// </summary>
        private readonly object mDataSyncObject = new object(); // Sync Object 
        private readonly object mFrameNumSyncObject = new object(); // Sync Object 

        /// <summary>
        /// Constructor to create an instance of <c>VectorAnimationView</c> with scale 1
        /// @ref Scale is 1 means unscaled rendering
        /// </summary>
        public VectorAnimationView() : this(Interop.VectorAnimationView.New(), true)
        {
            Init(1.0f);
        }

        /// <summary>
        /// Constructor to create an instance of <c>VectorAnimationView</c>
        /// Use Scale to render JSON in different scales from its origin size
        /// @ref Scale 1 means original JSON size
        /// If a JSON Native Width x Height is 128x128
        /// Scale 0.5f makes rendering view's width x Height 64x64
        /// likewise scale is multiplied to render size of JSON image
        /// <param name="scale">Value to resize width and height of JSON resource</param>
        /// </summary>
        public VectorAnimationView(float scale) : this(Interop.VectorAnimationView.New(), true)
        {
            Init(scale);
        }

        private void Init(float scale)
        {
            // Surfaces any exception left pending by the native New call before the handle is
            // used.
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending)
            {
                throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            }

            if (scale <= 0)
            {
                throw new global::System.ArgumentException("Scale Factor cannot be less than or equal to zero");
            }

            mScale = scale;
            // If the constructing thread has no context, the Tizen one is installed so mUIContext
            // is never null. The view posts Finished to whatever context was current at
            // construction.
            if (SynchronizationContext.Current == null)
            {
                // Creating context now
                TizenSynchronizationContext.Initialize();
            }
            mUIContext = SynchronizationContext.Current;

            this.AnimationState = AnimationStates.Stopped;
            Log.Debug("TV.NUI", $"Object : {GetId()}");
        }

        /// <summary>
        /// Event for Finished signal which can be used to subscribe or unsubscribe the event handler.       
        /// </summary>
        public event EventHandler Finished
        {
            add
            {
                if (mFinishedEventHandler == null)
                {
                    // The native finished signal is connected only for the first subscriber. Later
                    // subscribers join the managed event. The delegate is kept in a field so it
                    // stays alive while native code holds its function pointer.
                    vgFinishedCallBack = new FinishedCallBack(OnFinished);
                    this.VGCompleteSignal().Connect(vgFinishedCallBack);
                }
                mFinishedEventHandler += value;
            }
            remove
            {
                mFinishedEventHandler -= value;
                // The native signal is disconnected only after the last handler has been removed.
                if (mFinishedEventHandler == null && vgFinishedCallBack != null)
                {
                    this.VGCompleteSignal().Disconnect(vgFinishedCallBack);
                }
            }
        }

        /// <summary>
        /// Path to JSON File to be rendered
        /// @attention Should always be set prior to doing anything else
        /// If the JSON file has no valid frames an ArgumentException is thrown.
        /// JSON should contain valid width and height
        /// JSON should also have valid Frames in place.
        /// JSON Image file path is should relative to current usage
        /// If file path is given as ./assets/video.json from root, Image is specified as image_0.png
        /// Video will look for image image_0.png in ./assets folder
        /// <example> Format of JSON
        ///     {
        ///         "assets": [
        ///         {
        ///             "h": 2867,
        ///             "p": "image_0.png",
        ///             "u": "",
        ///             "id": "video_0",
        ///             "w": 1075
        ///         },
        ///
        ///         There should be image in path ./assets/image_0.png
        ///         Rendering height will still be set to 128 in this json
        ///         {
        ///             "fr": 25.7825393301,
        ///             "h": 128,
        ///             "ip": 0,
        ///             "layers": [{
        ///             "ddd": 0,
        ///             "ind": 0,
        ///             "ks": {
        ///                 "a": {
        ///                     "a": 0,
        ///                     "ix": 1,
        ///                     "k": [1037.5, 1433.5, 0]
        ///                 },
        ///
        ///                 Rendering width will still be set to 128 in this json
        ///                 "v": "5.6.9",
        ///                 "w": 128,
        /// </example>
        /// </summary>
        public string ResourceURL
        {
            get
            {
                return mResourceURL;
            }
            set
            {
                // Setting the same URL again is a no-op only when data is already loaded. If
                // nothing is loaded, the same URL is parsed again.
                if (IsVGDataNULL() == false && value == mResourceURL) //If the same resource is already loaded, nothing to do
                {
                    return;
                }
                Log.Debug("TV.NUI", $"Object : {GetId()} URL : {this.ResourceURL} New URL: {value}");
                // Frame callbacks are detached before the data is replaced, so OnRequestFrame does
                // not write into data that is about to be disposed.
                DisconnectFrameSignal();
                // This throws exception
                VectorAnimationData vgdata = new VectorAnimationData(value);
                //Exceptionhandling
                if (vgdata.FrameCount <= 0)
                {
                    // A file with no frames is disposed before throwing. mResourceURL and the
                    // loaded data stay as they were.
                    vgdata.Dispose();
                    vgdata = null;
                    throw new global::System.ArgumentException("Corrupted Json File");
                }
                mResourceURL = value;
                this.VectorAnimationData = vgdata;
                ConnectFrameSignal();
            }
        }

        /// <summary>
        /// Number of times Repeats the playback
        /// -1 is the value for indefinite repeat
        /// Default is 0
        /// </summary>
        public int RepeatCount
        {
            get
            {
                return mRepeatCount;
            }
            set
            {
                // Any value below -1 is treated as indefinite repeat. For example, -5 is stored as
                // -1.
                mRepeatCount = value < -1 ? -1 : value;
                Interop.VectorAnimationView.SetRepeatCount(swigCPtr, mRepeatCount);
            }
        }
        /// <summary>
        /// Sets the frame to render on VG View
        /// A frame number below 0 or beyond the last frame of the JSON is clamped to the first or last frame respectively
        /// If JSON has invalid frames it will be rejected while parsing JSON
        /// </summary>
        public int CurrentFrame
        {
            get
            {
                // Returns the last frame index reported by the native frame callback. It stays -1
                // until the first callback.
                return GetCurrentFrameId();
            }

            set
            {
                if (IsVGDataNULL() == true)
                {
                    throw new global::System.InvalidOperationException("Resource Url not yet Set");
                }
                // Out-of-range frames are clamped. For example, with 30 frames, -3 becomes 0 and
                // 45 becomes 29.
                if (value < 0)
                {
                    value = 0;
                }
                else if ( value >= mFrameCount)
                {
                    value = mFrameCount - 1;
                }
                Log.Debug("TV.NUI", $"Object : {GetId()} URL : {this.ResourceURL} New Frame: {value}, Old Frame : {GetCurrentFrameId()}");
                // Jumping to a frame leaves the view Paused, whatever state it had before.
                AnimationState = AnimationStates.Paused;
                Interop.VectorAnimationView.SetFrame(swigCPtr, value);
            }
        }

        /// <summary>
        /// Sets how to repeat the playing animation
        /// <seealso cref="RepeatModes"/>
        /// </summary>
        public RepeatModes RepeatMode
        {
            get
            {
                return mRepeatMode;
            }

            set
            {
                mRepeatMode = value;
                Interop.VectorAnimationView.SetRepeatMode(this.swigCPtr, (int)value);
            }
        }


        /// <summary>
        /// Current State of Animation
        /// Groups: VGV001
        /// </summary>
        public AnimationStates AnimationState
        {
            get;
            private set;
        }

        /// <summary>
        /// Handles Creation and sets properties like frame count and ViewBox
        /// </summary>
        private VectorAnimationData VectorAnimationData
        {
            set
            {
                // Playback of the old resource is cancelled before its data is swapped out.
                if (this.IsVGDataNULL() == false) //If a resource is already loaded stop it first
                {
                    Stop(EndActions.Cancel);
                }

                // The lock keeps IsVGDataNULL and OnRequestFrame from seeing data that is half
                // replaced. The old data is disposed inside it.
                lock(mDataSyncObject)
                {
                    mVGData?.Dispose();
                    mVGData = value;
                    mVGData.Scale = mScale;
                    int width = mVGData.ViewBox.Width;
                    int height = mVGData.ViewBox.Height;
                    Interop.VectorAnimationView.SetVectorAnimationDataHandle(swigCPtr,
                        mVGData.Handle);
                    Interop.VectorAnimationView.SetOriginalSize(swigCPtr, width, height);
                    mFrameCount = mVGData.FrameCount;
                }
                // Once JSON data is loaded set the original min and max frame to corresponding values
                if (mIsMinMaxSet) // If Already Min and Max is set to some frame numbers within JSON respect valid frame numbers
                {
                    if (mMaxFrame >= mFrameCount)
                    {
                        mMaxFrame = mFrameCount - 1;
                    }
                    if (mMinFrame >= mFrameCount)
                    {
                        mMinFrame = mFrameCount - 1;
                    }
                }
                else
                {
                    // Without a caller range, the whole file plays. For example, 30 frames gives
                    // 0..29.
                    mMinFrame = 0;
                    mMaxFrame = mFrameCount - 1;
                }
                Interop.VectorAnimationView.SetMinAndMaxFrame(swigCPtr, mMinFrame, mMaxFrame);
            }
        }
        /// <summary>
        /// GroupS: VGV027
        /// </summary>
        public void SetMinAndMaxFrame(int minFrame, int maxFrame)
        {
            // Negative bounds become 0. mIsMinMaxSet makes later resource loads keep this range.
            mMinFrame = minFrame > 0 ? minFrame : 0;
            mMaxFrame = maxFrame > 0 ? maxFrame : 0;
            mIsMinMaxSet = true;
            // Before any resource is loaded the range is only stored; the load clamps and applies it.
            if (mFrameCount <= 0)
            {
                return;
            }

            // Offset 1 because we count from 0
            if (mMinFrame >= mFrameCount)
            {
                mMinFrame = mFrameCount - 1;
            }
            if (mMaxFrame >= mFrameCount)
            {
                mMaxFrame = mFrameCount - 1;
            }
            // A reversed range is not sent to the native view. The stored fields keep the clamped
            // values.
            if (mMinFrame > mMaxFrame)
            {
                return;
            }

            Log.Debug("TV.NUI", $"SetMinAndMaxFrame {mMinFrame} {mMaxFrame} ");

            Interop.VectorAnimationView.SetMinAndMaxFrame(swigCPtr, mMinFrame, mMaxFrame);
        }

        /// <summary>
        /// Starts Playing if VG View is not set throws InvalidOperationException
        /// Groups: VGV004
        /// </summary>
        public void Play()
        {
            if (IsVGDataNULL() == true)
            {
                throw new global::System.InvalidOperationException("Resource Url not yet Set");
            }
            Interop.VectorAnimationView.Play(this.swigCPtr);
            this.AnimationState = AnimationStates.Playing;
        }

        /// <summary>
        /// Pauses at current frame if VG View is not set throws InvalidOperationException
        /// Groups: VGV005
        /// </summary>
        public void Pause()
        {
            if (IsVGDataNULL() == true)
            {
                throw new global::System.InvalidOperationException("Resource Url not yet Set");
            }
            Interop.VectorAnimationView.Pause(this.swigCPtr);
            AnimationState = AnimationStates.Paused;
        }

        /// <summary>
        /// Stops according to passed End Action default is Cancel
        /// Groups: VGV006
        /// </summary>
        public void Stop(EndActions endAction = EndActions.Cancel)
        {
            if (IsVGDataNULL() == true)
            {
                throw new global::System.InvalidOperationException("Resource Url not yet Set");
            }
            // An already stopped view ignores the end action, so the frame is not moved.
            if (AnimationState == AnimationStates.Stopped)
            {
                return;
            }
            // The CurrentFrame setter sets Paused. Stopped is assigned after it so the final state
            // is Stopped.
            if (endAction == EndActions.Discard)
            {
                // Discard and StopFinal land on the current min and max range bounds, not on the
                // file's first and last frames.
                this.CurrentFrame = this.mMinFrame;
            }
            else if (endAction == EndActions.StopFinal)
            {
                this.CurrentFrame = this.mMaxFrame;
            }
            AnimationState = AnimationStates.Stopped;   
            Interop.VectorAnimationView.Stop(this.swigCPtr, (int)endAction);

        }

        internal VgCompleteSignal VGCompleteSignal()
        {
            Log.Error("TV.NUI", " 2 VGComplete EventHandle");
            VgCompleteSignal ret = new VgCompleteSignal(Interop.VectorAnimationView.VgCompleteSignal(swigCPtr), false);
            if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending)
            {
                throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            }
            return ret;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="type"></param>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            Log.Debug("TV.NUI", $"Disposed");

            // A second Dispose call returns here, so native Stop and Delete run at most once.
            if (disposed)
            {
                return;
            }
            // Native playback is stopped and frame callbacks are detached before the native object
            // is deleted.
            this.AnimationState = AnimationStates.Stopped;
            Interop.VectorAnimationView.Stop(swigCPtr, 0);
            DisconnectFrameSignal();

            // Managed handlers, the frame signal wrapper and the animation data are released only
            // on explicit disposal.
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                if (mFinishedEventHandler != null)
                {
                    foreach (EventHandler eventHandler in mFinishedEventHandler.GetInvocationList())
                    {
                        mFinishedEventHandler -= eventHandler;
                    }
                }
                DeleteFrameSignal();
                lock(mDataSyncObject)
                {
                    mVGData?.Dispose();
                    mVGData = null;
                }
            }
            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                Log.Debug("TV.NUI", $"VectorAnimationView Disposed");
                Interop.VectorAnimationView.Delete(swigCPtr);
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                }
                // The handle is zeroed so later interop calls and repeated disposal see
                // IntPtr.Zero.
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
            base.Dispose(type);

            disposed = true;
            Log.Debug("TV.NUI", $"Finished");
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="cPtr"></param>
        /// <param name="cMemoryOwn"></param>
        internal VectorAnimationView(IntPtr cPtr, bool cMemoryOwn) : base(Interop.VectorAnimationView.UpCast(cPtr), cMemoryOwn)
        {
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        /// <summary>
        /// Delegate for the finished signal
        /// </summary>
        /// <param name="view"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void FinishedCallBack(IntPtr view);

        /// <summary>
        /// Event for the finished signal
        /// </summary>
        private event EventHandler mFinishedEventHandler;

        /// <summary>
        /// Called when Animation Complete Event is finished Posts on UI context.
        /// </summary>
        /// <param name="state"></param>
        private void OnFinishedIdler(object state)
        {
            // All handlers may have been removed between the post and this call, so the event can
            // be null here.
            mFinishedEventHandler?.Invoke(this, null);
        }

        /// <summary>
        /// Called when animation View is finished
        /// </summary>
        /// <param name="view"></param>
        private void OnFinished(IntPtr view)
        {
            // The state is set to Stopped before posting, so it already reads Stopped when
            // Finished handlers run.
            AnimationState = AnimationStates.Stopped;
            // The native finished callback may arrive off the UI thread. Handlers are posted to
            // the context captured in Init, so subscribers always run on that context.
            mUIContext.Post(OnFinishedIdler, null);
        }

        /// <summary>
        /// Delegate for Frame signal
        /// </summary>
        /// <param name="frameIndex"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void VGRequestFrameCallbackType(int frameIndex);

        /// <summary>
        /// Connects the signal 'FRAMEREQUESTED'
        /// </summary>
        private void ConnectFrameSignal()
        {
            if (mFrameSignal == null)
            {
                Log.Error("TV.NUI", " 2 VGComplete EventHandle");
                mFrameSignal = new VGFrameSignal(swigCPtr, Interop.VectorAnimationView.VgFrameSignal(swigCPtr),false);
                if (Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending)
                {
                    throw Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
                }
            }
            // The delegate is stored in a field so the garbage collector keeps it alive while the
            // native frame signal holds a pointer to it.
            requestFrameCallback = OnRequestFrame;
            mFrameSignal.Connect(requestFrameCallback);
        }

        /// <summary>
        /// Disconnects the signal 'FRAMEREQUESTED'
        /// </summary>
        private void DisconnectFrameSignal()
        {
            Log.Debug("TV.NUI", "DisconnectFrameSignal");
            mFrameSignal?.Disconnect(requestFrameCallback);
        }

        /// <summary>
        /// Deletes the signal 'FRAMEREQUESTED'
        /// </summary>
        private void DeleteFrameSignal()
        {
            mFrameSignal?.Dispose();
            mFrameSignal = null;
        }

        private int GetCurrentFrameId()
        {
            int id = 0;
            lock(mFrameNumSyncObject)
            {
                id = mCurrentFrame;
            }
            return id;
        }

        private bool IsVGDataNULL()
        {
            bool res = false;
            // Blocks until a data swap in progress has finished, so the result reflects the
            // completed assignment.
            lock(mDataSyncObject) // Wait for data to assigned
            {
                res = (mVGData == null);
            }
            return res;
        }
        /// <summary>
        /// This is not supposed to call on a UI context
        /// </summary>
        /// <param name="frameIndex"></param>
        private void OnRequestFrame(int frameIndex)
        {
            // Reads ResourceURL without a lock, so the URL logged may be the one being replaced.
            Log.Debug("TV.NUI", $"Object : {GetId()} Url :{this.ResourceURL} FrameId : {frameIndex} ");
            lock(mFrameNumSyncObject) // Wait for data to assigned
            {
                mCurrentFrame = frameIndex;
            }
            lock (mDataSyncObject) // Wait for data to assigned
            {
                mVGData.CurrentFrame = frameIndex;
            }
        }
    }

}
