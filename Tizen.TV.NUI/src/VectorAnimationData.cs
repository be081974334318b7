/*
 * Loads a Lottie JSON animation from a file path into a LottieDrawable and pairs it with a native
 * object reached through Interop.VectorAnimationData, which receives the frame count and frame
 * rate once parsing succeeds. Setting ResourceURL from the constructor runs the parse, so a bad
 * file makes construction throw. The drawing methods forward layer, path, gradient, dash and mask
 * commands to the native object, each tagged with the frame index last stored by the CurrentFrame
 * setter, so callers set CurrentFrame before issuing a frame's commands. Dispose deletes the
 * native object and zeroes the handle.
 */
using LottieUWP;
using System;
using System.IO;
using System.Text;

namespace Tizen.TV.NUI
{
    class VectorAnimationData : NUIDisposable, IVectorAnimationData
    {

        /// <summary>
        /// Handle to the native object created in the constructor; every Interop call passes it,
        /// and Dispose resets it to IntPtr.Zero after deletion.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;

        /// Composition
        private LottieComposition mComposition;
        /// LootieDrawable
        private LottieDrawable mLottieDrawable;
        /// Minimum scale
        private const float MINSCALE = 0.001f;
        /// String
        private String mUrl = null;
        /// <summary>
        /// Frame index sent with every drawing command; it starts at 0 and changes only through the
        /// CurrentFrame setter.
        /// </summary>
        private int mCurrentFrameIndex = 0;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url"></param>
        public VectorAnimationData(string url)
        {
            Log.Debug("TV.NUI", "New VGData");
            // The native object must exist before ResourceURL is assigned, because ParseJSON
            // pushes the frame count and rate to it.
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, Interop.VectorAnimationData.New());
            Log.Debug("TV.NUI", "New VGData Finished");
            mCurrentFrameIndex = 0;
            // Runs ParseJSON, which throws ArgumentException when the file cannot be read and
            // Exception for any other load failure.
            ResourceURL = url;
        }

        public global::System.Runtime.InteropServices.HandleRef Handle
        {
            get
            {
                return swigCPtr;
            }
        }

        public string ResourceURL
        {
            get
            {
                return mUrl;
            }
            private set
            {
                mUrl = value;
                ParseJSON();
            }
        }

        public float Scale
        {
            get
            {
                // The setter always stores equal X and Y, so X alone gives the uniform scale.
                return mLottieDrawable.Scale.X;
            }

            set
            {
                // Zero and negative factors are rejected along with anything under 0.001; exactly
                // 0.001 is accepted.
                if (value < MINSCALE)
                {
                    throw new ArgumentException("Scaling Factor should be greater than : " + MINSCALE);
                }
                else
                {
                    mLottieDrawable.Scale = new global::System.Numerics.Vector2(value, value);
                }
            }
        }

        /// <summary>
        /// ViewBox size
        /// </summary>
        public Tizen.NUI.Size2D ViewBox
        {
            get
            {
                // Width and height are truncated to whole numbers, so a 199.7 by 100.2 drawable
                // reports 199 by 100.
                return new Tizen.NUI.Vector2((int)mLottieDrawable.Width, (int)mLottieDrawable.Height);
            }
        }

        /// <summary>
        /// Returns the Duration (mSec) of Json
        /// </summary>
        public long Duration
        {
            get
            {
                if(mComposition != null)
                {
                    // The cast drops any fractional part; with no composition loaded the duration
                    // is 0.
                    return (long)mComposition.Duration;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Method to parse the input Lottie Json
        /// </summary>
        private void ParseJSON()
        {
            Stream stream = null;
            try
            {
                stream = File.OpenRead(mUrl);
                mLottieDrawable = new LottieDrawable();
                mComposition = LottieComposition.Factory.FromJsonSync(new JsonReader(new StreamReader(stream, Encoding.UTF8)));
                mLottieDrawable.SetComposition(mComposition, this);
                // Frames are counted from 0 through MaxFrame inclusive, so a MaxFrame of 59 gives
                // 60 frames.
                FrameCount = (int)mLottieDrawable.MaxFrame + 1;
                
                // Handle Corrupted Json
                if((int)mLottieDrawable.MaxFrame == 0 || (int)mLottieDrawable.FrameRate <= 0)
                {
                    // Reached when MaxFrame truncates to 0 or the frame rate is not positive;
                    // FrameCount is zeroed and the thrown exception is rewrapped by the general
                    // catch below.
                    FrameCount = 0;
                    throw new Exception("Corrupted JSON");
                }

                // The native side only receives counts that passed the corruption check above.
                Interop.VectorAnimationData.SetFrameCount(swigCPtr, FrameCount);
                Interop.VectorAnimationData.SetFrameRate(swigCPtr, mLottieDrawable.FrameRate);
                Log.Debug("TV.NUI", string.Format("Frame Count {0}  {1}", mLottieDrawable.MinFrame, mLottieDrawable.MaxFrame));
            }
            catch (IOException e)
            {
                // IOExceptions raised while opening or reading the file become an
                // ArgumentException that keeps the original as its inner exception.
                Log.Error("SleepTime", "Unable to find file " + mUrl);
                throw new ArgumentException("Unable to find file " + mUrl, e);
            }
            catch (Exception e)
            {
                // Every other failure, including the corrupted JSON case, is rewrapped as a plain
                // Exception naming the URL.
                Log.Error("SleepTime", "Unable to load file " + e.Message);
                throw new Exception("Unable to load file " + mUrl, e);
            }
            finally
            {
                // The stream is still null when File.OpenRead itself threw.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Current Frame Property
        /// </summary>
        public int CurrentFrame
        {
            get
            {
                return (int)mLottieDrawable.Frame;
            }
            set
            {
                // Both fields change together under the lock; the drawing methods read
                // mCurrentFrameIndex without taking it.
                lock (this)
                {
                    mCurrentFrameIndex = value;
                    mLottieDrawable.Frame = value;
                }
            }
        }

        /// <summary>
        /// FrameCount Property
        /// </summary>
        public int FrameCount { get; set; }


        /// <summary>
        /// Methods to handle the NUI callbacks and create render tree in cache
        /// </summary>
        #region Methods

        public void SetViewBox(float x, float y, float w, float h)
        {
            Interop.VectorAnimationData.SetViewBox(swigCPtr, mCurrentFrameIndex, x, y, w, h);
        }

        public void AddLayer(long id, long pid)
        {
            // Both ids are narrowed to int, so values outside the int range do not survive the
            // cast.
            Interop.VectorAnimationData.AddLayer(swigCPtr, mCurrentFrameIndex, (int)id, (int)pid);
        }

        public void AddPath(Color color, byte opacity, NUIPaintStyle style, NUICapStyle strokeCap, NUILineJoin strokeJoin,
                   float strokeWidth, NUIFillRule fillRule)
        {
            // Stroke width is truncated to an integer, so 2.5 is sent as 2.
            Interop.VectorAnimationData.AddPath(swigCPtr, mCurrentFrameIndex, color.ToInt(), opacity, (int)style,
                (int)strokeCap, (int)strokeJoin, (int)strokeWidth, (int)fillRule);
        }

        public void SetDash(float[] dashes, int num_dashes, float offset)
        {
            Interop.VectorAnimationData.SetDash(swigCPtr, mCurrentFrameIndex, dashes, num_dashes, offset);
        }

        public void SetGradient(NUIGradientStyle style, float x1, float y1,
                           float r1, float x2, float y2, float r2, float[] positions, Color[] color,
                                        byte alpha)
        {
            // One colour is sent per gradient stop, so color needs at least positions.Length
            // entries.
            uint[] argbColor = new uint[positions.Length];
            // The overall alpha scales each stop's own alpha: with alpha 128 the factor is about
            // 0.502, so a stop with A 255 becomes 128.
            float factor = (alpha / 255.0f);
            for (int i = 0; i < positions.Length; i++)
            {
                // This writes the scaled alpha back into the caller's color array, so reusing the
                // same array scales it again.
                color[i].A = (byte)(color[i].A * factor);
                argbColor[i] = color[i].ToInt();
            }
            // The count sent is positions.Length, matching the argbColor array built above.
            Interop.VectorAnimationData.SetGradient(swigCPtr, mCurrentFrameIndex, (int)style, x1, y1, r1, x2, y2, r2, positions.Length,
                positions, argbColor);
        }

        public void FinishPath()
        {
            Interop.VectorAnimationData.FinishPath(swigCPtr, mCurrentFrameIndex);
        }

        public void MoveTo(float x, float y)
        {
            Interop.VectorAnimationData.MoveTo(swigCPtr, mCurrentFrameIndex, x, y);
        }
        public void ArcTo(float xc, float yc, float rx, float ry,
                           float sAngle, float eAngle, int orient)
        {
            Interop.VectorAnimationData.ArcTo(swigCPtr, mCurrentFrameIndex, xc, yc, rx, ry, sAngle, eAngle, orient);
        }
        public void LineTo(float x, float y)
        {
            Interop.VectorAnimationData.LineTo(swigCPtr, mCurrentFrameIndex, x, y);
        }

        public void BezierTo(float cp1X, float cp1Y, float cp2X,
                          float cp2Y, float x, float y)
        {
            Interop.VectorAnimationData.BezierTo(swigCPtr, mCurrentFrameIndex, cp1X, cp1Y, cp2X, cp2Y, x, y);
        }

        public void Close()
        {
            Interop.VectorAnimationData.Close(swigCPtr, mCurrentFrameIndex);
        }

        public void StartMatteMaskSource()
        {
            Interop.VectorAnimationData.StartMatteMaskSource(swigCPtr, mCurrentFrameIndex);
        }

        public void SetXferMode(int mode)
        {
            Interop.VectorAnimationData.SetXferMode(swigCPtr, mCurrentFrameIndex, mode);
        }

        public void FinishEffect()
        {
            Interop.VectorAnimationData.FinishEffect(swigCPtr, mCurrentFrameIndex);
        }

        public void Flush()
        {
            Interop.VectorAnimationData.Flush(swigCPtr, mCurrentFrameIndex);
        }

        #endregion

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            Log.Debug("TV.NUI", "Disposed");
            // A second Dispose call returns here, so the native object is deleted at most once.
            if (disposed)
            {
                return;
            }

            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            if (swigCPtr.Handle != global::System.IntPtr.Zero)
            {
                // Deletion only happens while the handle is non-zero, and zeroing it afterwards
                // keeps later calls from reaching a freed object.
                Interop.VectorAnimationData.Delete(swigCPtr);
                swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }

            disposed = true;
            Log.Debug("TV.NUI", "Disposed");
        }
    }
}
