/*
 * Defines which buttons a popup shows (MessageBoxButton) and which button the user pressed
 * (ButtonType).
 */
namespace Tizen.Tv.App.FirstScreen.Hotel.Common
{
    public enum ButtonType
    {
        OK = 0,
        Cancel = 1,
        Yes = 2,
        No = 3,
    }

    public enum MessageBoxButton
    {
        OK = 0,
        Cancel = 1,
        OKCancel = 2,
        YesNoCancel = 3,
        YesNo = 4,
    }
}
