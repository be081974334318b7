/*
 * Provides one shared instance that reads and writes disclaimer agreement items through the native
 * home data control service, after a platform privilege check. Construction checks the privilege
 * first and then initializes the native instance. Destroy tears down the native side but leaves
 * the static instance field set, so a later GetInstance returns the same object without
 * initializing the native side again.
 */
using Tizen.TV.HomeDataControl.API;

namespace Tizen.TV.Device.Terms
{
    public class Terms
    {
        public static Terms instance = null;
        public static object looker = new object();

        private Terms()
        {
            // A denied privilege throws before any native call, so no instance is cached and the
            // next GetInstance runs the check again.
            if (PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform") == false)
            {
                throw new System.UnauthorizedAccessException("Permission denied");
            }
            HomeDataControlCTypeAPI.CSharpGetInstance();
        }


        public static Terms GetInstance()
        {
            // The outer null test skips the lock once the instance exists; the inner test under
            // the lock stops two racing first callers from both constructing one.
            if (instance == null)
            {
                lock (looker)
                {
                    if (instance == null)
                    {
                        instance = new Terms();
                    }
                }
            }
            return instance;
        }

        public void Destroy()
        {
            HomeDataControlCTypeAPI.CSharpDestroy();
        }

        /// <summary>
        ///This function is to get item's agreement.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        /// <returns> Result of the native call</returns>
        /// <param name="strItemId"> Disclaimer item's ID.</param>
        /// <param name="isagreed"> Disclaimer item's Value</param>
        public int GetDisclaimerItemAgreement(string strItemId, ref int isagreed)
        {
            // isagreed is passed by reference so the native side writes the agreement value into
            // it; the int return is the native status.
            return HomeDataControlCTypeAPI.CSharpGetDisclaimerItemAgreement(strItemId, ref isagreed);
        }

        /// <summary>
        ///This function is to set item's agreement.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        /// <returns> Result of the native call</returns>
        /// <param name="strItemId"> Disclaimer item's ID.</param>
        /// <param name="isagreed"> Disclaimer item's Value</param>
        /// <param name="modelName"> Disclaimer item's modelName</param>
        public int SetDisclaimerItemAgreement(string strItemId, int isagreed, string modelName)
        {
            return HomeDataControlCTypeAPI.CSharpSetDisclaimerItemAgreement(strItemId, isagreed, modelName);
        }

        public bool IsServiceAvailable()
        {
            return HomeDataControlCTypeAPI.CSharpIsServiceAvailable();
        }

    }
}
