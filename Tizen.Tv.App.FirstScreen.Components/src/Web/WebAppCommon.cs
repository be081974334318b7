/*
 * Maps web-app store ids to package names and application ids, and keeps per-store-id listener
 * lists that are told about lock, USB-app and setup-preview changes. The public wrapper's methods
 * mostly lock a shared static inner instance and forward to it. That instance is created by the
 * first wrapper constructor and dropped when the finalizer count reaches zero. The inner instance
 * loads package/store pairs from a text file under the data path, then registers for the
 * WebAppChanged integer config key. A cache miss queries the package manager or app database,
 * stores the pair and schedules a save of the file on the event manager.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.ContentService;

using MDictionary = System.Collections.Generic.Dictionary<string, string>;
using MList = System.Collections.Generic.List<System.WeakReference<Tizen.Tv.App.FirstScreen.Common.Util.IChangedWebAppListener>>;


using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{

    public class WebAppCommon : Singleton<WebAppCommon>
    {
		/// <summary>
		/// Under autolock, only the first wrapper builds the shared state and later ones just
		/// increment refcnt, so every wrapper forwards to the same WebAppCommonST.
		/// </summary>
		public WebAppCommon() 
		{
			lock (autolock) {
				if (refcnt == 0) {
					singleton = new WebAppCommonST();
				}
				refcnt++;
			}
		}

		/// <summary>
		/// Runs when the garbage collector finalizes a wrapper; once the count drops to zero the
		/// shared instance is released, and the next constructor builds a new one that reloads the
		/// file and registers again.
		/// </summary>
		~WebAppCommon() 
		{
			lock (autolock) {
				refcnt--;
				if (refcnt == 0) {
					singleton = null;
				}
			}
		}

		/// <summary>
		/// Every call locks the shared instance itself, the same object that OnChangedUSBApp and
		/// OnChangedLockApp lock with lock(this), so forwarded calls and config callbacks exclude
		/// each other.
		/// </summary>
		public void RegisterListenerByStoreId(string storedId, IChangedWebAppListener _listener) {
        	lock (singleton) {
        		singleton.RegisterListener(storedId, _listener);
			}
		}

		public void UnregisterListenerByStoreId(string storedId, IChangedWebAppListener _listener) {
			lock (singleton) {
				singleton.UnregisterListener(storedId, _listener);
			}			
		}

		/// <summary>
		/// Returns true with storedId set on success; on a failed database lookup storedId may
		/// already have been overwritten with null.
		/// </summary>
		public bool GetStoredId(string packageName, ref string storedId) {
			lock (singleton) {
				return singleton.GetStoredId(packageName, ref storedId);
			}
		}

		/// <summary>
		/// Forwards to GetPackageName; on failure packageName may hold the intermediate application
		/// id read from the database.
		/// </summary>
		public bool GetPackageName2(string storeId, ref string packageName) {
			lock (singleton) {
				return singleton.GetPackageName(storeId, ref packageName);
			}
		}

		public bool GetAppId(string storeId, ref string appId) {
			lock (singleton) {
				return singleton.GetAppId(storeId, ref appId);
			}
		}

		/// <summary>
		/// Accepts either a package name or a store id and fills both outputs; see the inner Check
		/// for how the form is chosen.
		/// </summary>
		public bool Check(string id, ref string packageName, ref string storedId) {
			lock (singleton) {
				return singleton.Check(id, ref packageName, ref storedId);
			}		
		}

		public ApplicationInfo GetInstalledApplicationByStoreId(string storeId) {
			lock (singleton) {
				return singleton.GetInstalledApplicationByStoreId(storeId);
			}					
		}

		public ApplicationInfo GetInstalledApplication(string appId) {
			lock (singleton) {
				return singleton.GetInstalledApplication(appId);
			}					
		}

		public bool LockStatus(string storedId) {
			lock (singleton) {
				return singleton.LockStatus(storedId);
			}
		}

		public void OnChangedSetupPreivew(string storedId) {
			lock (singleton) {
				singleton.OnChangedSetupPreivew(storedId);
			}
		}

		/// <summary>
		/// Static and touches no shared fields, so it takes no lock.
		/// </summary>
		public string ReconstructExtraData(string data) {
			return WebAppCommonST.ReconstructExtraData(data);
		}

		/// <summary>
		/// Forwards without locking; the inner method builds its own AppDB per call.
		/// </summary>
		public List<DownloadableApp> InstalledAppList() {
			return singleton.InstalledAppList();
		}

		/// <summary>
		/// Holds three id caches plus per-store-id listener state, and reacts to WebAppChanged config
		/// changes.
		/// </summary>
		private class WebAppCommonST : IConfigIntListener
		{
			/// <summary>
			/// Appended to DB.PATH_DATA; the file holds alternating lines, a package name followed
			/// by its store id.
			/// </summary>
			private static readonly string FILE_CACHE = "/webapps.txt";
			/// <summary>
			/// Static and shared by the id lookups; InstalledAppList creates a separate AppDB
			/// instead.
			/// </summary>
			private static AppDB appDB = new AppDB();

			/// <summary>
			/// The cache is loaded before the config listener is registered, so the first
			/// WebAppChanged callback sees the file's pairs.
			/// </summary>
			public WebAppCommonST() {

				Load();

				ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.WebAppChanged, this);
			}

			~WebAppCommonST() {
			}

			/// <summary>
			/// Per-store-id state: the last lock flag reported to listeners, the USB flag read at
			/// registration, and weak references so a registered listener is not kept alive by this
			/// cache.
			/// </summary>
			private class WebAppInfo
			{
				public bool isUSBApp = false;
				public bool islocked = false;
				public MList listHandler;

				public WebAppInfo() {
					listHandler = new MList();
				}
			}

			/// <summary>
			/// One pending callback; both change handlers collect these under the lock and invoke
			/// listeners only after releasing it.
			/// </summary>
			private class AppObj
			{
				public IChangedWebAppListener listener;
				public string storeId;
				public bool flag;

				public AppObj(IChangedWebAppListener listener, string storeId, bool flag) {
					this.listener = listener;
					this.storeId = storeId;
					this.flag = flag;
				}
			}

			/// <summary>
			/// Filled lazily by RegisterListener and LockStatus; entries stay even after their
			/// listener lists empty.
			/// </summary>
			private Dictionary<string, WebAppInfo> infoStore = new Dictionary<string, WebAppInfo>();
			/// <summary>
			/// Holds the same pairs as fromStoreToPackage in the other direction; only this map is
			/// written to the file.
			/// </summary>
			private MDictionary fromPackageToStore = new MDictionary();
			private MDictionary fromStoreToPackage = new MDictionary();
			/// <summary>
			/// Memory-only cache filled by GetAppId.
			/// </summary>
			private MDictionary fromStoreToApp = new MDictionary();

			/// <summary>
			/// Reads two lines per pair and keeps the first mapping seen for a duplicate key.
			/// OpenOrCreate creates an empty file on first run. With an odd line count the last
			/// storedId is null, ContainsKey throws, and the catch deletes the file while the pairs
			/// read so far remain.
			/// </summary>
			protected void Load() {
				using (new CheckTime("WebAppCommon:Load")) {
					var fileInfo = new FileInfo(DB.PATH_DATA + FILE_CACHE);
					try {
						using (var fs = fileInfo.Open(FileMode.OpenOrCreate)) {
							using (var sr = new StreamReader(fs)) {
								while (!sr.EndOfStream) {
									var packageName = sr.ReadLine();
									var storedId = sr.ReadLine();
									if (!fromPackageToStore.ContainsKey(packageName)) {
										fromPackageToStore.Add(packageName, storedId);
									}
									if (!fromStoreToPackage.ContainsKey(storedId)) {
										fromStoreToPackage.Add(storedId, packageName);
									}
									Logger.Debug(String.Format("  PackageName:{0}, StoredId:{1}", packageName, storedId));
								}
							}
						}
					} catch(Exception e) {
						fileInfo.Delete();
						Logger.Error("Message:" + e.Message);
					}
				}
			}

			/// <summary>
			/// Coalesces saves: while a write is queued, further UpdateCache calls add no more
			/// events.
			/// </summary>
			private bool dirty = false;

			protected void Save() {
				if (!dirty) {
					dirty = true;
					EventManager.Send(OnSaveOnMainThread, new EventManager.Object(this), EventManager.Priority.Low);
				}
			}

			/// <summary>
			/// Rewrites the whole file from fromPackageToStore. dirty is cleared even when the
			/// write fails, so the next cache update queues another attempt.
			/// </summary>
			protected void OnSaveOnMainThread(EventManager.Object obj) {
				using (new CheckTime("OnSaveOnMainThread")) {
					try {
						var fileInfo = new FileInfo(DB.PATH_DATA + FILE_CACHE);
						using (var fs = fileInfo.Open(FileMode.Create)) {
							using (var sw = new StreamWriter(fs)) {
								foreach(var item in fromPackageToStore) {
									sw.WriteLine(item.Key);
									sw.WriteLine(item.Value);
								}
							}
						}
					} catch(Exception e) {
						Logger.Error("MESSAGE:" + e.Message);
					}
				}
				dirty = false;
			}

			/// <summary>
			/// ApplicationInfo cache keyed by app id; nothing in this class removes entries.
			/// </summary>
			private Dictionary<string, ApplicationInfo> dicAppInfo = new Dictionary<string, ApplicationInfo>();

			/// <summary>
			/// Only WebAppChanged is registered, so any other key throws.
			/// </summary>
			public void OnChange(ConfigAdapter.EIntKey key, int changedValue) {

				// changedValue is only logged; both handlers re-query WebApp for current state,
				// USB first, then lock.
				switch(key) {
					case ConfigAdapter.EIntKey.WebAppChanged:
						OnChangedUSBApp(key, changedValue);
						OnChangedLockApp(key, changedValue);
						break;
					default:
						throw new Exception(String.Format("Unknown key:{0}", key));
				}
			}

			/// <summary>
			/// Reached through the facade, whose lock on this instance is still held while
			/// listeners run; dead weak references are skipped.
			/// </summary>
			public void OnChangedSetupPreivew(string storeId) {
				Logger.Debug(String.Format("storeId:{0}", storeId));
				if (infoStore.ContainsKey(storeId)) {
					foreach (var handle in infoStore[storeId].listHandler) {
						IChangedWebAppListener l = null;
						handle.TryGetTarget(out l);
						Logger.Debug("change");
						if (l == null) continue;
						l.OnChangedSetupPreview(storeId);
					}
				}
			}

			/// <summary>
			/// Every entry flagged as a USB app notifies all its live listeners with the current
			/// existence result, whether or not that result changed.
			/// </summary>
			private void OnChangedUSBApp(ConfigAdapter.EIntKey key, int changedValue) {

				var toCallBackList = new List<AppObj>();

				Logger.Debug(String.Format("changedValue:{0}", changedValue));
				lock (this) {
					foreach(var item in infoStore) {
						var storedId = item.Key;
						var usbApp = item.Value.isUSBApp;
						Logger.Debug(String.Format("item.Value.isUSBApp:{0}", item.Value.isUSBApp));
						if (usbApp == false) continue;
						bool isExist = WebApp.CheckExistApp(storedId);
						Logger.Debug(String.Format("============> isExist:{0}", isExist));
						foreach (var handle in item.Value.listHandler){
							IChangedWebAppListener l = null;
							handle.TryGetTarget(out l);
							if (l != null) {
								toCallBackList.Add(new AppObj(l, storedId, isExist));
							}
						}
					}
				}
				foreach (var item in toCallBackList) {
					item.listener.OnChangedUSBApp(item.storeId, item.flag);
				}
			}

			/// <summary>
			/// Only entries whose fresh lock state differs from the stored islocked notify.
			/// Example: islocked false, IsLocked returns true, so the flag becomes true and
			/// listeners get (id, true); a later change with IsLocked still true is skipped.
			/// </summary>
			private void OnChangedLockApp(ConfigAdapter.EIntKey key, int changedValue) {
				var cbList = new List<AppObj>();

				Logger.Debug(String.Format("changedValue:{0}", changedValue));
				lock (this) {
					foreach(var item in infoStore) {
						var storedId = item.Key;

						var lockState = WebApp.IsLocked(storedId);
						Logger.Debug(String.Format("storeId:{0}, flag:{1} / item.Value.islocked:{2}", storedId, lockState, item.Value.islocked));
						if (item.Value.islocked == lockState) continue;
						item.Value.islocked = lockState;
						foreach (var handle in item.Value.listHandler){
							IChangedWebAppListener l = null;
							handle.TryGetTarget(out l);
							if (l != null) {
								cbList.Add(new AppObj(l, storedId, lockState));
							}
						}
					}
				}
				foreach (var item in cbList) {
					item.listener.OnChangedLockApp(item.storeId, item.flag);
				}
			}

			/// <summary>
			/// Empty ids return false. An unknown id gets an entry with no listeners and a freshly
			/// read lock flag. Its isUSBApp stays false, and a later RegisterListener finds the key
			/// already present and does not read it.
			/// </summary>
			public bool LockStatus(string storeId) {
				try {
					Logger.Debug("storeId:" + storeId);
					if (string.IsNullOrEmpty(storeId)) {
						Logger.Debug("store id is null or empty!");
						return false;
					}

					if (infoStore.ContainsKey(storeId)==true){
							return infoStore[storeId].islocked;
					}
					else {
						Logger.Debug("new key");
						infoStore.Add(storeId, new WebAppInfo());
						infoStore[storeId].islocked = WebApp.IsLocked(storeId);
						return infoStore[storeId].islocked;
					}
				}catch(Exception e) {
					Logger.Exception(e);
					throw e;
				}
			}

            /// <summary>
            /// An empty store id registers nothing. Registering the same listener twice adds two
            /// references and so two callbacks per change.
            /// </summary>
            public void RegisterListener(string storeId, IChangedWebAppListener listener) {
				if (string.IsNullOrEmpty(storeId)) {
					Logger.Debug("packageName is null or empty");
				} else {
					Logger.Debug(String.Format("storeId:{0}, listener:{1}", storeId, listener));
	                if (infoStore.ContainsKey(storeId)) {
						Logger.Debug("exist");
	                    infoStore[storeId].listHandler.Add(new System.WeakReference<IChangedWebAppListener>(listener));
	                } else {
						Logger.Debug("new register");
	                    infoStore[storeId] = new WebAppInfo();
						infoStore[storeId].islocked = WebApp.IsLocked(storeId);
						infoStore[storeId].isUSBApp = WebApp.IsUSBApp(storeId);
						infoStore[storeId].listHandler.Add(new System.WeakReference<IChangedWebAppListener>(listener));
	                }
	            }
            }

            /// <summary>
            /// First removes references whose target, as returned by Ext.Get, equals the listener,
            /// then purges references whose target is gone.
            /// </summary>
            public void UnregisterListener(string storeId, IChangedWebAppListener listener) {
				Logger.Debug(String.Format("storeId:{0}, listener:{1}", storeId, listener));
				if (infoStore.ContainsKey(storeId)) {
	                infoStore[storeId].listHandler.RemoveAll(item => Ext.Get(item) == listener);
					infoStore[storeId].listHandler.RemoveAll(item => Ext.Get(item) == null);
	            }
            }

            /// <summary>
            /// A store id equal to the package name is not cached. Otherwise any existing entry for
            /// either key is replaced, and Save queues a file write.
            /// </summary>
            private void UpdateCache(string packageName, string storedId) {
				if (packageName == storedId) {
					Logger.Debug(String.Format("packageName:{0} / storedId:{1} <- same!! return", packageName, storedId));
					return;
				}
				if (fromPackageToStore.ContainsKey(packageName)) {
					fromPackageToStore.Remove(packageName);
				}
				fromPackageToStore.Add(packageName, storedId);

				if (fromStoreToPackage.ContainsKey(storedId)) {
					fromStoreToPackage.Remove(storedId);
				}
				fromStoreToPackage.Add(storedId, packageName);

				Save();
            }

            /// <summary>
            /// On a miss: package, then its first UI application, then that app's downloadable
            /// record, then StoreId. A null at any step yields false. A successful lookup returns
            /// true even when UpdateCache skips an identical pair.
            /// </summary>
            public bool GetStoredId(string packageName, ref string storedId) {
            	using (new CheckTime("GetStoredId")) {
	            	if (fromPackageToStore.ContainsKey(packageName)) {
	            		storedId = fromPackageToStore[packageName];
	            	} else {
	            		try {
							var package = Tizen.Applications.PackageManager.GetPackage(packageName);
							var appList = package?.GetApplications(Tizen.Applications.ApplicationType.Ui);
							var application = appList?.FirstOrDefault();
							var load = appDB.GetDownloadableApp(application?.ApplicationId);
                            storedId = load?.StoreId;

							Logger.Debug("ApplicationId: " + application?.ApplicationId + " /storedId: " + storedId);
							Logger.Debug("PackageName:" + application?.PackageId);

							if (storedId == null) {
								return false;
							}
							UpdateCache(packageName, storedId);
						}
						catch(DownLoadableAppException e) {
							Logger.Error(e);
							return false;
						}
						catch(Exception e){
							Logger.Error("Can't find '" + packageName +"' :" + e.Message);
							return false;
						}
					}
					return true;
				}
            }

            /// <summary>
            /// On a miss: the database gives the application id for the store id, then the
            /// downloadable record gives the package name, and the pair is cached.
            /// </summary>
            public bool GetPackageName(string storedId, ref string packageName) {
				if (fromStoreToPackage.ContainsKey(storedId)) {
					packageName = fromStoreToPackage[storedId];
					Logger.Debug(String.Format("packageName:{0}", packageName));
                    return true;
                } else {
					try {
						Logger.Debug(String.Format("stored id [{0}]", storedId));
						packageName = appDB.GetAppId(storedId);
						Logger.Debug("AppId:" + packageName);

						var load = appDB.GetDownloadableApp(packageName);
						packageName = load.PackageName;
						Logger.Debug("PackageName: " + packageName);

					    UpdateCache(packageName, storedId);
						Logger.Debug("After UpdateCache");
	                }
	                catch(DownLoadableAppException e) {
						Logger.Debug("Apps is not installed yet : " + e.Message);
	                    return false;
	                }
	                catch(Exception e) {
						Logger.Debug("MESSAGE : " + e.Message);
	                    return false;
	                }
                }
                return true;
            }


            /// <summary>
            /// Same database lookup as GetPackageName but caches only the application id, so the
            /// two caches can hold different subsets.
            /// </summary>
            public bool GetAppId(string storeId, ref string appId) {
				if (fromStoreToApp.ContainsKey(storeId)) {
					appId = fromStoreToApp[storeId];
                    return true;
                } else {
					try {
						Logger.Debug(String.Format("store id : {0}", storeId));
						appId = appDB.GetAppId(storeId);
						Logger.Debug("AppId:" + appId);

						fromStoreToApp[storeId] = appId;
	                }
	                catch(DownLoadableAppException e) {
						Logger.Debug("Apps is not installed yet : " + e.Message);
	                    return false;
	                }
	                catch(Exception e) {
						Logger.Debug("MESSAGE : " + e.Message);
	                    return false;
	                }
                }
                return true;
            }

            /// <summary>
            /// The form is chosen by whether long.Parse throws. "com.a.b" throws, so isNum becomes
            /// true and the id is used as a package name. "3201" and "0123" both parse, so isNum
            /// stays false and the id is used as a store id.
            /// </summary>
            public bool Check(string id, ref string packageName, ref string storedId) {
				var isNum = false;
				try {
					if (long.Parse(id).ToString() == id) {
						Logger.Debug("AAAAA : " + id);
					}
				} catch(Exception) {
					isNum = true;
				}

				if (isNum) {
					if (GetStoredId(id, ref storedId)) {
						packageName = id;
						return true;
					}
					else
						return false;
				} else {
					if (GetPackageName(id, ref packageName)) {
						storedId = id;
						return true;
					} else {
						// When the store-id path fails, an empty storedId output is filled with
						// the input id so callers still get it back.
						if (string.IsNullOrEmpty(storedId)) {
							storedId = id;
						}
						Logger.Debug ("ID:{id} is not packageName and storedId");
						return false;
					}
				}
            }

			/// <summary>
			/// Returns null when the store id has no known package or application id.
			/// </summary>
			public ApplicationInfo GetInstalledApplicationByStoreId(string storeId) {
				// packageName serves only as a gate; both lookups must succeed, and the app id
				// drives the result.
				string packageName = "";
				string appId = "";
				if (GetPackageName(storeId, ref packageName) && GetAppId(storeId, ref appId)) {
					return GetInstalledApplication(appId);
				} 
				else
					return null;
			}

            /// <summary>
            /// Results are cached per app id. If the manager returns null, reading PackageId throws
            /// and null is returned; the cached null makes later calls for that id return null the
            /// same way.
            /// </summary>
            public ApplicationInfo GetInstalledApplication(string appId) {                
                ApplicationInfo appInfo = null;
				try {
					if (dicAppInfo.ContainsKey(appId) == false) {
						Logger.Debug(String.Format("GetInstalledApplication  {0} ", appId));
						dicAppInfo[appId] = Tizen.Applications.ApplicationManager.GetInstalledApplication(appId);
					}
					appInfo = dicAppInfo[appId];
					Logger.Debug(String.Format("GetInstalledApplication  {0}  {1}", appId, appInfo.PackageId));
				} catch(Exception e) {
					Logger.Error(e);
					return null;
				}
				return appInfo;
            }


			/// <summary>
			/// Example: {"extra_data":"{\"type\":\"x\"}"} becomes
			/// {"extra_data":{"type":"x"},"type":"x"}. Invalid JSON, a missing or empty extra_data,
			/// or a missing type returns the input unchanged. Remove then Add moves extra_data to
			/// the end of the object.
			/// </summary>
			public static string ReconstructExtraData(string data) {
				try {
					JObject root = JObject.Parse(data);

					JToken extra;
					if (root.TryGetValue("extra_data", out extra) && !string.IsNullOrEmpty(extra?.ToString())) {
						JObject extra_data = JObject.Parse(extra.ToString());

						JToken type;
						if (extra_data.TryGetValue("type", out type) && !string.IsNullOrEmpty(type?.ToString())) {
							root.Remove("extra_data");
							root.Add("extra_data", extra_data);
							root["type"] = extra_data["type"];

							var result = root.ToString();
							Logger.Debug(String.Format("Reconstruced Data: {0}", result));
							return result;

						} else {
							Logger.Error(String.Format("No type value: [{0}]", extra_data.ToString()));
						}
					} else {
						Logger.Debug("No valid extra_data");
					}
				} catch (Exception e) {
					Logger.Error(String.Format("Exception: {0}", e));
				}
				return data;
			}

			/// <summary>
			/// Lists installed apps of every feature; null when the database call fails.
			/// </summary>
			public List<DownloadableApp> InstalledAppList() {
				try {
					using (new CheckTime("GetAppList")){
						AppDB appdb = new AppDB();
						return appdb.GetAppList(APPFeature.ALL, APPViewMode.INSTALLED_ONLY);
					}
				}
				catch (DownLoadableAppException e) {
					Logger.Error(String.Format("Failed to GetAppList: {0}", e.Message));
				} 
				catch (Exception e) {
					Logger.Exception(e);
				}
				return null;
			}
		}
		/// <summary>
		/// Shared by all wrappers; set and cleared only under autolock.
		/// </summary>
		private static WebAppCommonST singleton = null;
		/// <summary>
		/// Number of constructed wrappers not yet finalized.
		/// </summary>
		private static int refcnt = 0;
		private static object autolock = new object();
    }

}
