/*
 * Records which kind of remote sent the last input, judged by the remote's name: names beginning
 * with "Smart" count as Bluetooth, and all others as IR.
 */
using System;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class RemoteUtil
    {
        /// <summary>
        /// Stays IR until SetLastInputRemoteType is first called.
        /// </summary>
        public static ERemoteType LastInputRemoteType { get; set; } = ERemoteType.IR;

        public static void SetLastInputRemoteType(string remoteName)
        {
            if (remoteName.StartsWith("Smart"))
            {
                RemoteUtil.LastInputRemoteType = ERemoteType.Bluetooth;
            } 
            else
            {
                RemoteUtil.LastInputRemoteType = ERemoteType.IR;
            }

            Logger.Debug($"Remote type for {remoteName} is {LastInputRemoteType}");
        }
    }
}
