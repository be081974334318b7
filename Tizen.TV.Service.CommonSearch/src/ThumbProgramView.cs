/*
 * Shows one program search result as a single image tile with title, subtitle and season text. The
 * constructor fills the tile from a ProgramModel through LoadItem, and UpdateItem later refills
 * the same view from the bridge's data at a given group and item index, creating the tile if none
 * exists. FocusChange only flips the tile's focused state. UnloadItem detaches the load-status
 * handler, then removes and disposes the tile, so a later UpdateItem builds a new one. When the
 * main image fails to load, the handler swaps in the default TV show icon.
 */
namespace Tizen.TV.Service.CommonSearch
{
	internal class ThumbProgramView:Tizen.TV.NUI.Control
	{
		/// <summary>
		/// Null until LoadItem or UpdateItem builds it, and null again after UnloadItem; every
		/// public method either checks it or recreates it.
		/// </summary>
		private Tizen.TV.NUI.ImageItem imageItem = null;

		public ThumbProgramView(object data):base()
		{
			LoadItem(data);
		}

		public void UnloadItem()
		{
			if(imageItem != null)
			{
				imageItem.MainImageLoadingStatusChangedEvent -= MainImageLoadingStatusChangedEvent;
				Remove(imageItem);
				imageItem.Dispose();
				imageItem = null;
			}
		}

		public void UpdateItem(Tizen.TV.NUI.LinearBridge bridge, int groupIndex, int itemIndex)
		{
			if(bridge == null)
			{
				SearchLogger.Log("-----bridge == null");
				return ;
			}
			ProgramModel itemData = bridge.GetData(itemIndex, groupIndex) as ProgramModel;
			if(itemData == null)
			{
				SearchLogger.Log("-----itemData == null");
				return ;
			}
			if(imageItem == null)
			{
				imageItem = new Tizen.TV.NUI.ImageItem("C_ImageItem_WhiteMultiline02")
				{
					Size2D = new Tizen.NUI.Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
					Position = new Tizen.NUI.Position(0.0f, 0.0f, 0.0f)
				};
				Add(imageItem);
			}

			// Cleared first so that a tile reused for an item with no image path does not keep the
			// previous item's picture.
			imageItem.MainImageURL = "";
			if(itemData.imagePath != null && itemData.imagePath.Length > 0)
			{
				imageItem.MainImageURL = itemData.GetImageForLock(itemData);
			}
			imageItem.MainText = itemData.title;
			imageItem.SubText1 = itemData.subTitle;
			imageItem.SubText2 = itemData.seasonNumber;
			
			SearchLogger.Log("-----MainText["+itemData.title+"], SubText2[" + itemData.seasonNumber + "], SubText1["+itemData.subTitle+"]");
		}

		public void FocusChange(Tizen.TV.NUI.LinearBridge bridge, int groupIndex, int itemIndex, bool FlagFocused)
		{
			if(bridge == null)
			{
				SearchLogger.Log("-----bridge == null");
				return ;
			}
			// imageItem is null if LoadItem got non-ProgramModel data and UpdateItem never ran, or
			// after UnloadItem.
			if(imageItem == null)
			{
				SearchLogger.Log("-----imageItem == null");
				return ;
			}
			if(FlagFocused)
			{
				imageItem.StateFocused = true;
			}
			else
			{
				imageItem.StateFocused = false;
			}
		}

		private void LoadItem(object data)
		{
			ProgramModel itemData = data as ProgramModel;
			if(itemData == null)
			{
				SearchLogger.Log("-----itemData == null, return !!! ");
				return ;
			}

			// Tiles built here get the load-status handler, while the tile UpdateItem builds is
			// not subscribed.
			imageItem = new Tizen.TV.NUI.ImageItem("C_ImageItem_WhiteMultiline01")
			{
				Size2D = new Tizen.NUI.Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
				Position = new Tizen.NUI.Position(0.0f, 0.0f, 0.0f),
				MainImageURL = itemData.GetImageForLock(itemData),
				MainText = itemData.title,
				SubText1 = itemData.subTitle
			};
			imageItem.MainImageLoadingStatusChangedEvent += MainImageLoadingStatusChangedEvent;

			// SubText2 is set only for a non-empty season number and is otherwise left unset.
			if(itemData.seasonNumber != null && itemData.seasonNumber.Length>0)
			{
				imageItem.SubText2 = itemData.seasonNumber;
			}

			Add(imageItem);
		}

		private void MainImageLoadingStatusChangedEvent(object sender, Tizen.TV.NUI.ImageItem.MainImageLoadingStatusChangedEventArgs e)
		{
			var type = e.LoadingStatusType;
			SearchLogger.I($"loading status type ===== {type}, item's title ===== {imageItem.MainText}");
			if (type == Tizen.NUI.BaseComponents.ImageView.LoadingStatusType.Failed)
			{
				imageItem.MainImageURL = ResourceManager.ICON_DEFAULT_TVSHOW;
			}
		}
	}
}
