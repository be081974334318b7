/*
 * Checks that a CSTimer from the library calls its handler: TC_Testcase1 starts it,
 * TC_Testcase_Sleep waits and TC_Testcase2 asserts the static flag that the nested handler sets,
 * so the three must run in that order.
 */
namespace Testcase
{
    public class TCCSTimer : TC
    {
        /// <summary>
        /// Static so the nested Timer handler can set it without a reference to the test object; it
        /// stays 0 until OnTimer runs.
        /// </summary>
        static int flag = 0;
        static Timer handleTimer = null;

        static Tizen.Tv.App.FirstScreen.Presentation.Library.CSTimer timer = null;/**< Timer */
        public void Precondition()
        {
        }

        public void Postcondition()
        {
        }

        public void TC_Testcase1()
        {
            timer = Tizen.Tv.App.FirstScreen.Presentation.BPI.GetInstance().GetLibrary().GetTimer(1000);
            DTF.ASSERT("GetTimer", (timer != null));
            handleTimer = new Timer();
            timer.SetHandler(handleTimer);
            timer.Start();
        }

        public void TC_Testcase_Sleep()
        {
            // 1500 exceeds the 1000 passed to GetTimer, leaving one period for the timer to fire
            // if that value is in milliseconds.
            System.Threading.Thread.Sleep(1500);
        }

        public void TC_Testcase2()
        {
            DTF.ASSERT("Check CSTimer", flag == 1);
        }

        private class Timer : Tizen.Tv.App.FirstScreen.Presentation.Library.ITimer
        {
            public bool OnTimer()
            {
                TCCSTimer.flag = 1;
                Tizen.Tv.App.FirstScreen.Common.Logger.Debug("OnTimer");
                return false;
            }
        }
    }
}
