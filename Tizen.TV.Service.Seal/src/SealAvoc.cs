using System;

namespace Tizen.TV.Service.Seal
{
    /**
     * @brief This is for using the APIs of Avoc.
     * @since_tizen 5.0
     */
    public class SealAvoc
    {

        /**
         * @brief This function starts the avoc video.
         *
         * @param [in] desktopid      A value of virtual machine
         *             Range 0 ~ 3
         * @param [in] source         A value of input source of the video
         *             else Refer to SetMainVideoSource topic in privilege configuration
         * @param [in] scalertype     A value of indicate avoc scaler type
         *             | 7 | 6 | 5 | 4 | 3 | 2 | 1 | 0 | bit
         *             |-------|----------------------|
         *             | X | X | Zoom | Scaler          |
         *
         *             1: FIT TO SCREEN
         *             2: ORIGINAL
         *             3: FIXED
         *             4: CONTENT FRAME FIT
         *             5: 14:9
         *             6: 15:9
         *             7: 16:9 ZOOM 1
         *             8: 16:9 ZOOM 2
         *             9: 17:9
         *             10: 4:3
         *             11: 20:9
         *             12: FORCEFIT ZOOM1
         *             13: FORCEFIT ZOOM2
         *
         * @return       On Success, 0 is returned. On Failure, set to -1
         * @platform TV
         * @since_tizen 5.0
         */
        public static int AvocVideoStart( int desktopid,  int source,  int scalertype)
        {
            SealLogger.D("SealAvoc - AvocVideoStart desktopid = " + desktopid );
            CommandObject obj = new CommandObject();
            // The Avoc commands use the module name "AvocApi" and function names that start with a
            // capital letter, unlike the AVInfo and Device commands.
            obj.SetModule("AvocApi");
            obj.SetFunction("AvocVideoStart");
            // Parameter keys are sent in lower case ("desktopid", "scalertype"), so they must stay
            // in this spelling to be recognised by the service.
            obj.AddParameters("desktopid", desktopid);
            obj.AddParameters("source", source);
            // Values go out unchecked: desktopid outside 0 to 3 or an unlisted scaler code reaches
            // the service as given.
            obj.AddParameters("scalertype", scalertype);
            // Blocks until the service replies, even though the reply is only used for a status
            // code.
            string retVal =  WebsocketConnection.SendSync(obj.GetCommand());
            SealLogger.D("SealAul - AvocVideoStart ret = " + retVal);
            // The text reply is turned into the status code, where 0 means success and -1 failure
            // as documented above.
            return CommonFunc.ParseToInt(retVal);
        }

         /**
         * @brief This is to set the current resolution.
         *
         * @param [in] desktopid      A value of virtual machine
         *             Range 0 ~ 3
         * @param [in] source         A value of input source of the video
         *             else Refer to SetMainVideoSource topic in privilege configuration
         * @param [in] scalertype     A value of indicate avoc scaler type
         *             | 7 | 6 | 5 | 4 | 3 | 2 | 1 | 0 | bit
         *             |-------|----------------------|
         *             | X | X | Zoom | Scaler          |
         *
         *             1: FIT TO SCREEN
         *             2: ORIGINAL
         *             3: FIXED
         *             4: CONTENT FRAME FIT
         *             5: 14:9
         *             6: 15:9
         *             7: 16:9 ZOOM 1
         *             8: 16:9 ZOOM 2
         *             9: 17:9
         *             10: 4:3
         *             11: 20:9
         *             12: FORCEFIT ZOOM1
         *             13: FORCEFIT ZOOM2
         *
         * @return       On Success, 0 is returned. On Failure, set to -1
         * @since_tizen 5.0
         * @platform TV
         */
        public static int AvocSetResolution(int desktopid,  int source,  int scalertype)
        {
            SealLogger.D("SealAvoc - AvocSetResolution desktopid = " + desktopid );
            CommandObject obj = new CommandObject();
            obj.SetModule("AvocApi");
            obj.SetFunction("AvocSetResolution");
            obj.AddParameters("desktopid", desktopid);
            obj.AddParameters("source", source);
            obj.AddParameters("scalertype", scalertype);
            // Same request layout as AvocVideoStart; only the function name differs, so the
            // service tells the two calls apart by that name alone.
            string retVal =  WebsocketConnection.SendSync(obj.GetCommand());
            SealLogger.D("SealAul - AvocSetResolution ret = " + retVal);
            return CommonFunc.ParseToInt(retVal);
        }

        /**
         * @brief This function request to change the resolution and no wait.
         *
         * @param [in] desktopid      A value of virtual machine
         *             Range 0 ~ 3
         * @param [in] source         A value of input source of the video
         *             else Refer to SetMainVideoSource topic in privilege configuration
         * @param [in] scalertype     A value of indicate avoc scaler type
         *             | 7 | 6 | 5 | 4 | 3 | 2 | 1 | 0 | bit
         *             |-------|----------------------|
         *             | X | X | Zoom | Scaler          |
         *
         *             1: FIT TO SCREEN
         *             2: ORIGINAL
         *             3: FIXED
         *             4: CONTENT FRAME FIT
         *             5: 14:9
         *             6: 15:9
         *             7: 16:9 ZOOM 1
         *             8: 16:9 ZOOM 2
         *             9: 17:9
         *             10: 4:3
         *             11: 20:9
         *             12: FORCEFIT ZOOM1
         *             13: FORCEFIT ZOOM2
         *
         * @return       On Success, 0 is returned. On Failure, set to -1
         * @platform TV
         * @since_tizen 5.0
         */
        public static int AvocStartSetResolution(int desktopid,  int source,  int scalertype)
        {

            SealLogger.D("SealAvoc - AvocStartSetResolution desktopid = " + desktopid );
            CommandObject obj = new CommandObject();
            obj.SetModule("AvocApi");
            // The service is asked only to begin the resolution change; SendSync still waits for
            // its reply, which reports whether the request was accepted.
            obj.SetFunction("AvocStartSetResolution");
            obj.AddParameters("desktopid", desktopid);
            obj.AddParameters("source", source);
            obj.AddParameters("scalertype", scalertype);
            string retVal =  WebsocketConnection.SendSync(obj.GetCommand());
            SealLogger.D("SealAul - AvocStartSetResolution ret = " + retVal);
            // A return of 0 here does not mean the new resolution is already in effect.
            return CommonFunc.ParseToInt(retVal);
        }

    }
}
