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
        Unknown,
        // Named by CoBA's source widget (036): the edit popup's dim and the hide of the USB detail popup.
        Black,
        FADEOUT
    }

    public interface ExternalWidget
    {
        void OnShow();
        void OnHide();
    }
}
