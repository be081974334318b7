/*
 * Builds one grid cell of the music browser, showing a music file, a folder or the up-folder
 * entry. The constructor starts the cell transparent, records editMode and fills the cell through
 * LoadItem, which picks createFolder, createUpFolder or createMusic by MediaItemType. UpdateItem
 * refills a reused cell for whatever item the GridBridge now holds at the given index. Folder art
 * is layered, with an optional FolderThumbnailImage preview under TopLayerImage, while music uses
 * MainImageURL. Missing thumbnails are requested by raising "RequstThumbnail" or
 * "RequstFolderThumbnail" through EventMediator with the item's list index.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using static Tizen.NUI.BaseComponents.View;
using Tizen.TV.Service.SAF;
using MyContents.Common;

namespace MyContents.Browser
{
	internal class MusicContentThumbnailView : ThumbnailView
	{

		/// <summary>
		/// editMode is stored before LoadItem because the create methods read it for StateEnabled.
		/// Data that is not a ContentBaseModel leaves the cell empty and skips the checkbox.
		/// </summary>
		public MusicContentThumbnailView(object o, int editModeType, string type, bool editMode) : base(type)
		{
			Logger.I("MusicContentThumbnailView construction");
			base.Opacity = 0;
			
			this.editMode = editMode;
			var itemBase = o as ContentBaseModel;
			if (itemBase == null)
			{
				Logger.E("[ListView]ItemView, item is null");
				return;
			}
			
			LoadItem(itemBase);
			showCheckBox(editMode, itemBase.IsSelected);
		}

		/// <summary>
		/// Chooses the folder icon by FolderType, starting from the plain folder icon. DIR_IMAGE
		/// and DIR_NOTFOUND also add a 109x79 preview of the item's ThumbnailPath at (55, 85). Any
		/// other type is checked with IsBRAVATRAFolder; when that matches none of its three types,
		/// the plain icon stays and a folder thumbnail is requested.
		/// </summary>
		private void createFolder(ContentBaseModel itemBase)
		{
			Logger.I("Musiccontentthumbnail createFolder ");

			if (itemBase == null)
			{
				Logger.E("[MusicContentThumbnailView] createFolder itemBase is null, return");
				return;
			}

			var item = itemBase.ItemData;
			if (item == null)
			{
				Logger.E("[MusicContentThumbnailView] createFolder item is null, return");
				return;
			}

			var defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";

			// Folders show no main image; their artwork comes only from TopLayerImage and
			// FolderThumbnailImage.
			MainImageURL = "";
			MainText = item.DisplayName;
			ControlVoiceText.SetVoiceText(this, MainText);
			// Folders cannot be activated while in edit mode.
			StateEnabled = !editMode;

			Logger.E("Musiccontentthumbnail createFolder FolderType= " + item.FolderType);
			Logger.E("Musiccontentthumbnail createFolder defaultIcon =  " + defaultIcon);
			if (item.FolderType == (int)eDirType.DIR_IMAGE)
			{
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
				Logger.E("Musiccontentthumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
				TopLayerImage.SetImage(defaultIcon);

				FolderThumbnailImage.Size2D = new Size2D(109, 79);
				FolderThumbnailImage.Position = new Position(55, 85, 0);
				FolderThumbnailImage.SetImage(item.ThumbnailPath);
				Add(FolderThumbnailImage);
			}
			else if (item.FolderType == (int)eDirType.DIR_MUSIC)
			{
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
				Logger.E("Musiccontentthumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
				TopLayerImage.SetImage(defaultIcon);
			}
			else if (item.FolderType == (int)eDirType.DIR_NOCONTENT)
			{
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
				TopLayerImage.SetImage(defaultIcon);
				Logger.E("Musiccontentthumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
			}
			else if (item.FolderType == (int)eDirType.DIR_NOTFOUND)
			{
				Logger.E("Musiccontentthumbnail createFolder Addimage failed defaultIcon =  begin");
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
				FolderThumbnailImage.SetImage(item.ThumbnailPath);
				FolderThumbnailImage.Size2D = new Size2D(109, 79);
				FolderThumbnailImage.Position = new Position(55, 85, 0);
				Add(FolderThumbnailImage);
				TopLayerImage.SetImage(defaultIcon);
				Logger.E("Musiccontentthumbnail createFolder Addimage failed defaultIcon =  end");
			}
			else
			{
				int folderWithType = MyContentsUtility.GetInstance().IsBRAVATRAFolder(item.DisplayName, (LaunchParamters.GetInstance().DeviceType));
				if (folderWithType == BRAVATRAFolderType.NoPassword)
				{
                    defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
				else if (folderWithType == BRAVATRAFolderType.Password)
				{
                    defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (folderWithType == BRAVATRAFolderType.Default)
				{
                    defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
				else
				{

					TopLayerImage.SetImage(defaultIcon);
					EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
				}
			}
			// TopLayerImage is added after any preview image, which puts the icon in front of the
			// preview.
			Add(TopLayerImage);

			Logger.E("Musiccontentthumbnail createFolder Addimage  TopLayerImage =  end");

			// Null clears the information icons for folders.
			InformationIconURLArray = null;
		}

		/// <summary>
		/// The up entry always shows the fixed upper-folder icon with the item name and, like
		/// folders, is disabled in edit mode.
		/// </summary>
		private void createUpFolder(ContentBaseModel itemBase)
		{
			if (itemBase == null)
			{
				Logger.E("[MusicContentThumbnailView] createUpFolder itemBase is null, return");
				return;
			}

			var item = itemBase.ItemData;
			if (item == null)
			{
				Logger.E("[MusicContentThumbnailView] createUpFolder item is null, return");
				return;
			}

			var defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";

			MainImageURL = "";
			TopLayerImage.SetImage(defaultIcon);
			Add(TopLayerImage);
			MainText = item.DisplayName;
			ControlVoiceText.SetVoiceText(this, MainText);

			StateEnabled = !editMode;
		}

		/// <summary>
		/// Uses the cached thumbnail file when ThumbDone is set; otherwise it shows the default
		/// music icon and raises "RequstThumbnail" for this list index.
		/// </summary>
		private void createMusic(ContentBaseModel itemBase)
		{
			Logger.E("[MusicContentThumbnailView] createMusic");
			if (itemBase == null)
			{
				Logger.E("[MusicContentThumbnailView] createMusic itemBase is null, return");
				return;
			}

			// ItemData must be a ContentModel here; any other type ends the method with the cell
			// unfilled.
			var item = itemBase.ItemData as ContentModel;
			if (item == null)
			{
				Logger.E("[MusicContentThumbnailView] createMusic item is null, return");
				return;
			}
			var defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_music.png";

			if (item.ThumbDone)
			{
				defaultIcon = ThumbFolderUtil.GetTumbnailFile(item.ContentId);
			}
			else
			{
				EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
			}

			// Slot 0 is cleared first and set to the unsupported-music icon only when the item is
			// not Available.
			inforIconURLArray[0] = "";
			if (!item.Available)
			{
				inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_music.png";
			}

			InformationIconURLArray = inforIconURLArray;

			MainImageURL = defaultIcon;
			
			MainText = item.DisplayName;
			ControlVoiceText.SetVoiceText(this, MainText);
			Logger.E("[MusicContentThumbnailView] createMusic end");
		}

		/// <summary>
		/// Dispatches on MediaItemType; any type other than folder, up folder or music leaves the
		/// cell unchanged.
		/// </summary>
		public void LoadItem(object data)
		{ 
			Logger.E("[MusicContentThumbnailView] LoadItem");

			var itemBase = data as ContentBaseModel;
			if (itemBase == null)
			{
				Logger.E("[MusicContentThumbnailView] LoadItem itemBase is null, return");
				return;
			}

			var item = itemBase.ItemData;
			if (item == null)
			{
				Logger.E("[MusicContentThumbnailView] LoadItem item is null, return");
				return;
			}

			int type = item.MediaItemType;
			switch (type)
			{
				case ContentItemType.eItemFolder:
					{
						createFolder(itemBase);
						break;
					}
				case ContentItemType.eItemUpFolder:
					{
						createUpFolder(itemBase);
						break;
					}
				case ContentItemType.eItemMusic:
					{
						createMusic(itemBase);
						break;
					}
				default:
					break;


			}

		}

		/// <summary>
		/// Rebinds a reused cell to the item at itemIndex and groupIndex in the bridge. The
		/// editMode parameter shadows the field, so StateEnabled and the checkbox follow this
		/// call's value.
		/// </summary>
		public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
		{
			Logger.E("[MusicContentthumbnail] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex);
			if (bridge == null)
			{
				Logger.E("Thumbnail UpdateItem  bridge == null:");
				return;
			}

			var itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
			if(itemBase == null)
			{
				Logger.E("Thumbnail UpdateItem  itemData == null:");
				return;
			}

			// When the model's data is not loaded yet, "GetItem" is raised for this index, but the
			// cell is still drawn from whatever ItemData holds; a null ItemData ends the update.
			if (!itemBase.DataFlag)
			{
				Logger.E("MusicContentthumbnail construction item.DataFlag == false");
				EventMediator.Trigger("GetItem", itemBase.IndexInList);
			}

			var itemData = itemBase.ItemData;
			if (itemData == null)
			{
				Logger.E("Thumbnail UpdateItem  itemBase.ItemData == null:");
				return;
			}
			int type = itemData.MediaItemType;

			// Any exception is logged and swallowed. It also skips showCheckBox, so the checkbox
			// keeps its earlier state.
			try
			{
				switch (type)
				{
					case ContentItemType.eItemFolder:
						// Drops any preview left by the cell's previous item; the DIR_IMAGE and
						// DIR_NOTFOUND branches add it back with this item's thumbnail.
						Remove(FolderThumbnailImage);

						Logger.E("MusicContentThumbnail UpdateItem  eItemFolder ");
						MainImageURL = "";
						MainText = itemData.DisplayName;
						ControlVoiceText.SetVoiceText(this, MainText);

						Logger.E("MusicContentThumbnail UpdateItem  itemData.FolderType = " + itemData.FolderType);

						string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
						
						// Uses the same icon choice as createFolder, but each branch without a
						// preview also removes FolderThumbnailImage.
						if (itemData.FolderType == (int)eDirType.DIR_IMAGE)
						{
							defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";

							Logger.E("MusicContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
							Logger.E("MusicContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + itemData.ThumbnailPath);

							FolderThumbnailImage.SetImage(itemData.ThumbnailPath);

							FolderThumbnailImage.Size2D = new Size2D(109, 79);
							FolderThumbnailImage.Position = new Position(55, 85, 0);
							Add(FolderThumbnailImage);

							TopLayerImage.SetImage(defaultIcon);
						}
						else if (itemData.FolderType == (int)eDirType.DIR_MUSIC)
						{
							defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
							Logger.E("MusicContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
							TopLayerImage.SetImage(defaultIcon);
							Remove(FolderThumbnailImage);
						}
						else if (itemData.FolderType == (int)eDirType.DIR_NOCONTENT)
						{
							defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
							TopLayerImage.SetImage(defaultIcon);
							Logger.E("MusicContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
							Remove(FolderThumbnailImage);
						}
						else if (itemData.FolderType == (int)eDirType.DIR_NOTFOUND)
						{
							Remove(FolderThumbnailImage);
							defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";

							Logger.E("MusicContentThumbnai createFolder Addimage failed   itemData.ThumbnailPath =  " + itemData.ThumbnailPath);
							FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
							FolderThumbnailImage.Size2D = new Size2D(109, 79);
							FolderThumbnailImage.Position = new Position(55, 85, 0);
							Add(FolderThumbnailImage);

							TopLayerImage.SetImage(defaultIcon);
						}
						else
						{
							int folderWithType = MyContentsUtility.GetInstance().IsBRAVATRAFolder(itemData.DisplayName, (LaunchParamters.GetInstance().DeviceType));
							if (folderWithType == BRAVATRAFolderType.NoPassword)
							{
                                defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                                TopLayerImage.SetImage(defaultIcon);
							}
							else if (folderWithType == BRAVATRAFolderType.Password)
							{
                                defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                                TopLayerImage.SetImage(defaultIcon);
							}
                            else if (folderWithType == BRAVATRAFolderType.Default)
							{
                                defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                                TopLayerImage.SetImage(defaultIcon);
							}
							else
							{
								TopLayerImage.SetImage(defaultIcon);
								EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
							}
						}
						// RaiseToTop keeps the icon in front of the re-added preview, whatever
						// order the children ended up in.
						Add(TopLayerImage);
						TopLayerImage.RaiseToTop();

						StateEnabled = !editMode;
						InformationIconURLArray = null;

						break;
					case ContentItemType.eItemUpFolder:
						// Both layered images are removed before the up-folder icon is set and
						// TopLayerImage is added back.
						Remove(TopLayerImage);
						Remove(FolderThumbnailImage);
						MainImageURL = "";
						this.TopLayerImage.SetImage(ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png");
						Add(TopLayerImage);
						MainText = itemData.DisplayName;
						ControlVoiceText.SetVoiceText(this, MainText);

						StateEnabled = !editMode;

						// Assigning the array with slot 0 cleared stops a reused cell from showing
						// a previous item's unsupported mark.
						inforIconURLArray[0] = "";
						InformationIconURLArray = inforIconURLArray;
						break;
					case ContentItemType.eItemMusic:
						Remove(TopLayerImage);
						Remove(FolderThumbnailImage);
						// Music cells stay enabled even in edit mode, unlike folders and the up
						// entry.
						StateEnabled = true;
						
						// Without a finished thumbnail, the default music icon is shown and a
						// thumbnail is requested for this list index.
						if (itemData.ThumbDone)
						{
							MainImageURL = ThumbFolderUtil.GetTumbnailFile(itemData.ContentId);
						}
						else
						{
							MainImageURL = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_music.png";
							EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
						}


						inforIconURLArray[0] = "";
						if (!itemData.Available)
						{
							inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_music.png";
						}

						InformationIconURLArray = inforIconURLArray;

						MainText = itemData.DisplayName;
						ControlVoiceText.SetVoiceText(this, MainText);

						break;
					default:
						break;
				}
				Logger.E(" Thumbnail UpdateItem  itemData ThumbnailPath:" + itemData.ThumbnailPath);
				// The checkbox reflects this call's editMode and the item's IsSelected.
				showCheckBox(editMode, itemBase.IsSelected);
			}
			catch (Exception e)
			{
				Logger.E(" Thumbnail UpdateItem  error: " + e.Message);
			}
		}
	}
}
