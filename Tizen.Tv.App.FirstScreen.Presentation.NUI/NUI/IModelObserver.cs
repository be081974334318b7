/*
 * Declares an internal observer that receives model change notifications through OnNotify.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal interface IModelObserver
    {
        void OnNotify(FSModelEventArgs args);
    }

}
