/*
 * Keeps the MBR activity index, activity name and key map for each input source, persisted as JSON
 * in .mbrCache under DB.PATH_DATA. Construction starts a thread that loads the file when MBR is
 * supported, rebuilding if the file is unreadable or empty. That thread also rebuilds from
 * MbrManager when waiting on /tmp/mbr_service_ready returns 0; otherwise the loaded data stands
 * until Build is called. Update changes or removes one entry, and Build replaces the whole
 * dictionary; both then rewrite the file. Every access takes autolock, a Monitor lock that the
 * same thread may re-enter, so the nested calls from getters into Get, from sm_Load into m_Build
 * and from m_Build into Save cannot deadlock.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using System.Threading;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// One cached record, filled from an ActivityInfoUnit by Update or m_Build.
	/// </summary>
	internal class MbrCacheEntry
	{
		public int		ActivityIndex = 0;
		public string	ActivityName = null;
		public bool[]	SupportedKeyMap = null;
	}

	internal class MbrCache
	{
		private const string MBR_CACHE_FILE = ".mbrCache";
		private Dictionary<SourceType, MbrCacheEntry> cache = new Dictionary<SourceType, MbrCacheEntry>();
		private readonly object autolock = new object();

		/// <summary>
		/// The constructor returns before loading finishes, so early getter calls can find no entry
		/// and return -1 or null.
		/// </summary>
		public MbrCache()
		{
			var initThread = new Thread((unused)=>m_Init());
			initThread.Start();
		}

		public int GetActivityIndex(SourceType source)
		{
			lock (autolock)
			{
				var entry = Get(source);
				// -1 signals that the source has no entry.
				return entry == null ? -1 : entry.ActivityIndex;
			}
		}

		public string GetActivityName(SourceType source)
		{
			lock(autolock)
			{
				var entry = Get(source);
				return entry == null ? null : entry.ActivityName;
			}
		}

		public bool [] GetSupportedKeyMap(SourceType source)
		{
			lock (autolock)
			{
				var entry = Get(source);
				// Returns the cached array itself, so a caller modifying it changes the cache.
				return entry == null ? null : entry.SupportedKeyMap;
			}
		}

		public MbrCacheEntry Get(SourceType source)
		{
			lock (autolock)
			{
				MbrCacheEntry entry = null;

				using (new CheckTime("MbrCache.Get"))
				{
					try
					{
						if (cache.ContainsKey(source))
							entry = cache[source];
					}
					catch (Exception e) { FSLogger.Exception(e); }
				}

				return entry;
			}
		}

		public void Update(SourceType source, ActivityInfoUnit infoUnit)
		{
			lock (autolock)
			{
				using (new CheckTime("MbrCache.Update"))
				{
					try
					{
						// A null infoUnit deletes the source's entry; removing an absent key does
						// nothing.
						if(infoUnit == null)
						{
							cache.Remove(source);
						}
						else
						{
							MbrCacheEntry entry = new MbrCacheEntry();

							entry.ActivityIndex = (int)infoUnit.activityIndex;
							entry.ActivityName = infoUnit.activityName;
							// Same rule as m_Build: STB mode takes the first device's key map, any
							// other mode the second.
							entry.SupportedKeyMap = infoUnit.activityMode == MbrActivityMode.ActivityModeSTB ? infoUnit.supportedKeyMapForFirst : infoUnit.supportedKeyMapForSecond;
							cache[source] = entry;
						}

						// Saving inside the lock keeps the file write ordered with other changes
						// to the dictionary.
						Save();
					}
					catch (Exception e) { FSLogger.Exception(e); }
				}
			}
		}

		private void m_Init()
		{
			FSThread.SetName("MbrCacheInitThread");

			// When unsupported, nothing is loaded, so every getter returns -1 or null.
			bool isSupported = Mbr.IsSupported();
			FSLogger.Debug(string.Format("Mbr.IsSupported {0}", isSupported));
			if (!isSupported)
				return;

			FSLogger.Debug("Init.Load");
			sm_Load();

			if (Lwipc.WaitEvent("/tmp/mbr_service_ready", 0) == 0)
			{
				FSLogger.Debug("Init.Build");
				m_Build();
			}
			else
			{
				FSLogger.Debug("MBR Service isn't ready. Cache will be updated by MessageServiceReady event later.");
			}

			FSLogger.Debug("Init.Done");
		}

		public void Build()
		{
			lock (autolock)
			{
				m_Build();
			}
		}
		private void m_Build()
		{
			lock (autolock)
			{
				using (new CheckTime("MbrCache.Build"))
				{
					try
					{
						Dictionary<SourceType, MbrCacheEntry> newCache = new Dictionary<SourceType, MbrCacheEntry>();

						// Only these six sources are queried, so entries for other sources, such
						// as ones added through Update, disappear when the new dictionary is
						// swapped in.
						List<SourceType> STBSources = new List<SourceType>() { SourceType.AV1, SourceType.COMP1, SourceType.HDMI1, SourceType.HDMI2, SourceType.HDMI3, SourceType.HDMI4 };
						foreach (SourceType source in STBSources)
						{
							ActivityInfoUnit infoUnit = MbrManager.GetMbrActivityInfo(source);
							if (infoUnit != null)
							{
								MbrCacheEntry entry = new MbrCacheEntry();
								FSLogger.Info(string.Format("Add MBR STB Activity: {0}", source));
								FSLogger.Info(string.Format("  - {0} / {1} / {2}", infoUnit.activityName, infoUnit.activityIndex, infoUnit.activityMode));
								FSLogger.Info(string.Format("  - {0} / {1}, {2} / {3}", infoUnit.firstDeviceType, infoUnit.firstBrand, infoUnit.secondDeviceType, infoUnit.secondBrand));

								entry.ActivityIndex = (int)infoUnit.activityIndex;
								entry.ActivityName = infoUnit.activityName;
								if (infoUnit.activityMode == MbrActivityMode.ActivityModeSTB)
								{
									FSLogger.Info("Use supportedKeyMapForFirst");
									entry.SupportedKeyMap = infoUnit.supportedKeyMapForFirst;
								}
								else
								{
									FSLogger.Info("Use supportedKeyMapForSecond");
									entry.SupportedKeyMap = infoUnit.supportedKeyMapForSecond;
								}
								// Add cannot hit a duplicate key because each source appears once
								// in the list.
								newCache.Add(source, entry);
								FSLogger.Error(string.Format("Add MBR Activity: {0}/{1} - {2} - {3} => {4}, {5}", source, infoUnit.activityIndex, infoUnit.activityMode, entry.ActivityName, infoUnit.firstDeviceType, infoUnit.secondDeviceType));
							}
						}

						// The swap happens only after every query succeeds; an exception from
						// MbrManager skips it and keeps the previous cache and file.
						cache = newCache;
						Save();
					}
					catch(Exception e) { FSLogger.Exception(e); }
				}
			}
		}

		private void sm_Load()
		{
			using (new CheckTime("MbrCache.Load"))
			{
				bool needRebuild = false;
				lock (autolock)
				{
					try
					{
						string dataFromFile = null;
						using (var sr = new FSStreamReader(DB.PATH_DATA + MBR_CACHE_FILE))
						{
							dataFromFile = sr.ReadToEnd();
						}

						MbrCacheFile loadedFile = JsonConvert.DeserializeObject<MbrCacheFile>(dataFromFile);
						// For example, a file containing {} deserializes with data null and
						// triggers a rebuild.
						if(loadedFile == null || loadedFile.data == null)
						{
							FSLogger.Error("Invalid cache data. => rebuild cache.");
							needRebuild = true;
						}
						else
						{
							foreach (var item in loadedFile.data)
							{
								FSLogger.Debug(string.Format("Loaded Entry : {0}", item.Key));
							}
							cache = loadedFile.data;
						}
					}
					catch (Exception e)
					{
						FSLogger.Error("Can't read mbr cache file. Exception:" + e.Message);
						needRebuild = true;
					}

					if (needRebuild)
					{
						// The rebuild runs while this thread still holds autolock, which m_Build
						// re-enters.
						m_Build();
					}
				}
			}
		}

		/// <summary>
		/// Wrapper that gives the JSON file a top-level data property holding the dictionary.
		/// </summary>
		private class MbrCacheFile
		{
			public Dictionary<SourceType, MbrCacheEntry> data = null;
		}

		public void Save()
		{
			using (new CheckTime("MbrCache.Save"))
			{
				lock (autolock)
				{
					try
					{
						using (var sw = new FSStreamWriter(DB.PATH_DATA + MBR_CACHE_FILE))
						{
							MbrCacheFile ch = new MbrCacheFile();
							ch.data = cache;
							sw.WriteLine(JsonConvert.SerializeObject(ch));
						}
					}
					catch (Exception e)
					{
						FSLogger.Error("Can't Save mbr cache file. Exception:" + e.Message);
					}
				}
			}
		}
	}
}
