/*
 * Builds the UI JSON for the music-ID result item from the shared detection state. When a result
 * exists, from a fresh detection or the last stored one, the title and result URL are used. The
 * URL fills both the focused and unfocused icon, and contain_data is "true". Otherwise the item
 * type depends on network connectivity and contain_data is "false".
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	internal sealed class MusicIDItemElement : Element
	{
		public MusicIDItemElement(Component parent) : base(parent)
		{
			Logger.Error("Create MusicIDItemElement");
		}

		public override void Update()
		{
			this.UIJson = UIData();
		}

		private string UIData()
		{
			Logger.Error("MusicIDItemElement UIData");
			ResourceMusicIDItemData itemData = null;

			if (ShazamDataManager.Instance.DetectState == ShazamDetectState.DetectedWithData || ShazamDataManager.Instance.DetectState == ShazamDetectState.GetLastDetectWithData)
			{
				itemData = new ResourceMusicIDItemData(ResourceMusicIDItemData.MUSICID_ITEM_TYPE_NONE);
				itemData.title= ShazamDataManager.Instance.ResultModel.Title;
				itemData.focused_icon = ShazamDataManager.Instance.ResultModel.Url;
				itemData.unfocused_icon = ShazamDataManager.Instance.ResultModel.Url;
				// A string, not a boolean, is stored in the extension.
				itemData.extension.contain_data = "true";
			}
			else
			{
				// Example: DetectedNoData with the network up gives DETECTING_FAIL, and with the
				// network down gives DETECTING_NETWORK_ERROR.
				bool isNetwork = NetworkUtil.FlagNetworkConnected();
				if (isNetwork)
				{
					itemData = new ResourceMusicIDItemData(ResourceMusicIDItemData.MUSICID_ITEM_TYPE_DETECTING_FAIL);
				}
				else
				{
					itemData = new ResourceMusicIDItemData(ResourceMusicIDItemData.MUSICID_ITEM_TYPE_DETECTING_NETWORK_ERROR);
				}
				itemData.extension.contain_data = "false";
			}
			string res = JsonConvert.SerializeObject(itemData);
			Logger.Error(res);
			return JsonConvert.SerializeObject(itemData);
		}

	}
}
