/*
 * Callbacks that an application implements and hands to BPIBase.RegisterApp, covering lifecycle,
 * show and hide, app control, low memory and locale changes.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public interface BPIMain
    {
        string Title { get; }

        void OnCreate();
        void OnPause();
        void OnResume();

        void OnShow();
        void OnHide();

        void OnTerminate();

        void OnLowMemory();

        void OnAppControlReceived(AppControlEventArgs e);

        void OnLocaleChanged(string changedLocale);
    }
}
