/*
 * Abstract timer support that a back end supplies through LibraryBase.GetTimer; ITimer is the
 * callback a CSTimer receives through SetHandler.
 */
using System;
using Tizen.TV.Service.CoBA.BPI.Library;
using System.Runtime.CompilerServices;
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Concurrent;

namespace Tizen.TV.Service.CoBA.BPI.Library
{
    public interface ITimer
    {
        bool OnTimer();
    }


    public abstract class CSTimer
    {
        public CSTimer()
        {
        }

        /// <summary>
        /// The caller's member name, file path and position are filled in automatically at each
        /// call site.
        /// </summary>
        public abstract void Start([CallerMemberName]String memberName = "", [CallerFilePath]String sourceFilePath = "", [CallerLineNumber]Int32 sourceLineNumber = 0);
        public abstract void Stop(bool sync = true);

        public abstract void SetHandler(ITimer timer);

        public abstract void Delete();
    }

    public abstract class LibraryBase
    {
        public LibraryBase()
        {
        }

        public abstract CSTimer GetTimer(uint ms);
    }

}
