using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Network.Bluetooth
{
    internal class BluetoothPrivilege
    {
        private const string LogTag = "Tizen.TV.Network.Bluetooth";

        /// <summary>
        /// checks whether app has privilege
        /// </summary>
        /// <param name="privilegeName">uri for required privilege</param>
        /// <exception cref="System.Exception">when Cynara native is not supprted</exception>
        /// <returns> true when app has required privilege else false</returns>
        internal static bool IsAllowed(string privilegeName)
        {
            // A nonzero result from initialization stops the check with an exception rather than
            // returning false, so callers can tell a missing service apart from a denied
            // privilege.
            if (0 != Cynara.CynaraInitialize(false))
            {
                throw new System.Exception("Cynara Initialization Fail");
            }

            // The label of the calling process is read from procfs on each call and passed to the
            // check as the client identity.
            string smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");

            string uid = Cynara.GetUid();

            //user session can be null
            string session = "";

            //check for cynara privilege
            int returnValue = Cynara.CynaraCheck(smackLabel, session, uid, privilegeName);

            // Finish runs before the result is evaluated, so the session is closed on both the
            // allowed and the denied path; an exception thrown by the check itself would skip it.
            Cynara.CynaraFinish();

            // Only a return value of 2 counts as allowed; every other code is treated as a denial
            // and logged with the label and privilege.
            if (2 != returnValue)
            {
                Log.Error(LogTag, "CynaraCheck denied"
                + " (return value:" + returnValue +
                " /smakeLabel:" + smackLabel +
                " /privilege name:" + privilegeName +
                ")");
                return false;
            }

            return true;
        }
    }
}
