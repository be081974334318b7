/*
 * Declares an internal observer that receives view-model change notifications through OnNotify.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal interface IViewModelObserver
    {
        void OnNotify(FSViewModelEventArgs args);
    }
}
