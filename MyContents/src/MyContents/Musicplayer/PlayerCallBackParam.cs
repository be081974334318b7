/*
 * Player callback record that holds the id, request and response as strings.
 */
using System;

namespace MyContents.Musicplayer
{
	public struct PlayerCallBackParam
	{
		public String id;
		public String req;
		public String rsp;
	}
}
