using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The constants value for common use
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Epsilon value
        /// </summary>
        public const float EPSILON = 0.000001f;

        /// <summary>
        /// The 20 frames on 60hz, about 334ms.
        /// </summary>
        public static readonly int DURATION_20FRAME = 334;

        /// <summary>
        /// Duration of focus in
        /// </summary>
        public static readonly int DURATION_FOCUS_IN = 600;
        /// <summary>
        /// Duration of focus out
        /// </summary>
        public static readonly int DURATION_FOCUS_OUT = 850;

        /// <summary>
        /// Duration of dim in
        /// </summary>
        public static readonly int DURATION_DIM_IN = DURATION_20FRAME;
        /// <summary>
        /// Duration of dim out
        /// </summary>
        public static readonly int DURATION_DIM_OUT = DURATION_20FRAME;

        /// <summary>
        /// Duration of select in
        /// </summary>
        public static readonly int DURATION_SELECT_IN = 850;
        /// <summary>
        /// Duration of select out
        /// </summary>
        public static readonly int DURATION_SELECT_OUT = 1100;

        /// <summary>
        /// Duration of press
        /// </summary>
        public static readonly int DURATION_PRESS = 167;
        /// <summary>
        /// Duration of release
        /// </summary>
        public static readonly int DURATION_RELEASE = 417;

        /// <summary>
        /// Duration of hide
        /// </summary>
        public static readonly int DURATION_HIDE = DURATION_20FRAME;

        /// <summary>
        /// Duration of appear scale animation
        /// </summary>
        public static readonly int DURATION_APPEAR_SCALE = 700;
        /// <summary>
        /// Duration of appear opacity animation
        /// </summary>
        public static readonly int DURATION_APPEAR_OPACITY = DURATION_20FRAME;

        /// <summary>
        /// Duration of DISAPPEAR
        /// </summary>
        public static readonly int DURATION_DISAPPEAR = 200;

        /// <summary>
        /// Duration of press
        /// </summary>
        public static readonly int DURATION_SPINCONTROL_PRESS = 117;
        /// <summary>
        /// Duration of release
        /// </summary>
        public static readonly int DURATION_SPINCONTROL_RELEASE = 217;

        /// <summary>
        /// Duration of parallax motion
        /// </summary>
        public static readonly int DURATION_PARALLAX_MOTION = 850;

        /// <summary>
        /// Scale factor original value
        /// </summary>
        public static readonly float SCALE_ORIGINAL = 1.0f;
        /// <summary>
        /// Scale factor for appear
        /// </summary>
        public static readonly float SCALE_APPEAR = 0.925f;
        /// <summary>
        /// Scale factor for enlarge
        /// </summary>
        public static readonly float SCALE_ENLARGE = 1.2f;
        /// <summary>
        /// Scale factor for focus in
        /// </summary>
        public static readonly float SCALE_FOCUS_IN = 1.08f;

        /// <summary>
        /// Scale factor for image focus in
        /// </summary>
        public static readonly float SCALE_IMAGE_FOCUS_IN = 1.2f;

        /// <summary>
        /// Scale factor for Press
        /// </summary>
        public static readonly float SCALE_PRESS = SCALE_ORIGINAL;

        /// <summary>
        /// Scale factor for Release
        /// </summary>
        public static readonly float SCALE_RELEASE = 1.08f;

        /// <summary>
        /// Scale factor for image press
        /// </summary>
        public static readonly float SCALE_IMAGE_PRESS = 1.1f;

        /// <summary>
        /// Scale factor for image release
        /// </summary>
        public static readonly float SCALE_IMAGE_RELEASE = 1.2f;

        /// <summary>
        /// Scale factor for reduce image size
        /// </summary>
        public static readonly float SCALE_SHRINK = 0.5f;

        /// <summary>
        /// Opacity original value
        /// </summary>
        public static readonly float OPACITY_ORIGINAL = 1.0f;
        /// <summary>
        /// Opacity hide
        /// </summary>
        public static readonly float OPACITY_HIDE = 0.0f;
        /// <summary>
        /// Opacity dim
        /// </summary>
        public static readonly float OPACITY_DIM = 0.4f;

        /// <summary>
        /// Shadow margin
        /// </summary>
        public static readonly float SHADOW_MARGIN = 4.0f;

        /// <summary>
        /// Position origin
        /// </summary>
        public static readonly float ORIGIN_POSITIONX = 0.0f;
        /// <summary>
        /// Position origin
        /// </summary>
        public static readonly float ORIGIN_POSITIONY = 0.0f;

        /// <summary>
        /// Position offset Y for SpinControl
        /// </summary>
        public static readonly float SPINCONTROL_POSITIONY_OFFSET = 45.0f;

        /// <summary>
        /// The rate of the window width to the 1920 wide layout the styles are drawn for.
        /// </summary>
        public static float UiScaleRate
        {
            get
            {
                return Window.Instance.WindowSize.Width / 1920.0f;
            }
        }

        /// <summary>
        /// The bounce curves of the list: a middle one where a fixed area stays in place, the outer one
        /// otherwise.
        /// </summary>
        public const int BOUNCE_MIDDLE = (int)AnimationCurve.BounceS;
        public const int BOUNCE_OUT = (int)AnimationCurve.BounceL;

        /// <summary>
        /// The standard curve, the basic one's control points.
        /// </summary>
        public static readonly Vector2 CURVE_STANDARD_V1 = new Vector2(0.300f, 0.000f);
        public static readonly Vector2 CURVE_STANDARD_V2 = new Vector2(0.150f, 1.000f);

        /// <summary>
        /// Curve Control ElasticOut, Focus In
        /// v1 is {0.21f, 2.00f} ,pixel - xy
        /// v2 is {0.54f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_ELASTIC_V1 = new Vector2(0.210f, 2.000f);
        /// <summary>
        /// Curve Control ElasticOut, Focus In
        /// v1 is {0.21f, 2.00f} ,pixel - xy
        /// v2 is {0.54f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_ELASTIC_V2 = new Vector2(0.540f, 1.000f);

        /// <summary>
        /// Curve Control BasicOut, Focus Out
        /// v1 is {0.19f, 1.00f} ,pixel - xy
        /// v2 is {0.22f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_OUT_V1 = new Vector2(0.190f, 1.000f);
        /// <summary>
        /// Curve Control BasicOut, Focus Out
        /// v1 is {0.19f, 1.00f} ,pixel - xy
        /// v2 is {0.22f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_OUT_V2 = new Vector2(0.220f, 1.000f);

        /// <summary>
        /// Curve Control BasicIn, Press
        /// v1 is {0.30f, 0.00f} ,pixel - xy
        /// v2 is {0.15f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_BASIC_V1 = new Vector2(0.300f, 0.000f);
        /// <summary>
        /// Curve Control BasicIn, Press
        /// v1 is {0.30f, 0.00f} ,pixel - xy
        /// v2 is {0.15f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_BASIC_V2 = new Vector2(0.150f, 1.000f);

        /// <summary>
        /// Curve Control Appear
        /// v1 is {0.37f, 1.32f} ,pixel - xy
        /// v2 is {0.06f, 1.01f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_APPEARS_V1 = new Vector2(0.370f, 1.320f);
        /// <summary>
        /// Curve Control Appear
        /// v1 is {0.37f, 1.32f} ,pixel - xy
        /// v2 is {0.06f, 1.01f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_APPEARS_V2 = new Vector2(0.060f, 1.010f);

        /// <summary>
        /// Curve Control Breathing in
        /// v1 is {0.50f, 0.00f} ,pixel - xy
        /// v2 is {0.70f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_BREATH_IN_V1 = new Vector2(0.500f, 0.000f);
        /// <summary>
        /// Curve Control Breathing in
        /// v1 is {0.50f, 0.00f} ,pixel - xy
        /// v2 is {0.70f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_BREATH_IN_V2 = new Vector2(0.700f, 1.000f);

        /// <summary>
        /// Curve Control Breathing out
        /// v1 is {0.30f, 0.00f} ,pixel - xy
        /// v2 is {0.40f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_BREATH_OUT_V1 = new Vector2(0.300f, 0.000f);
        /// <summary>
        /// Curve Control Breathing out
        /// v1 is {0.30f, 0.00f} ,pixel - xy
        /// v2 is {0.40f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_BREATH_OUT_V2 = new Vector2(0.400f, 1.000f);

        /// <summary>
        /// Curve Control SinInOut
        /// v1 is {0.30f, 0.00f} ,pixel - xy
        /// v2 is {0.30f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_SININOUT_V1 = new Vector2(0.300f, 0.000f);
        /// <summary>
        /// Curve Control SinInOut
        /// v1 is {0.30f, 0.00f} ,pixel - xy
        /// v2 is {0.30f, 1.00f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_SININOUT_V2 = new Vector2(0.300f, 1.000f);

        /// <summary>
        /// Curve Control AIRY
        /// v1 is {0.3f, 0.0f} ,pixel - xy
        /// v2 is {0.7f, 1.0f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_AIRY_V1 = new Vector2(0.300f, 0.000f);
        /// <summary>
        /// Curve Control AIRY
        /// v1 is {0.3f, 0.0f} ,pixel - xy
        /// v2 is {0.7f, 1.0f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_AIRY_V2 = new Vector2(0.700f, 1.000f);

        /// <summary>
        /// Curve control easeInOutSine
        /// v1 is {0.5f, 0.1f} ,pixel - xy
        /// v2 is {0.3f, 1.0f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_EASEINOUT_V1 = new Vector2(0.500f, 0.100f);

        /// <summary>
        /// Curve control easeInOutSine
        /// v1 is {0.5f, 0.1f} ,pixel - xy
        /// v2 is {0.3f, 1.0f} ,pixel - xy
        /// </summary>
        public static readonly Vector2 CURVE_EASEINOUT_V2 = new Vector2(0.300f, 1.000f);
    }
}
