namespace Tizen.TV.Network.Curl
{
    /// <summary>
    /// The List of enum CurlError
    /// </summary>
    public enum CurlError
    {
        /// <summary>
        /// Core API
        /// </summary>
        None                = 0,
        /// <summary>
        /// These are negated errno values, as the trailing comments name. None is the only
        /// non-negative member. The wrappers report every negative result as NotInitialized.
        /// </summary>
        InvalidParameter    = -22,    // EINVAL
        Cancelled           = -125,   // ECANCELED
        NoData              = -61,    // ENODATA
        /// <summary>
        /// Common API errors
        /// </summary>
        OutOfMemory         = -12,    // ENOMEM
        PermissionDenied    = -13,    // EACCES
        ResourceBusy        = -16,    // EBUSY
        QuotaExceeded       = -122,   // EDQUOT
        /// <summary>
        /// TimedOut and NotSupported don't follow the errno pattern. Keep them clear of any negated
        /// errno so codes stay unambiguous.
        /// </summary>
        TimedOut            = -1073741823,
        NowInProgress       = -115,   // EINPROGRESS
        NotSupported        = -1073741822,
        /// <summary>
        /// Curl related error
        /// </summary>
        NotInitialized      = -29359871,    //!< Library is not completely initialized at the time of request

    }

    /// <summary>
    /// The List of enum CurlHeaderOptions
    /// </summary>
    public enum CurlHeaderOptions
    {
        /// <summary>
        /// HTTP Header Options
        /// </summary>
        NO_ID                      = 0,     ///< Dummy option, used to determine extent of HTTP Headers 
        /// <summary>
        /// Valid options lie strictly between NO_ID and InvalidHeader, here 1 through 15. A new
        /// option takes the next value below InvalidHeader, and InvalidHeader moves up by one.
        /// </summary>
        DUID                       = 1,     ///< Device UID 
        PSID                       = 2,     ///< Plat Tizen UID 
        AToken                     = 3,     ///< Anonymous Token used by Plat for Tizen MI 
        LocalTime                  = 4,     ///< UTC Offset and Timezone 
        UserToken                  = 5,     ///< User Token used by Plat for Tizen MI 
        SmartTVClient              = 6,     ///< Sequence ID for Client 
        ModelName                  = 7,     ///< Model Name 
        LocalSet                   = 8,     ///< Language and Region at the time of the request 
        CountryCode                = 9,     ///< Country Code 
        Version                    = 10,    ///< TV Platform Version 
        Firmcode                   = 11,    ///< Firmware Platform Version 
        ModelID                    = 12,    ///< Model ID 
        InfoLinkFirmcode           = 13,    ///< InfoLink Specific Firmware Platform 
        ProductType                = 14,    ///< Product Type 
        Firmware                   = 15,    ///< Current or Active Firmware Version 
        InvalidHeader              = 16,    ///< Invalid option value, used to determine bound value of options (Always put at the end of option list) 
    }
}
