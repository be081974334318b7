/*
 * Checks async/await ordering through Run, which records "<tag>1", awaits a one-second pool task
 * that returns the tag doubled, then records "<tag>2". Print locks the shared output list because
 * continuations record from pool threads. TC_RunSequence chains "X" to "XX" to "XXXX".
 * TC_RunParallel starts two runs without awaiting and expects neither "2" entry yet, relying on
 * the delay.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.Common;

namespace Testcase
{
    class TCAsyncAwait : TC
    {
        private void Print(string s)
        {
            // Continuations of both cases print from pool threads at the same time.
            lock (output)
                output.Add(s);
            Logger.Debug(s);
        }

        async private Task<string> Background(string name)
        {
            Logger.Debug(string.Format("Starting {0} in background", name));

            return await Task.Run(
                () =>
                {
                    Logger.Debug(string.Format("Background action {0}", name));
                    Thread.Sleep(1000);
                    Logger.Debug(string.Format("Background action {0} done", name));
                    return name + name;
                });
        }

        async private Task<string> Run(string tag)
        {
            Print(string.Format("{0}1", tag));
            string ret = await Background(tag);
            Print(string.Format("{0}2", tag));
            return ret;
        }

        /// <summary>
        /// Being async void, this returns to the caller at its first await. Its assertion therefore
        /// runs about two seconds later, after Test has already moved on.
        /// </summary>
        async private void TC_RunSequence()
        {
            string ret1 = await Run("X");
            string ret2 = await Run(ret1);

            DTF.ASSERT(
                "TCAsyncAwait::TC_RunSequence",
                ret2.Equals("XXXX") && output.Contains("X2") && output.Contains("XX2"));
        }

        private void TC_RunParallel()
        {
            Run("A");
            Run("B");

            DTF.ASSERT(
                "TCAsyncAwait::TC_RunParallel",
                !output.Contains("A2") && !output.Contains("B2"));
        }

        private List<string> output = new List<string>();
    }
}
