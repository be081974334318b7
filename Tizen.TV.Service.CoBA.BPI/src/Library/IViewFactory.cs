/*
 * Contract for building views of one type from JSON, reporting focused and unfocused sizes (Size?
 * allows null), and handling focus and click.
 */
using System.Drawing;

namespace Tizen.TV.Service.CoBA.BPI.Library
{
    public interface IViewFactory<ViewType> where ViewType : class
    {
        string[] GetSupportedUiTypes();

        bool CanCreateView(string json);
        ViewType CreateOrUpdateView(string json, ViewType oldView);

        Size? GetUnfocusedSize(string json);

        Size? GetFocusedSize(string json);
        void OnFocused(ViewType view);
        void OnUnfocused(ViewType view);
        void OnClicked(ViewType view);
    }
}
