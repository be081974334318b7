/*
 * Declares the single Update hook that ReversableView implements to mirror its view.
 */
namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public interface IReversable
    {
        void Update();
    }
}
