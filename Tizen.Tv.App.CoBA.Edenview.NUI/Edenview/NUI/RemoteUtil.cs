/*
 * Keeps, in a static property, the type of remote that sent the last input, IR until anything sets
 * it; a remote name beginning with "Smart" counts as Bluetooth and any other name as IR.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class RemoteUtil
    {
        public static RemoteType LastInputRemoteType { get; set; } = RemoteType.IR;

        public static void SetLastInputRemoteType(string remoteName)
        {
            // StartsWith with a single string argument uses culture-sensitive comparison, and a
            // null remoteName throws here.
            if (remoteName.StartsWith("Smart"))
            {
                LastInputRemoteType = RemoteType.Bluetooth;
            }
            else
            {
                LastInputRemoteType = RemoteType.IR;
            }
            FSLogger.Debug($"Remote type for {remoteName} is {LastInputRemoteType}");
        }
    }
}
