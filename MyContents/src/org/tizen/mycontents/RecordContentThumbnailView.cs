/*
 * Shows one tile of the recordings grid, drawn as a folder, an up-folder entry or a recorded
 * program depending on the item's MediaItemType. The constructor fills the tile once through
 * LoadItem, which hands off to createFolder, createUpFolder or createRecord. UpdateItem makes the
 * same choices again when the grid reuses the tile for another item, after first removing the
 * overlay images placed for the previous one. Missing data is not loaded here: the tile raises
 * "RequstThumbnail", "RequstFolderThumbnail" or "GetItem" through EventMediator with the item's
 * IndexInList, and repaints on a later update.
 */
using Tizen;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Binding;
using Tizen.TV.Log;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Settings;
using Tizen.TV.NUI.Component;
using System;
using LitJson;

namespace org.tizen.mycontents
{
	internal class RecordContentThumbnailView : ThumbnailView
	{
		/// <summary>
		/// The tile starts fully transparent. editMode and editModeType are stored before LoadItem
		/// runs because the create methods read them. If the object is not a ContentBaseModel, the
		/// tile stays empty and no checkbox state is set.
		/// </summary>
		public RecordContentThumbnailView(object o, int editModeType, bool editMode) : base("C_ImageItem_WhiteSingleline01")
		{
			Logger.I("RecordContentThumbnailView construction");
			Opacity = 0;
			this.editMode = editMode;
			this.editModeType = editModeType;
			ContentBaseModel item = o as ContentBaseModel;
			if (item == null)
			{
				Logger.E("[ListView]ItemView, item is null");
				return;
			}
			LoadItem(item);
			showCheckBox(editMode, item.IsSelected);
		}

		void createFolder(ContentBaseModel itemBase)
		{
			Logger.E("Recordcontentthumbnail createFolder ");
			if (itemBase == null)
			{
				Logger.E("[RecordContentThumbnailView] createFolder itemBase is null, return");
				return;
			}
			ContentModel itemData = itemBase.ItemData;
			if (itemData == null)
			{
				Logger.E("[RecordContentThumbnailView] createFolder item is null, return");
				return;
			}
			// This plain folder icon is only the fallback, used when FolderType is none of 0, 1, 2
			// or -1.
			string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
			// The main image is cleared because folder artwork is drawn by the TopLayerImage
			// overlay and not by the tile's main image.
			MainImageURL="";
			MainText = itemData.DisplayName;
			ControlVoiceText.SetVoiceText(this, MainText);
			StateEnabled = !editMode;

			Logger.E("Recordcontentthumbnail createFolder FolderType= " + itemData.FolderType);
			Logger.E("Recordcontentthumbnail createFolder defaultIcon =  " + defaultIcon);

			// FolderType 0 and -1 both draw the item's ThumbnailPath as a 109x79 inset at (55,85)
			// under the preview frame, while 1 and 2 show only a fixed icon. Any other value falls
			// to the last branch, which shows the plain icon and asks for the folder thumbnail.
			// For example, FolderType 7 shows mc_folder.png and triggers RequstFolderThumbnail for
			// this IndexInList.
			if(itemData.FolderType == 0)
			{
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
				Logger.E("Recordcontentthumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
				TopLayerImage.SetImage(defaultIcon);
				FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
				FolderThumbnailImage.Size2D = new Size2D(109, 79);
				FolderThumbnailImage.Position = new Position(55, 85, 0);
				Add(FolderThumbnailImage);
			}
			else if(itemData.FolderType == 1)
			{
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
				Logger.E("Recordcontentthumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
				TopLayerImage.SetImage(defaultIcon);
			}
			else if(itemData.FolderType == 2)
			{
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
				TopLayerImage.SetImage(defaultIcon);
				Logger.E("Recordcontentthumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
			}
			else if(itemData.FolderType == -1)
			{
				Logger.E("Recordcontentthumbnail createFolder Addimage failed defaultIcon =  begin");
				Logger.E("Recordcontentthumbnail createFolder FolderType= " + itemData.FolderType);
				defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
				FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
				FolderThumbnailImage.Size2D = new Size2D(109, 79);
				FolderThumbnailImage.Position = new Position(55, 85, 0);
				Add(FolderThumbnailImage);
				TopLayerImage.SetImage(defaultIcon);
				Logger.E("Recordcontentthumbnail createFolder Addimage failed defaultIcon =  end");
			}
			else
			{
				TopLayerImage.SetImage(defaultIcon);
				EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
			}
			// TopLayerImage is added after FolderThumbnailImage, so the frame sits above the inset
			// in child order.
			Add(TopLayerImage);
			Logger.E("Recordcontentthumbnail createFolder Addimage  TopLayerImage =  end");

			// With a null array, folders show no information icon.
			InformationIconURLArray = null;
		}

		void createUpFolder(ContentBaseModel itemBase)
		{
			if (itemBase == null)
			{
				Logger.E("[RecordContentThumbnailView] createUpFolder itemBase is null, return");
				return;
			}
			ContentModel item = itemBase.ItemData;
			string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";
			MainImageURL="";
			TopLayerImage.SetImage(defaultIcon);
			Add(TopLayerImage);
			// When ItemData is null, the up-folder icon is still shown, but MainText keeps
			// whatever value it already had.
			if (item != null)
			{
				MainText = item.DisplayName;
				Logger.E("[RecordContentThumbnailView] createUpFolder item is not null, this.MainText: " + MainText);
			}
			ControlVoiceText.SetVoiceText(this, MainText);
			StateEnabled = !editMode;
			// Slot 0 is blanked so that no information icon appears on the up-folder entry.
			inforIconURLArray[0] = "";
			InformationIconURLArray = inforIconURLArray;
		}

		void createRecord(ContentBaseModel itemBase)
		{
			Logger.E("RecordContentThumbnailView  createRecord");
			if (itemBase == null)
			{
				Logger.E("[RecordContentThumbnailView] createRecord itemBase is null, return");
				return;
			}
			ContentModel item = itemBase.ItemData;
			if (item == null)
			{
				Logger.E("[RecordContentThumbnailView] createRecord item is null, return");
				return;
			}
			string thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
			// editModeType 1 disables every record tile. editModeType 2 disables only recordings
			// still in progress, which is handled further down.
			if (editModeType == 1)
			{
				StateEnabled = false;
			}
			else
			{
				StateEnabled = true;
			} 
			 // This picks the information icon: the unsupported icon wins over the incomplete
			 // icon. The check uses IsCIThumb==2, while the thumbnail check below uses
			 // IsCIThumb>0. So an item with IsCIThumb 1 gets the default video image but no
			 // unsupported icon.
			 if(!item.Available || !item.IsLocalRecord || item.IsCIThumb==2 || item.IsExpiredRecord)
			{
				Logger.E("[RecordContentThumbnailView@createRecord] item.Available = " + item.Available.ToString()+ "item.IsLocalRecord = " + item.IsLocalRecord.ToString());
				Logger.E("[RecordContentThumbnailView@createRecord] item.IsExpiredRecord = " + item.IsExpiredRecord.ToString());
				inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
			}
			else if((item.IncompleteReason.Equals(IncompleteReasonEnum.InsufficientMemory))||
				(item.IncompleteReason.Equals(IncompleteReasonEnum.WeakNoSignal))||
				(item.IncompleteReason.Equals(IncompleteReasonEnum.LackOfAvailableScrambleResource)))
			{
				Logger.E("[RecordContentThumbnailView@createRecord]item.IncompleteReason = "+item.IncompleteReason);
				inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_thumbnailinfo_incomplete.png";
			}
			// A finished thumbnail uses its stored path. Otherwise the default video image stays
			// and a thumbnail request is raised, so the tile is repainted on a later UpdateItem.
			if (item.ThumbDone)
			{
				thumb = item.ThumbnailPath;
			}
			else
			{
				EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
			}
			// These overrides run after the ThumbDone choice and take precedence in this order:
			// default video, blocked, audio-only. A locked record therefore shows the blocked
			// image even when its thumbnail is done.
			if(!item.Available || !item.IsLocalRecord || item.IsCIThumb>0 || item.IsExpiredRecord)
			{
				thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
			}
			else if (item.IsLocked)
			{
				thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_blocked_content.png";
			}
			else if (item.IsAudioOnly)
			{
				thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_audio_record.png";
			}
			// A recording in progress gets the small recording badge as its sub-image. In edit
			// mode type 2 it also cannot be selected.
			if (item.IsRecording)
			{
				if (editModeType == 2)
				{
					StateEnabled = false;
				}
				SubImageURL = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_recording.png";
			}
			else
			{
				SubImageURL = null;
			}
			InformationIconURLArray = inforIconURLArray;
			MainImageURL = thumb;
			MainText = item.DisplayName;
			ControlVoiceText.SetVoiceText(this, MainText);
		}

		/// <summary>
		/// Only Folder, UPFolder and Record media types are drawn; any other type leaves the tile
		/// unchanged.
		/// </summary>
		public void LoadItem(object data)
		{
			ContentBaseModel itemBase = data as ContentBaseModel;
			if (itemBase == null)
			{
				Logger.E("[RecordContentThumbnailView] LoadItem itemBase is null, return");
				return;
			}
			ContentModel itemData = itemBase.ItemData;
			if (itemData == null)
			{
				Logger.E("[RecordContentThumbnailView] LoadItem item is null, return");
				return;
			}
			int mediaType = itemData.MediaItemType;
			if ((int)MediaItemType.Folder == mediaType)
			{
				createFolder(itemBase);
			}
			else if ((int)MediaItemType.UPFolder == mediaType)
			{
				createUpFolder(itemBase);
			}
			else if ((int)MediaItemType.Record == mediaType)
			{
				createRecord(itemBase);
			}
		}

		/// <summary>
		/// Repaints a reused tile with the item at (itemIndex, groupIndex) from the bridge. It
		/// repeats the create methods' rules but resets the state carried over from the previous
		/// item.
		/// </summary>
		public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
		{
			Logger.E("[RecordContentThumbnailView] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex);
			if (bridge == null)
			{
				Logger.E("Thumbnail UpdateItem  bridge == null:");
				return;
			}
			ContentBaseModel itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
			if (itemBase == null)
			{
				Logger.E("Thumbnail UpdateItem  itemData == null:");
				return;
			}
			// When the item's data is not filled yet, the tile asks for it by list index and still
			// goes on to draw with the current ItemData.
			if (itemBase.DataFlag == false)
			{
				Logger.E("AllContentThumbnailView construction item.DataFlag == false");
				EventMediator.Trigger("GetItem",itemBase.IndexInList);
			}
			ContentModel model = itemBase.ItemData;
			int mediaType = model.MediaItemType;


			// Any exception inside is only logged, which can leave the tile partly updated and the
			// checkbox state not refreshed.
			try
			{
				if ((int)MediaItemType.Folder == mediaType)
				{
					// Both overlays are removed first, so each branch re-adds only what the
					// current item needs and no folder layers are left on a tile now showing
					// something else.
					Remove(TopLayerImage);
					Remove(FolderThumbnailImage);
					Logger.E("RecorderContentThumbnail UpdateItem  eItemFolder ");
					MainImageURL = "";
					MainText = model.DisplayName;
					ControlVoiceText.SetVoiceText(this, MainText);
					Logger.E("PhotoContentThumbnail UpdateItem  itemData.FolderType = " + model.FolderType);
					string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
					if (model.FolderType == 0)
					{
						defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";

						Logger.E("RecorderContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
						Logger.E("RecorderContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  "+model.ThumbnailPath);
						FolderThumbnailImage.SetImage(model.ThumbnailPath);
						FolderThumbnailImage.Size2D = new Size2D(109, 79);
						FolderThumbnailImage.Position = new Position(55, 85, 0);
						Add(FolderThumbnailImage);
						TopLayerImage.SetImage(defaultIcon);
					}
					else if (model.FolderType == 1)
					{
						defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
						Logger.E("RecorderContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
						TopLayerImage.SetImage(defaultIcon);
						Remove(FolderThumbnailImage);
					}
					else if (model.FolderType == 2)
					{
						defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
						TopLayerImage.SetImage(defaultIcon);
						Logger.E("RecorderContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
						Remove(FolderThumbnailImage);
					}
					else if (model.FolderType == -1)
					{
						Remove(FolderThumbnailImage);

						defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
						Logger.E("RecorderContentThumbnail createFolder Addimage failed   itemData.ThumbnailPath =  " + model.ThumbnailPath);
						FolderThumbnailImage.SetImage(model.ThumbnailPath);
						FolderThumbnailImage.Size2D = new Size2D(109, 79);
						FolderThumbnailImage.Position = new Position(55, 85, 0);
						Add(FolderThumbnailImage);
						TopLayerImage.SetImage(defaultIcon);
					}
					else
					{

						TopLayerImage.SetImage(defaultIcon);

						EventMediator.Trigger("RequstFolderThumbnail",itemBase.IndexInList);
					}
					Add(TopLayerImage);

					// Raising the frame keeps it above the inset thumbnail that may have been
					// re-added just before.
					TopLayerImage.RaiseToTop();
					// SubImageURL and the information icons are cleared because a tile that showed
					// a recording may carry its badge and icon.
					SubImageURL = null;
					StateEnabled = !editMode;
					InformationIconURLArray = null;
				}
				else if ((int)MediaItemType.UPFolder == mediaType)
				{
					Remove(TopLayerImage);
					Remove(FolderThumbnailImage);
					MainImageURL = "";
					SubImageURL = null;
					TopLayerImage.SetImage(ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png");
					Add(TopLayerImage);
					MainText = model.DisplayName;
					ControlVoiceText.SetVoiceText(this, MainText);
					StateEnabled = !editMode;
					inforIconURLArray[0] = "";
					InformationIconURLArray = inforIconURLArray;
				}
				else if ((int)MediaItemType.Record == mediaType)
				{
					Remove(TopLayerImage);
					Remove(FolderThumbnailImage);
					// Both thumb and info icon slot 0 are reset so a previous record's values
					// cannot carry over to this item.
					string thumb = "";
					inforIconURLArray[0] = "";
                    if(!model.Available || !model.IsLocalRecord || model.IsCIThumb==2 || model.IsExpiredRecord)
					{
						Logger.E("[RecordContentThumbnailView]@UpdateItem itemData.Available = " + model.Available.ToString());
						inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
					}
					else if((model.IncompleteReason.Equals(IncompleteReasonEnum.InsufficientMemory))||
						(model.IncompleteReason.Equals(IncompleteReasonEnum.WeakNoSignal))||
						(model.IncompleteReason.Equals(IncompleteReasonEnum.LackOfAvailableScrambleResource)))
					{
						Logger.I("[RecordContentThumbnailView@UpdateItem]itemData.IncompleteReason = "+model.IncompleteReason);
						inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_thumbnailinfo_incomplete.png";
					}
					if (editModeType == 1)
					{
						StateEnabled = false;
					}
					else
					{
						StateEnabled = true;
					} 
					if (model.ThumbDone)
					{
						thumb = model.ThumbnailPath;
					}
					else
					{
						// Unlike createRecord, the default image is set here explicitly before the
						// thumbnail is requested, since thumb starts empty.
						thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
						EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
					}
					if(!model.Available || !model.IsLocalRecord || model.IsCIThumb>0 || model.IsExpiredRecord)
					{
						thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
						Logger.E("----------[RecordContentThumbnailView]@UpdateItem use default thumb image");
					}

					else if (model.IsLocked)
					{
						thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_blocked_content.png";
					}
					else if (model.IsAudioOnly)
					{
						thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_audio_record.png";
					}
					if (model.IsRecording)
					{
						if (editModeType == 2)
						{
							StateEnabled = false;
						}
						SubImageURL = ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_recording.png";
					}
					else
					{
						SubImageURL = null;
					}
					MainImageURL = thumb;
					InformationIconURLArray = inforIconURLArray;
					MainText = model.DisplayName;
					ControlVoiceText.SetVoiceText(this, MainText);
				}
				Logger.E(" Thumbnail UpdateItem  itemData ThumbnailPath:" + model.ThumbnailPath);
				// The checkbox is refreshed last, after the content, using the item's current
				// selection state.
				showCheckBox(editMode, itemBase.IsSelected);
			}
			catch(Exception e){
				Logger.E(" Thumbnail UpdateItem error: " + e.Message);
			}
		}
	}
}
