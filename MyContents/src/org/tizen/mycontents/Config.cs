/*
 * Holds compile-time application constants: version strings, the application identifier, and a
 * zero-valued log setting.
 */
namespace org.tizen.mycontents
{
    public static class Config
    {
        //app info
        public const string offical_version = "18.04261";
        public const string app_version = "18.04261 - 201804261116";
        public const string app_id = "com.quavilor.tv.mycontents";

        //for log
        public const int ALL = 0;
    }
}
