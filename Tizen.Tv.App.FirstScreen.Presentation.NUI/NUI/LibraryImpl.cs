using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class LibraryImpl : LibraryBase
    {
        public LibraryImpl() : base()
        {
        }

        /// <summary>
        /// This is used whenever a timer is needed.
        /// </summary>
        /// <returns>A CSTimer implementation to do something after ms milliseconds have passed</returns>
        public override CSTimer GetTimer(uint ms)
        {
            // Each call returns a new timer set to ms milliseconds.
            return new CSTimerImpl(ms);
        }
    }
}
