namespace Tizen.TV.Service.CoBA.BPI
{
    public enum DimType {
        Transparent,
        Gray,
        Dim,
        // Named by CoBA's back end, which drives its views from them.
        NONE,
        COLOR,
        BLUR,
        DimFocus,
        CanBeDimed,
        Bg,
        FullDim,
        Unknown
    }

    public interface ExternalWidget
    {
        void OnShow();
        void OnHide();
    }
}
