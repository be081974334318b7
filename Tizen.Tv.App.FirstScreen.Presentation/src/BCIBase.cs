/*
 * Declares the chooser contract: entries are added and shown, then driven by Prev, Next or
 * SelectNth commands, then destroyed.
 */
using System.Runtime.CompilerServices;


namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public interface BCIBase
    {

        void AddItem(BixbyChooserEntity entity);
        void ShowChooser();
        void DestoryChooser();
        void SendCommand(BCICommand command, int nth = -1);
        bool IsChooserShown();
    }

    public enum BCICommand
    {
        Prev,
        Next,
        SelectNth
    }
}
