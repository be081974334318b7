/*
 * Builds and updates views of a generic type from JSON, reports supported UI types and focused and
 * unfocused sizes, where null is allowed, and reacts to focus and click.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Presentation.Library
{
    public interface IViewFactory<ViewType> where ViewType : class
    {
        string[] GetSupportedUiTypes();

        bool CanCreateView(string json);

        ViewType CreateOrUpdateView(string json, ViewType oldView);

        System.Nullable<System.Drawing.Size> GetUnfocusedSize(string json);
        System.Nullable<System.Drawing.Size> GetFocusedSize(string json);

        void OnFocused(ViewType view);
        void OnUnfocused(ViewType view);
        void OnClicked(ViewType view);
    }
}
