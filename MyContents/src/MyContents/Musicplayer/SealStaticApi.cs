/*
 * Static helpers switch the TV picture to normal or off through SealTune, and each call first asks
 * the shared MyContentsUtility instance whether the device is BD.
 */
using Logger = MyContents.Common.Logger;
using LitJson;
using Tizen.TV.Logger;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using MyContents.Common;

namespace MyContents.Musicplayer
{
    public class SealStaticApi
    {
        /// <summary>
        /// Picture control is skipped on BD devices and both methods only log there.
        /// </summary>
        public static void SetPictureNormal()
        {
            if (MyContentsUtility.GetInstance().IsBdDevice())
            {
                Logger.E("SetPictureNormal is bd device , return");
            }
 else  SealTune.SetPictureNormal();
        }

        /// <summary>
        /// Mirrors SetPictureNormal and shares no state with it in this class, so the two can be
        /// called in either order.
        /// </summary>
        public static void SetPictureOff()
        {
            if (MyContentsUtility.GetInstance().IsBdDevice())
            {
                Logger.E("SetPictureOff is bd device , return");
            }
 else  SealTune.SetPictureOff();
        }
    }
}
