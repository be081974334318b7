/*
 * DMR stop notice with integer codes for play state and stop reason.
 */
using System;

namespace MyContents.Musicplayer
{
	public struct DmrNotifyStopParam
	{
		public String dmrPairId;
		public String name;
		public int playingState;
		public int stoppedReason;
	}
}
