/*
 * Contract for objects that can refresh their displayed title text.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public interface ITitleUpdate
    {
        void UpdateTitleText();
    }
}
