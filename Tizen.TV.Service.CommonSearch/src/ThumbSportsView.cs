/*
 * Builds a sports search-result tile around one image item. The constructor passes its data to
 * LoadItem, which builds the item only when the data is a SportsModel. UnloadItem detaches and
 * disposes the item. UpdateItem recreates it from bridge data when it is missing, then rewrites
 * the image, title and subtitle. FocusChange toggles the focus state and icon opacity, and a
 * failed thumbnail load swaps in the default show icon.
 */
namespace Tizen.TV.Service.CommonSearch
{
	/// <summary>
	/// Sports result tile: like the show tile but without a season, plus a sports category icon
	/// whose opacity tracks focus.
	/// </summary>
	internal class ThumbSportsView:Tizen.TV.NUI.Control
	{
		/// <summary>
		/// Stays null when the constructor gets non-SportsModel data, and again after UnloadItem,
		/// until UpdateItem rebuilds it.
		/// </summary>
		private Tizen.TV.NUI.ImageItem imageItem = null;

		public ThumbSportsView(object data):base()
		{
			LoadItem(data);
		}

		public void UnloadItem()
		{
			if(imageItem != null)
			{
				// Unsubscribing before Dispose keeps a pending loading event from reaching a
				// disposed item.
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
			// GetData takes the item index first, then the group index. Data of any other type
			// leaves the tile as it is.
			SportsModel itemData = bridge.GetData(itemIndex, groupIndex) as SportsModel;
			if(itemData == null)
			{
				SearchLogger.Log("-----itemData == null");
				return ;
			}
			if(imageItem == null)
			{
				// Rebuilds the item with the same style, sports icon, width and 0.6 opacity that
				// LoadItem uses, so a reloaded tile looks unchanged.
				imageItem = new Tizen.TV.NUI.ImageItem("C_ImageItem_WhiteMultiline03")
				{
					Size2D = new Tizen.NUI.Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
					Position = new Tizen.NUI.Position(0.0f, 0.0f, 0.0f),
					SubIconURL = ResourceManager.ICON_SPORTS,
					SubIconWidth = CommonDefine.RESULT_LIST_LOGO_W,
					SubIconOpacity = 0.6f
				};
				Add(imageItem);
			}

			// Reset the URL so a recycled tile without an image path shows no stale thumbnail.
			imageItem.MainImageURL = "";
			if(itemData.imagePath != null && itemData.imagePath.Length > 0)
			{
				// Only a non-empty image path is resolved through GetImageForLock.
				imageItem.MainImageURL = itemData.GetImageForLock(itemData);
			}
			imageItem.MainText = itemData.title;
			imageItem.SubText1 = itemData.subTitle;
			
			SearchLogger.Log("-----MainText["+itemData.title+"], SubText1["+itemData.subTitle+"]");
		}

		public void FocusChange(Tizen.TV.NUI.LinearBridge bridge, int groupIndex, int itemIndex, bool FlagFocused)
		{
			if(bridge == null)
			{
				SearchLogger.Log("-----bridge == null");
				return ;
			}
			// The tile was never built or has been unloaded, so there is nothing to focus.
			if(imageItem == null)
			{
				SearchLogger.Log("-----imageItem == null");
				return ;
			}
			// Opacity pairs with focus: 0.9 focused, 0.6 unfocused, matching the 0.6 set at
			// creation.
			if(FlagFocused)
			{
				imageItem.StateFocused = true;
				imageItem.SubIconOpacity = 0.9f;
			}
			else
			{
				imageItem.StateFocused = false;
				imageItem.SubIconOpacity = 0.6f;
			}
		}

		private void LoadItem(object data)
		{
			SportsModel itemData = data as SportsModel;
			if(itemData == null)
			{
				SearchLogger.Log("-----itemData == null, return !!! ");
				return ;
			}

			// Sets every field at creation, including the starting 0.6 icon opacity.
			imageItem = new Tizen.TV.NUI.ImageItem("C_ImageItem_WhiteMultiline03")
			{
				Size2D = new Tizen.NUI.Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
				Position = new Tizen.NUI.Position(0.0f, 0.0f, 0.0f),
				MainImageURL = itemData.GetImageForLock(itemData),
				MainText = itemData.title,
				SubText1 = itemData.subTitle,
				SubIconURL = ResourceManager.ICON_SPORTS,
				SubIconWidth = CommonDefine.RESULT_LIST_LOGO_W,
				SubIconOpacity = 0.6f
			};
			// Paired with the removal in UnloadItem.
			imageItem.MainImageLoadingStatusChangedEvent += MainImageLoadingStatusChangedEvent;

			Add(imageItem);
		}

		private void MainImageLoadingStatusChangedEvent(object sender, Tizen.TV.NUI.ImageItem.MainImageLoadingStatusChangedEventArgs e)
		{
			var type = e.LoadingStatusType;
			// Reads imageItem, so this relies on the handler being detached before the item is
			// cleared.
			SearchLogger.I($"loading status type ===== {type}, item's title ===== {imageItem.MainText}");
			// Any failed thumbnail falls back to the default show icon.
			if (type == Tizen.NUI.BaseComponents.ImageView.LoadingStatusType.Failed)
			{
				imageItem.MainImageURL = ResourceManager.ICON_DEFAULT_TVSHOW;
			}
		}
	}
}
