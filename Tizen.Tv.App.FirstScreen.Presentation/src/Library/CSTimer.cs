/*
 * Timer abstraction obtained from LibraryBase.GetTimer, with an ITimer handler attached through
 * SetHandler; Start also receives its caller's member name, file path and line through compiler
 * caller-info attributes.
 */
using System.Runtime.CompilerServices;

namespace Tizen.Tv.App.FirstScreen.Presentation.Library
{
    public interface ITimer
    {
        bool OnTimer();
    }

    public abstract class CSTimer
    {
        public abstract void Start([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
        public abstract void Stop(bool sync = true);
        public abstract void SetHandler(ITimer timer);
        public abstract void Delete();
    }
}
