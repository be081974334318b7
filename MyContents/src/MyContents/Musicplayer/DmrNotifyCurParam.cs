/*
 * DMR current-position notice; string and String name the same type.
 */
using System;

namespace MyContents.Musicplayer
{
	public struct DmrNotifyCurParam
	{
        public string dmrPairId;
        public String name;
        public int timePosition;
    }
}
