namespace Tizen.TV.Service.CoBA.BPI
{
    public enum DimType {
        Transparent,
        Gray,
        Dim
    }

    public interface ExternalWidget
    {
        void OnShow();
        void OnHide();
    }
}
