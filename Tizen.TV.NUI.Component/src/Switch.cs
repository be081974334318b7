using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// An on/off switch. Its look is a frame sequence: changing CurrentState plays the frames that
    /// turn it on or off and leaves it on the last one.
    /// </summary>
    public class Switch : Control
    {
        /// <summary>
        /// The two states of the switch.
        /// </summary>
        public enum OnOffStates
        {
            Off = 0,
            On = 1
        }

        /// <summary>
        /// The attributes of a switch: the frames of both directions and their rate.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Frames played when the switch turns on; the last one shows it on.
            /// </summary>
            public string[] OnImageArray = null;

            /// <summary>
            /// Frames played when the switch turns off; the last one shows it off.
            /// </summary>
            public string[] OffImageArray = null;

            /// <summary>
            /// Frames per second; null keeps the current rate.
            /// </summary>
            public int? FPS = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                OnImageArray = attrs.OnImageArray?.Clone() as string[];
                OffImageArray = attrs.OffImageArray?.Clone() as string[];
                FPS = attrs.FPS;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private Attributes switchAttrs = null;
        private ImageView switchImage = null;
        private FrameAnimation switchAni = null;
        private OnOffStates currentState = OnOffStates.Off;

        /// <summary>
        /// Creates a switch; without attributes it shows nothing until Update gives them.
        /// </summary>
        public Switch(Attributes attrs) : base(attrs, "Switch")
        {
            if (switchAttrs == null)
            {
                switchAttrs = new Attributes();
            }

            switchImage = new ImageView
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "SwitchImage",
            };
            Add(switchImage);

            switchAni = new FrameAnimation();
            switchAni.Attach(switchImage);
        }

        /// <summary>
        /// Raised after the state has changed.
        /// </summary>
        public event EventHandler StateChangedEvent;

        /// <summary>
        /// The state of the switch. Setting another state plays the frames towards it; setting the
        /// same state changes nothing.
        /// </summary>
        public OnOffStates CurrentState
        {
            get
            {
                return currentState;
            }
            set
            {
                if (currentState == value)
                {
                    return;
                }

                currentState = value;
                PlayStateAnimation();
                StateChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.OnImageArray != null)
            {
                switchAttrs.OnImageArray = newAttrs.OnImageArray;
            }
            if (newAttrs.OffImageArray != null)
            {
                switchAttrs.OffImageArray = newAttrs.OffImageArray;
            }
            if (newAttrs.FPS.HasValue)
            {
                switchAttrs.FPS = newAttrs.FPS;
            }

            ShowStateImage();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (switchAni != null)
                {
                    switchAni.Stop();
                    switchAni.Detach();
                    switchAni = null;
                }
                if (switchImage != null)
                {
                    Remove(switchImage);
                    switchImage.Dispose();
                    switchImage = null;
                }
            }
            base.Dispose(type);
        }

        private string[] StateImages(OnOffStates state)
        {
            return state == OnOffStates.On ? switchAttrs.OnImageArray : switchAttrs.OffImageArray;
        }

        /// <summary>
        /// Shows the last frame of the current state without playing.
        /// </summary>
        private void ShowStateImage()
        {
            string[] images = StateImages(currentState);
            if (switchImage == null || images == null || images.Length == 0)
            {
                return;
            }

            switchAni.Stop();
            switchImage.ResourceUrl = images[images.Length - 1];
        }

        private void PlayStateAnimation()
        {
            string[] images = StateImages(currentState);
            if (switchAni == null || images == null || images.Length == 0)
            {
                return;
            }

            switchAni.ImageArray = images;
            if (switchAttrs.FPS.HasValue)
            {
                switchAni.FPS = switchAttrs.FPS.Value;
            }
            switchAni.Looping = false;
            switchAni.Play();
        }
    }
}
