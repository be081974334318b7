namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// CoBA's shared constants.
    /// </summary>
    public static class CoBADefine
    {
        /// <summary>
        /// The states the hotplug detection of an external device reports through the hotplug status key (the
        /// values FirstScreen's EIntHotplugEvent gives them).
        /// </summary>
        public enum ExternalDeviceHotplugStates
        {
            None = 0,
            PluggedIn = 1,
            Detecting = 2,
            DetectSucceed = 3,
            DetectFail = 4,
        }
    }
}
