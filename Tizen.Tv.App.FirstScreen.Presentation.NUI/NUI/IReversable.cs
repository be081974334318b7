/*
 * Declares a public interface whose implementers expose one parameterless Update method.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public interface IReversable
    {
        void Update();
    }
}
