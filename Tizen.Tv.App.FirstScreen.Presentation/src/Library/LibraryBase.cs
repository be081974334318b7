/*
 * Abstract source of CSTimer instances, one per GetTimer call with a uint ms value.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation.Library
{
    public abstract class LibraryBase
    {
        protected LibraryBase () {}

        public abstract CSTimer GetTimer(uint ms);
    }
}
