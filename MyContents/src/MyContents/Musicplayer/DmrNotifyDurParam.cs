/*
 * DMR notice carrying the pair id, item name and item duration.
 */
using System;

namespace MyContents.Musicplayer
{
	public struct DmrNotifyDurParam
	{
		public String dmrPairId;
		public String name;
		public int itemDuration;
	}
}
