using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// An animation driven by the physics curves: each builtin function stands for a curve of the
    /// TV motion set.
    /// </summary>
    public class PhysicsAnimation : Animation
    {
        public enum BuiltinFunctions
        {
            Linear,
            EaseIn,
            EaseOut,
            EaseInOut,
            EaseInOutSine,
            EaseInOutCubic,
            BasicToneOut,
            BasicFastInOut,
            OptFastInOut,
            ReverseBasicFastInOut,
            ImplicitReverseBasicFastInOut,
            SwingingInOut,
            DoubleSwingingInOut,
            DoubleSwingingInOutReverse,
            BounceInOut,
            BounceInOut3,
            ProgressiveCubic,
            ProgressiveBacktrackCubic,
            ProgressiveCubicHeavy,
            ProgressiveCubicSnap,
            CriticallyDampedEaseIn,
            CriticallyDampedEaseOut,
            OvershootIn,
            EaseInCubic,
            Overshoot,
            Bounce
        }

        public PhysicsAnimation(int durationMilliSeconds = 0) : base(durationMilliSeconds)
        {
            DefaultAlphaFunction = BuiltinFunctions.BasicFastInOut;
        }

        public new BuiltinFunctions DefaultAlphaFunction { get; set; }

        public void AnimateTo(View target, string property, object destinationValue, BuiltinFunctions? builtinFunctions = null)
        {
            AnimateTo(target, property, destinationValue, 0, Duration, builtinFunctions);
        }

        public void AnimateTo(View target, string property, object destinationValue, int startTime, int endTime, BuiltinFunctions? builtinFunctions = null)
        {
            base.AnimateTo(target, property, destinationValue, startTime, endTime, GetAlphaFunction(builtinFunctions ?? DefaultAlphaFunction));
        }

        private static AlphaFunction GetAlphaFunction(BuiltinFunctions function)
        {
            switch (function)
            {
                case BuiltinFunctions.EaseIn:
                case BuiltinFunctions.CriticallyDampedEaseIn:
                case BuiltinFunctions.EaseInCubic:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseIn);
                case BuiltinFunctions.EaseOut:
                case BuiltinFunctions.CriticallyDampedEaseOut:
                case BuiltinFunctions.ProgressiveCubic:
                case BuiltinFunctions.ProgressiveCubicHeavy:
                case BuiltinFunctions.ProgressiveCubicSnap:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOut);
                case BuiltinFunctions.EaseInOut:
                case BuiltinFunctions.EaseInOutCubic:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseInOut);
                case BuiltinFunctions.EaseInOutSine:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseInOutSine);
                case BuiltinFunctions.BounceInOut:
                case BuiltinFunctions.BounceInOut3:
                case BuiltinFunctions.Bounce:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.Bounce);
                case BuiltinFunctions.OvershootIn:
                case BuiltinFunctions.Overshoot:
                case BuiltinFunctions.ProgressiveBacktrackCubic:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOutBack);
                case BuiltinFunctions.BasicToneOut:
                    return new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                case BuiltinFunctions.OptFastInOut:
                    return new AlphaFunction(Constants.CURVE_ELASTIC_V1, Constants.CURVE_ELASTIC_V2);
                case BuiltinFunctions.BasicFastInOut:
                    return new AlphaFunction(Constants.CURVE_OUT_V1, Constants.CURVE_OUT_V2);
                case BuiltinFunctions.ReverseBasicFastInOut:
                    return new AlphaFunction(Constants.CURVE_BREATH_IN_V1, Constants.CURVE_BREATH_IN_V2);
                case BuiltinFunctions.ImplicitReverseBasicFastInOut:
                    return new AlphaFunction(Constants.CURVE_BREATH_OUT_V1, Constants.CURVE_BREATH_OUT_V2);
                case BuiltinFunctions.SwingingInOut:
                    return new AlphaFunction(Constants.CURVE_SININOUT_V1, Constants.CURVE_SININOUT_V2);
                case BuiltinFunctions.DoubleSwingingInOut:
                case BuiltinFunctions.DoubleSwingingInOutReverse:
                    return new AlphaFunction(Constants.CURVE_APPEARS_V1, Constants.CURVE_APPEARS_V2);
                default:
                    return new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
            }
        }
    }
}
