namespace Tizen.TV.Service.Seal
{
    /**
     * @brief This class for AVInfo API
     * 
     *  
     * @since_tizen 5.0
     */
    public class SEALAVInfo
    {
        /**
         * @brief This is to set the screen mode of wide TV
         * 
         * @param[in] desktopId : display number set to dt_num in AV service for general users
         * @param[in] screenMode 
         * @since_tizen 5.0
         * @platform TV
         */
        public static string SetWideScreenMode( int desktopId,  int screenMode)
        {
            SealLogger.D("SEALAVInfo - SetWideScreenMode");
            // The service dispatches on this module and function name pair, so both strings must
            // match its names exactly, including the lower-case first letter of the function.
            CommandObject obj = new CommandObject();
            obj.SetModule("AVInfo");
            obj.SetFunction("setWideScreenMode");
            obj.AddParameters("desktopId", desktopId);
            obj.AddParameters("screenMode", screenMode);

            // Blocks until the service replies; the raw reply text is returned unparsed, so
            // callers must interpret it themselves.
            string retVal =  WebsocketConnection.SendSync(obj.GetCommand());
            SealLogger.D("SEALAVInfo - SetWideScreenMode = " + retVal);
            return retVal;
        }

        /**
         * @brief This is to get DTV dolby digital comp mode.
         * 
         * @return A string value
         * @since_tizen 5.0
         * @platform TV
         */
        public static string GetDolbyDigitalCompMode()
        {
            SealLogger.D("SEALAVInfo - GetDolbyDigitalCompMode");
            CommandObject obj = new CommandObject();
            obj.SetModule("AVInfo");
            // This command carries no parameters; only the module and function name are sent.
            obj.SetFunction("getDolbyDigitalCompMode");
            
            string retVal =  WebsocketConnection.SendSync(obj.GetCommand());
            SealLogger.D("SEALAVInfo - GetDolbyDigitalCompMode = " + retVal);
            return retVal;
        }
        /**
         * @brief This function returns the result whether the target supports HDR.
         *
         * @return A string value
         * @since_tizen 5.0
         * @platform TV
         */
         public static string IsHdrTvSupport()
         {
           SealLogger.D("SEALAVInfo - IsHdrTvSupport");
           CommandObject obj = new CommandObject();
           obj.SetModule("AVInfo");
           obj.SetFunction("isHdrTvSupport");

           // The reply is returned as text rather than a bool, so callers must parse it to decide
           // whether HDR is supported.
           string retVal = WebsocketConnection.SendSync(obj.GetCommand());
           SealLogger.D("SEALAVInfo - IsHdrTvSupport = " + retVal);
           return retVal;
         }
    }
}
