/*
 * Keeps a cached snapshot of the TV operator's profile (name, logos, whether an installed operator
 * with services exists) and of operator application URLs, and tells listeners when it changes. The
 * constructor creates the cache with BuildCache and OnTVKeyCacheUpdated and queues signal
 * subscription as a lazy job. Operator-app installation signals call UpdateCacheAsync. The update
 * callback posts an event whose handler, Notify, passes the enabled flag to weakly held listeners.
 * Public queries read cache.Data() and return false when no data is available.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Security.CA;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public sealed class TVKeyManager : Singleton<TVKeyManager>
	{

		/// <summary>
		/// enabled is true only when both the source and the guide logo lookups succeed in
		/// BuildCache.
		/// </summary>
		public class TVKeyOperatorInfo
		{
			public bool enabled = false;
			public string name = null;
			public string guideLogoPath = null;
			public string sourceLogoPath = null;
			public bool installedOperatorExist = false;
		}

		/// <summary>
		/// opAppURL only gets entries for app types whose URL is non-empty.
		/// </summary>
		public class TVKeyCacheData
		{
			public TVKeyOperatorInfo opInfo = new TVKeyOperatorInfo();
			public Dictionary<OperatorApplications.OperatorAppType, string> opAppURL = new Dictionary<OperatorApplications.OperatorAppType, string>();
		}

		public enum TVKeyApp
		{
			Home,
			Guide,
			ChannelList,
		};

		private const string CACHE_FILENAME = ".tvkeyCache";
		private JsonFileCache<TVKeyCacheData> cache = null;
		/// <summary>
		/// Weak references let a registered listener still be collected. The list is locked on
		/// itself wherever it is read or changed.
		/// </summary>
		private List<WeakReference<ITVKeyStatusListener>> listNotify = new List<WeakReference<ITVKeyStatusListener>>();
		private SignalSubscriber tvkeySignalSubscriber = null;

		private TVKeyManager()
		{
			cache = new JsonFileCache<TVKeyCacheData>(TVKeyManager.CACHE_FILENAME, BuildCache, OnTVKeyCacheUpdated);
			// Subscription runs later as an FSLazyThread job, so signal-driven refreshes only
			// start after that job has run.
			FSLazyThread.RegisterJob(RegisterTVKeyStatusEvent, null);
		}

		~TVKeyManager()
		{
			cache = null;
			tvkeySignalSubscriber = null;
		}

		// Impl
		private TVKeyCacheData BuildCache()
		{
			using (var timer = new CheckTime("BuildCache"))
			{
				// A new TVKeyCacheData has enabled false and empty URLs, so every early return
				// below yields a disabled snapshot.
				TVKeyCacheData data = new TVKeyCacheData();
				try
				{
					var operatorProfile = API.GetOperatorProfile();
					if (operatorProfile == null)
					{
						FSLogger.Error("GetOperatorProfile FAILED.");
						return data;
					}

					// enabled starts true and is ANDed with each logo call. For example, source
					// succeeds and guide fails gives false. Both calls write name, so the guide
					// call's name is the one kept.
					data.opInfo.enabled = true;
					data.opInfo.enabled &= operatorProfile.GetOperatorLogo(OperatorProfile.OPLogoType.Type_source, out data.opInfo.sourceLogoPath, out data.opInfo.name);
					data.opInfo.enabled &= operatorProfile.GetOperatorLogo(OperatorProfile.OPLogoType.Type_guide, out data.opInfo.guideLogoPath, out data.opInfo.name);


					data.opInfo.installedOperatorExist = false;

					if (operatorProfile.GetInstalledOperatorProfiles(out List<OperatorProfile.OperatorProfileData> operatorProfileList))
					{
						FSLogger.Error($"GetInstalledOperatorProfiles profiles count {operatorProfileList?.Count}");

						foreach (OperatorProfile.OperatorProfileData profiledata in operatorProfileList)
						{
							if (profiledata.profileType != OperatorProfile.OPProfileType.OP_PROFILE_TYPE_1)
							{
								FSLogger.Error($"profile is not OP_PROFILE_TYPE_1. Type: {profiledata.profileType}");
								continue;
							}

							// Only type-1 profiles with slotId 10 or more count. One such profile
							// whose tvMode has at least one service sets the flag; for example,
							// slot 12 with count 3 sets it, while slot 5 is ignored.
							if (profiledata.slotId >= 10)
							{
								int count = 0;
								Singleton<TVServiceManager>.GetInstance().GetServiceCountWithTVMode(profiledata.tvMode, ref count);
								if (count > 0)
								{
									data.opInfo.installedOperatorExist = true;
								}
							}
						}
					}
					else
					{
						FSLogger.Error("GetInstalledOperatorProfiles failed");
						data.opInfo.installedOperatorExist = false;
					}

					FSLogger.Error($"TVKey OperatorInfo: return {data.opInfo.enabled}, name '{data.opInfo.name}', guide_logo '{data.opInfo.guideLogoPath}', source_logo '{data.opInfo.sourceLogoPath}'," +
						$"installedOperatorExist '{data.opInfo.installedOperatorExist}'");

					// If this fails, the opInfo values computed above are kept but opAppURL stays
					// empty.
					OperatorApplications operatorApp = API.GetOperatorApplications();
					if (operatorApp == null)
					{
						FSLogger.Error("GetOperatorApplications FAILED.");
						return data;
					}

					// TVKEY_APP_TYPE
					OperatorApplications.OperatorAppType[] TVKEY_APP_TYPE = {
						OperatorApplications.OperatorAppType.Type_guide,
						OperatorApplications.OperatorAppType.Type_home,
						OperatorApplications.OperatorAppType.Type_setting,
						OperatorApplications.OperatorAppType.Type_channel_list
					};

					// Type_setting is cached too, though no TVKeyApp member maps to it directly;
					// TVKeyAppType only reaches it as its fallback.
					foreach (OperatorApplications.OperatorAppType app in TVKEY_APP_TYPE)
					{
						OperatorApplications.Info info = operatorApp.GetApplicationInfo(app);
						// A null URL makes the lifted comparison false, so that app type is
						// skipped.
						if (info.applicationURL?.Length > 0)
						{
							FSLogger.Error($"TVKEY {app} is supported.");
							data.opAppURL[app] = info.applicationURL;
						}
					}
				}
				catch (DllNotFoundException e)
				{
					// A missing native library is treated as no TVKey support. Fields already
					// filled, such as name, stay in the returned data.
					FSLogger.Info("TVKey is NOT Supported. " + e.Message);
					data.opInfo.enabled = false;
				}
				catch (Exception e)
				{
					FSLogger.Error("Can't build cache " + e.Message);
					data.opInfo.enabled = false;
				}
				return data;
			}
		}

		private void OnTVKeyCacheUpdated(TVKeyCacheData data)
		{
			FSLogger.Error($"TVKeyOpInfo {data.opInfo.enabled}, '{data.opInfo.name}', '{data.opInfo.guideLogoPath}', '{data.opInfo.sourceLogoPath}'");
			foreach (KeyValuePair<OperatorApplications.OperatorAppType, string> pair in data.opAppURL)
			{
				FSLogger.Info($"TVKeyOpApp [{pair.Key}]: '{pair.Value}'");
			}
			// The enabled flag travels boxed in userdata; Notify casts it back to bool.
			FSEventManager.Send(this.Notify, new FSEventManager.Object(data.opInfo.enabled));
		}

		private void Notify(FSEventManager.Object obj)
		{
			bool data = (bool)obj.userdata;

			// Live listeners are copied under the lock and called outside it. A callback can then
			// register or unregister without changing the list being enumerated. Dead references
			// are skipped here but not removed.
			List<ITVKeyStatusListener> notifyList = new List<ITVKeyStatusListener>();
			lock (listNotify)
			{
				foreach (var item in listNotify)
				{
					item.TryGetTarget(out ITVKeyStatusListener listener);
					if (listener != null)
					{
						notifyList.Add(listener);
					}
				}
			}
			using (new CheckTime("Notifying TVKeyStatusChanged"))
			{
				foreach (ITVKeyStatusListener listener in notifyList)
				{
					listener.OnTVKeyStatusChanged(data);
				}
			}
		}

		private void RegisterTVKeyStatusEvent(object obj)
		{
			using (new CheckTime("RegisterTVKeyStatusEvent"))
			{
				try
				{
					// On null, nothing is subscribed and the cache is not refreshed by signals.
					tvkeySignalSubscriber = API.GetSignalSubscriber(OnTVKeySignalCallback);
					if (tvkeySignalSubscriber == null)
					{
						FSLogger.Error("GetSignalSubscriber FAILED.");
						return;
					}
					// Both installation signals go to OnTVKeySignalCallback.
					tvkeySignalSubscriber.Subscribe(SignalSubscriber.SignalType.OperatorAppInstallationChanged, IntPtr.Zero, Broadcast.TVService.Types.Profile.Main, 0);
					tvkeySignalSubscriber.Subscribe(SignalSubscriber.SignalType.OperatorAppInstallationReChanged, IntPtr.Zero, Broadcast.TVService.Types.Profile.Main, 0);
				}

				catch (DllNotFoundException e)
				{
					FSLogger.Info("TVKey is NOT Supported. " + e.Message);
				}
				catch (Exception e)
				{
					FSLogger.Error("Can't subscribe event " + e.Message);
				}
			}
		}

		public bool GetTVKeyOperatorInfo(out string name, out string guideLogoPath, out string sourceLogoPath)
		{
			// The out values are cleared first so they are defined on the false return.
			name = null;
			guideLogoPath = null;
			sourceLogoPath = null;

			TVKeyCacheData data = cache.Data();
			if (data == null || data.opInfo == null)
			{
				FSLogger.Debug("GetTVKeyOperatorInfo = False");
				return false;
			}
			name = data.opInfo.name;
			guideLogoPath = data.opInfo.guideLogoPath;
			sourceLogoPath = data.opInfo.sourceLogoPath;
			FSLogger.Debug($"GetTVKeyOperatorInfo = {data.opInfo.enabled}, {data.opInfo.guideLogoPath}, {data.opInfo.sourceLogoPath}");

			// The result is the enabled flag, so name and paths may be non-null even when this
			// returns false.
			return data.opInfo.enabled;
		}

		public bool IsinstalledOperatorExist()
		{
			TVKeyCacheData data = cache.Data();
			if (data == null || data.opInfo == null)
			{
				FSLogger.Debug("GetTVKeyOperatorInfo = False");
				return false;
			}
			return data.opInfo.installedOperatorExist;
		}


		/// <summary>
		/// Any value other than the three listed falls back to Type_setting.
		/// </summary>
		private OperatorApplications.OperatorAppType TVKeyAppType(TVKeyApp app)
		{
			switch (app)
			{
				case TVKeyApp.Home:
					return OperatorApplications.OperatorAppType.Type_home;
				case TVKeyApp.Guide:
					return OperatorApplications.OperatorAppType.Type_guide;
				case TVKeyApp.ChannelList:
					return OperatorApplications.OperatorAppType.Type_channel_list;
			}
			return OperatorApplications.OperatorAppType.Type_setting;
		}

		public bool CheckTVKeyAppSupport(TVKeyApp app)
		{
			TVKeyCacheData data = cache.Data();
			if (data == null || data.opAppURL == null)
			{
				FSLogger.Debug("CheckTVKeyAppSupport = False");
				return false;
			}
			// The app counts as supported only if its mapped type has a cache entry with a
			// non-empty URL.
			if (!data.opAppURL.ContainsKey(TVKeyAppType(app)))
			{
				FSLogger.Debug("CheckTVKeyAppSupport = False");
				return false;
			}
			if (string.IsNullOrEmpty(data.opAppURL[TVKeyAppType(app)]))
			{
				FSLogger.Debug("CheckTVKeyAppSupport = False");
				return false;
			}
			FSLogger.Debug("CheckTVKeyAppSupport = True");
			return true;
		}

		private int OnTVKeySignalCallback(SignalSubscriber.SignalType signal_type,
			Broadcast.TVService.Types.Profile profile,
			ushort screenId,
			Broadcast.TVService.Types.SignalData signal_data,
			IntPtr user_data)
		{
			FSLogger.Error($"{signal_type}, {profile}, {screenId}");
			using (new CheckTime($"TVKeySignalCallback [{signal_type}]"))
			{
				// The null check covers a finalized instance. The callback returns 0 whatever the
				// signal.
				cache?.UpdateCacheAsync();
			}
			return 0;
		}

		public void LaunchTVKeyApplication(TVKeyApp app)
		{
			// The launch is gated on the cached URLs, but it uses a freshly fetched
			// OperatorApplications instance.
			if (!CheckTVKeyAppSupport(app))
				return;

			using (new CheckTime($"LaunchTVKeyApplication [{app}]"))
			{
				try
				{
					var operatorApp = API.GetOperatorApplications();
					if (operatorApp == null)
					{
						FSLogger.Error("GetOperatorApplications FAILED.");
						return;
					}
					FSLogger.Error($"Launching TVKey application [{app}]");
					operatorApp.TryLaunchOperatorApplication(TVKeyAppType(app));
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
			}
		}

		public void RegisterEventHandler(ITVKeyStatusListener handler)
		{
			lock (listNotify)
			{
				// Duplicates are not checked; registering the same handler twice makes it notified
				// twice per change.
				listNotify.Add(new WeakReference<ITVKeyStatusListener>(handler));
				FSLogger.Debug($"RegisterEventHandler {handler} Total : {listNotify.Count}");
			}
		}
		public void UnregisterEventHandler(ITVKeyStatusListener handler)
		{
			lock (listNotify)
			{
				// This removes every entry for handler, then prunes entries whose target is gone.
				listNotify.RemoveAll(item => item.Get<ITVKeyStatusListener>() == handler);
				listNotify.RemoveAll(item => item.Get<ITVKeyStatusListener>() == null);
				FSLogger.Debug($"UnregisterEventHandler {handler} Total : {listNotify.Count}");
			}
		}
	}
}
