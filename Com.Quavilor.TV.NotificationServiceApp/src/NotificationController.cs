/*
 * Builds a platform notification from a NotificationInfo and either posts it or updates the one
 * already stored under the same tag, and deletes notifications by tag or by service id.
 * PostNotifcation asks LoadNotification whether a notification exists for the tag, fills in
 * content, an active style with buttons and a "vd_details" bundle, then records shared-resource
 * image paths in ResourceDB. DeleteNotificationByServiceId later reads the service id back from
 * that bundle. CheckExpiredResource walks the tags in ResourceDB and removes the files and rows of
 * tags whose notification no longer loads.
 */
using Tizen.Applications.NotificationEventListener;
using Tizen.Applications.Notifications;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationServiceApp;

namespace Com.Quavilor.TV.NotificationServiceApp
{
	/// <summary>
	/// Notification controller class.
	/// </summary>
	/// <since_tizen> 5 </since_tizen>
	internal class NotificationController
	{
		/// <summary>
		/// Post notification through NotificationInfo.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="notiInfo">NotificationInfo.</param>
		public static void PostNotifcation(NotificationInfo notiInfo)
		{
			ComUtil.LOGI("PostNotifcation");
			// Rejects null info and info where both title and content are empty; a notification
			// with only one of them still goes through.
			if (notiInfo == null || (string.IsNullOrEmpty(notiInfo.Title) && string.IsNullOrEmpty(notiInfo.ContentText)))
			{
				ComUtil.LOGE("notiInfo is null");
				return;
			}

			bool post;
			// post comes back true when nothing loaded under the tag (new notification), false
			// when an existing one was loaded and will be updated in place.
			Notification notification = LoadNotification(notiInfo, out post);
			notification.Title = notiInfo.Title;
			notification.Content = notiInfo.ContentText;
			notification.Icon = notiInfo.IconPath;
			notification.SubIcon = notiInfo.ThumbnailPath;
			notification.IsOngoing = false;

			notification.AddStyle(GetActiveStyle(notiInfo));
			notification.SetExtraData("vd_details", GetExtraData(notiInfo));

			if (post)
			{
				ComUtil.LOGI("Post");
				// Builds the same default tag as LoadNotification, for example title "A" and
				// content "B" give AppId + ">A>B". A later call with the same text therefore
				// updates this notification instead of adding a duplicate. Writing it back into
				// notiInfo lets SetResourceInfo key its row by it.
				if (string.IsNullOrEmpty(notiInfo.Tag))
					notiInfo.Tag = ComUtil.AppId + ">" + notiInfo.Title + ">" + notiInfo.ContentText;
				notification.Tag = notiInfo.Tag;
				SetResourceInfo(notiInfo);
				NotificationManager.Post(notification);
			}
			else
			{
				ComUtil.LOGI("Update");
				// In this branch an empty notiInfo.Tag is not filled in, so SetResourceInfo
				// records nothing for it.
				SetResourceInfo(notiInfo);
				NotificationManager.Update(notification);
			}

			notification.Dispose();
		}

		/// <summary>
		/// Delete notification given tag.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="tag">Tag.</param>
		public static void DeleteNotification(string tag)
		{
			if (tag == null)
				return;

			ComUtil.LOGI("tag:" + tag);
			try
			{
				// An ArgumentException from Load is handled as "no notification with this tag", so
				// deleting an unknown tag only logs.
				var noti = NotificationManager.Load(tag);
				if (noti != null)
				{
					NotificationManager.Delete(noti);
					noti.Dispose();
				}
			}
			catch (System.ArgumentException e)
			{
				ComUtil.LOGE("noti not exist:" + e.Message);
			}
			catch (System.UnauthorizedAccessException e)
			{
				ComUtil.LOGE(e.Message);
			}
			catch (System.InvalidOperationException e)
			{
				ComUtil.LOGE(e.Message);
			}
		}

		/// <summary>
		/// Delete notification given the serviceId.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="serviceId">Service Id.</param>
		public static void DeleteNotificationByServiceId(string serviceId)
		{
			if (serviceId == null)
				return;

			// Matches notifications by the service_id that GetExtraData stored in their
			// "vd_details" bundle and deletes each match by its unique number under this app id.
			// Exceptions are caught per item, so one bad notification does not stop the loop.
			IList<NotificationEventArgs> noties = NotificationListenerManager.GetList();
			if (noties != null)
			{
				foreach (var noti in noties)
				{
					try
					{
						var bundle = noti.GetExtraData("vd_details");
						// A bundle lacking the key raises ArgumentException, which is logged at
						// info level and skipped.
						if (bundle != null && bundle.GetItem(NotificationPayloadData.keyServiceInfoID).Equals(serviceId))
						{
							NotificationListenerManager.Delete(ComUtil.AppId, noti.UniqueNumber);
							ComUtil.LOGI("delete noti:" + noti.Tag);
						}
					}
					catch (System.ArgumentException e)
					{
						ComUtil.LOGI("vd_details not exist:" + e.Message);
					}
					catch (System.UnauthorizedAccessException e)
					{
						ComUtil.LOGE(e.Message);
					}
					catch (System.InvalidOperationException e)
					{
						ComUtil.LOGE(e.Message);
					}
				}
				noties.Clear();
			}
		}

		public static void CheckExpiredResource()
		{
			// A tag counts as expired only when Load throws ArgumentException; its files and row
			// are then removed. Other exception types leave this method.
			var tagList = ResourceDB.Instance.GetResourceList();
			if (tagList != null)
			{
				foreach (string tag in tagList)
				{
					try
					{
						var noti = NotificationManager.Load(tag);
						if (noti != null)
						{
							ComUtil.LOGI("exist tag:" + tag);
							noti.Dispose();
						}
					}
					catch (System.ArgumentException e)
					{
						ComUtil.LOGI("expired tag:" + e.Message);
						DeleteResource(tag);
					}
				}
				tagList.Clear();
			}
		}

		private static void DeleteResource(string tag)
		{
			string iconPath;
			string thumbPath;
			// Paths are read before the row is deleted because they are only known from
			// ResourceDB. Each file is removed only if its path is non-empty and the file exists.
			ResourceDB.Instance.GetResource(tag, out iconPath, out thumbPath);
			if (!string.IsNullOrEmpty(iconPath) && System.IO.File.Exists(iconPath))
			{
				System.IO.File.Delete(iconPath);
			}
			if (!string.IsNullOrEmpty(thumbPath) && System.IO.File.Exists(thumbPath))
			{
				System.IO.File.Delete(thumbPath);
			}
			ResourceDB.Instance.DeleteResource(tag);
			ComUtil.LOGI("delete resource:" + tag);
		}

		/// <summary>
		/// Loads the notification given notification info.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="notiInfo">Noti info.</param>
		/// <param name="post">If set to <c>true</c> post.</param>
		private static Notification LoadNotification(NotificationInfo notiInfo, out bool post)
		{
			// This tag rule must stay identical to the one in PostNotifcation, or updates would
			// stop finding earlier notifications.
			var tag = notiInfo.Tag;
			if (string.IsNullOrEmpty(tag))
				tag = ComUtil.AppId + ">" + notiInfo.Title + ">" + notiInfo.ContentText;
			ComUtil.LOGI("tag: " + tag);

			Notification retVal = null;
			try
			{
				retVal = NotificationManager.Load(tag);
				if (retVal != null)
				{
					ComUtil.LOGI("Loaded from NotificationManger");
					post = false;
					return retVal;
				}
			}
			catch (System.ArgumentException e)
			{
				ComUtil.LOGE("error:" + e.Message);
			}
			catch (System.UnauthorizedAccessException e)
			{
				ComUtil.LOGE(e.Message);
			}
			catch (System.InvalidOperationException e)
			{
				ComUtil.LOGE(e.Message);
			}

			// Reached both when Load returns null and after any of the caught exceptions; either
			// way a fresh notification is posted.
			ComUtil.LOGI("Create new Notification");
			post = true;
			return new Notification();
		}

		/// <summary>
		/// Gets the active style.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <returns>The active style.</returns>
		/// <param name="notiInfo">Noti info.</param>
		private static Notification.ActiveStyle GetActiveStyle(NotificationInfo notiInfo)
		{
			// Notifications auto-remove by default. The SmartThings service id keeps them until
			// removed by other means, and the hide and delete timeouts still apply.
			var activeStyle = new Notification.ActiveStyle
			{
				IsAutoRemove = true,
				DefaultButton = ButtonIndex.First
			};
			if (notiInfo.ServiceInfo != null && notiInfo.ServiceInfo.service_id != null && notiInfo.ServiceInfo.service_id.Equals(SmartThingsNotification.GetServiceId()))
			{
				activeStyle.IsAutoRemove = false;
			}
			activeStyle.SetRemoveTime(notiInfo.HideTimeOut, notiInfo.DeleteTimeOut);

			var btnList = notiInfo.GetButtonList();
			if (btnList != null)
			{
				// Button i maps to ButtonIndex i, so the first list entry becomes
				// ButtonIndex.First, matching the style's default button.
				Notification.ButtonAction[] btnActions = new Notification.ButtonAction[notiInfo.ButtonCount];
				for (int i = 0; i < notiInfo.ButtonCount; ++i)
				{
					btnActions[i] = new Notification.ButtonAction { Index = (ButtonIndex)i, Text = btnList[i].name };
					if (btnList[i].appControl != null)
					{
						btnActions[i].Action = btnList[i].appControl;
					}
					ComUtil.LOGI("Add Button: " + btnActions[i].Text);
					activeStyle.AddButtonAction(btnActions[i]);
				}
			}
			return activeStyle;
		}

		/// <summary>
		/// Gets the extra data.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <returns>The extra data.</returns>
		/// <param name="notiInfo">Noti info.</param>
		static Tizen.Applications.Bundle GetExtraData(NotificationInfo notiInfo)
		{
			try
			{
				// Holds service_id, noti_type and, when VisibleState is false,
				// update_without_showing = "1". On a bundle error the method returns null instead
				// of a partial bundle.
				Tizen.Applications.Bundle retVal = new Tizen.Applications.Bundle();
				if (notiInfo.ServiceInfo != null)
				{
					if (!string.IsNullOrEmpty(notiInfo.ServiceInfo.service_id))
					{
						retVal.AddItem(NotificationPayloadData.keyServiceInfoID, notiInfo.ServiceInfo.service_id);
						ComUtil.LOGI("ExtraData: service_id: " + notiInfo.ServiceInfo.service_id);
					}
				}
				if(!string.IsNullOrEmpty(notiInfo.NotiType))
				{
					retVal.AddItem ("noti_type", notiInfo.NotiType);
					ComUtil.LOGI("ExtraData: noti_type: " + notiInfo.NotiType);
				}
				if(!notiInfo.VisibleState)
				{
					retVal.AddItem("update_without_showing", "1");
				}
				return retVal;
			}
			catch (System.InvalidOperationException e)
			{
				ComUtil.LOGE("InvalidOperationException: " + e.Message);
			}
			catch (System.ArgumentException e)
			{
				ComUtil.LOGE("ArgumentException: " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Set resource information for tracking the unused resource.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="notiInfo">NotificationInfo</param>
		private static void SetResourceInfo(NotificationInfo notiInfo)
		{
			string iconPath = null;
			string thumbnailPath = null;
			// Only paths containing the shared resource path are tracked, so DeleteResource never
			// removes image files outside that location.
			if (!string.IsNullOrEmpty(notiInfo.IconPath) && notiInfo.IconPath.Contains(Resource.Path.SharedRes))
			{
				ComUtil.LOGI("icon:" + notiInfo.IconPath);
				iconPath = notiInfo.IconPath;
			}
			if (!string.IsNullOrEmpty(notiInfo.ThumbnailPath) && notiInfo.ThumbnailPath.Contains(Resource.Path.SharedRes))
			{
				ComUtil.LOGI("thumbnail:" + notiInfo.ThumbnailPath);
				thumbnailPath = notiInfo.ThumbnailPath;
			}

			// Inserts or updates a row only when there is a tag and at least one tracked path. A
			// path missing from this call is passed as null to the update.
			if (!string.IsNullOrEmpty(notiInfo.Tag) && (!string.IsNullOrEmpty(iconPath) || !string.IsNullOrEmpty(thumbnailPath)))
			{
				if (ResourceDB.Instance.IsExistResource(notiInfo.Tag))
				{
					ResourceDB.Instance.UpdateResource(notiInfo.Tag, iconPath, thumbnailPath);
				}
				else
				{
					ResourceDB.Instance.InsertResource(notiInfo.Tag, iconPath, thumbnailPath);
				}
			}
		}
	}
}
