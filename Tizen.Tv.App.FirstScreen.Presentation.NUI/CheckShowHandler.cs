/*
 * Declares a parameterless delegate that returns a boolean.
 */
namespace Tizen.Tv.App.FirstScreen
{
    public delegate bool CheckShowHandler();
}
