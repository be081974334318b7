/// <summary>
/// Animation curve for default
/// </summary>
namespace Tizen.TV.NUI
{
    /// <summary>
    /// Values have no explicit numbers, so they count up from zero in declaration order; reordering
    /// them changes each value.
    /// </summary>
    public enum AnimationCurve
    {
        Basic,
        Elastic,
        Out,
        Linear,
        Airy,
        SinInOut,
        BreathIn,
        BreathOut,
        AppearP,
        AppearS,
        BounceS,
        BounceL,
        EaseInOUt
    }
}
