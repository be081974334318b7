/*
 * Turns the picture back to normal or off through SealTune. When Utility reports a BD device, it
 * only logs the call and does nothing else.
 */
using Tizen.TV.Service.Seal;
namespace org.tizen.musicplayer
{
	public class SealStaticApi
	{
		public static void SetPictureNormal()
        {
            if (mycontents.Utility.GetInstance().IsBdDevice())
            {
                Logger.E("SetPictureNormal is bd device , return");
            }
            else
            {
                SealTune.SetPictureNormal();
            }
		}

		public static void SetPictureOff()
        {
            if (mycontents.Utility.GetInstance().IsBdDevice())
            {
                Logger.E("SetPictureOff is bd device , return");
            }
            else
            {
                SealTune.SetPictureOff();
            }
		}

	}
}
