/*
 * Keeps the ordered list of component ids for the app layer, stores it in a cache file, and on the
 * Eden profile rebuilds it from a JSON Smart Hub export. The constructor seeds the list when no
 * cache file exists, imports the export, loads apps, runs a one-time purge of web app, browser and
 * TV_PLUS entries while APP_GROUPUI_TIZEN_VERSION is 0, then starts a background pass that refills
 * missing preview data. Edits that change the list write it back through Save. When no export text
 * is found, it asks MakeYourSmarthub for one, and OnComplete stores a "done" value that the next
 * LoadSmartHub or ReloadSmartHub consumes, or schedules a retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.IO;

using CoBA = Tizen.TV.Service.CoBA;
using Common = Tizen.TV.Service.CoBA.Common;
using CoBACore = Tizen.TV.Service.CoBA.Core;
using EventManager = Tizen.TV.Service.CoBA.Common.FSEventManager;

namespace Tizen.TV.Service.CoBA.Core
{
	internal class AppLayerCache : LayerCache, MakeYourSmarthub.ISmartHubListener
	{
		/// <summary>
		/// Preview store written by LoadSmartHub and RestoreWebAppData, each of which ends its
		/// writes with one Save call.
		/// </summary>
		private PreviewManager pm = new PreviewManager();
		private MakeYourSmarthub syncMYSH = new MakeYourSmarthub();
		private ComponentAppLayer parent = null;

		/// <summary>
		/// Primary export read by LoadSmartHub; FN_SMARTHUB2 is read only when Load returns an
		/// empty string for this one.
		/// </summary>
		static readonly string FN_SMARTHUB = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
		static readonly string FN_SMARTHUB2 = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";
		static readonly string FILENAME = ".appLayerCache";

		/// <summary>
		/// Shape of one entry of the JSON export, filled by Newtonsoft from the public fields.
		/// LoadSmartHub acts on launcherApp, appId, contentId, focusedIcon, normalIcon, title and
		/// squareIcon; the rest are only logged or unread.
		/// </summary>
		protected class SmartHub
		{
			public string acceleratorIcon;
			public string appId;
			public string appType;
			public string focusedIcon;
			public string icon;
			public string icon_r;
			public string launcherApp;
			public string contentId;
			public string normalIcon;
			public string order;
			public string squareIcon;
			public string title;
			public string titleLang;
			public string url;

			// initialize default
			public SmartHub()
			{
			}
		}

		// Database Interface
		public AppLayerCache(ComponentAppLayer parent)
		{
			this.parent = parent;
			filename = FILENAME;

			// With no cache file yet, the list starts with the RF live TV component when the tuner
			// count is nonzero, otherwise empty.
			if (!Common.FSFile.Exists(DB.PATH_DATA + filename))
			{
				List<string> applist = new List<string>();

				if (Common.FSSystemProperty.NumberOfTuner != 0)
					applist.Add("s/livetv@RF");

				SetAppList(applist.ToArray<string>());

			}
			LoadSmartHub();
			LoadApps();

			// One-time migration: it runs while the config value is 0 and sets it to 1, so later
			// constructions skip it.
			int dataForInit;
			Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.APP_GROUPUI_TIZEN_VERSION, out dataForInit);
			if(dataForInit == 0)
			{
				Common.Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerSmartHubReset, 1);
				Common.FSConfigAdapter.GetInstance().SetConfigInt(Common.FSConfigAdapter.IntKey.APP_GROUPUI_TIZEN_VERSION, 1);
				Common.Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerSmartHubReset, 0);

				Common.FSLogger.Debug("Delete all webapps.");
				List<string> removeList = new List<string>();
				// Matches are gathered first and removed in a second loop, because removing from
				// applist inside its own foreach would throw.
				foreach (string comp in applist)
				{
					string comp_class_id, resourceId;
					Component.SeperateComponentID(comp, out comp_class_id, out resourceId);

					if (comp_class_id == "d/webapp" ||
						comp_class_id == "org.tizen.browser" ||
						comp == "s/livetv@TVPLUS")
					{
						removeList.Add(comp);
					}
				}

				foreach(string comp in removeList)
				{
					Common.FSLogger.Debug("RemoveComponent [" + comp + "]");
					applist.Remove(comp);
					if (comp == "org.tizen.browser")
					{
						Common.FSLogger.Debug("Change for empty value");
						Common.FSConfigAdapter.GetInstance().SetConfigStr(Common.FSConfigAdapter.StrKey.IPTV_BROWSER_APP_ID, "");
					}
				}

				// After the purge, a set with tuners that has no s/livetv entry left gets the RF
				// one back at index 0.
				if (applist.Find(x => x.StartsWith("s/livetv")) == null && Common.FSSystemProperty.NumberOfTuner != 0)
				{
					string comp = "s/livetv@RF";
					Common.FSLogger.Debug("[No LiveTV Component] Add " + comp + " to show Setup TV.");
					applist.Insert(0, comp);
				}

				Save();
			}

			// Runs after the list is final, so the background pass sees the migrated ids.
			RestorePreviewDB();
		}

		/// <summary>
		/// Asks FSWebApp.AddToHome about each key and records the returned title and icons, with
		/// stored_id set to the key. Keys it rejects are skipped. The preview data is saved once at
		/// the end, and the result is true in every case.
		/// </summary>
		private bool RestoreWebAppData(List<string> lists)
		{
			using (Common.CheckTime checkTime = new Common.CheckTime($"RestoreWebAppData:count:{lists.Count}"))
			{
				foreach (string key in lists)
				{
					string title, focus, unfocus, stored_id;
					if (Common.FSWebApp.AddToHome(key, out title, out focus, out unfocus, out stored_id))
					{
						Common.FSLogger.Debug("id:" + key + " title:" + title + ", focus:" + focus + ", unfocus:" + unfocus);

						pm.Set(key, "focused_icon", focus, false);
						pm.Set(key, "unfocused_icon", unfocus, false);
						pm.Set(key, "title", title, false);
						pm.Set(key, "stored_id", key, false);
					}
				}

				pm.Save();

				return true;
			}
		}

		/// <summary>
		/// Finds listed components with no focused_icon in the preview data and restores them on a
		/// parallel task, then saves the list. Only the browser entry and ids with a nonempty
		/// resource part outside s/livetv are checked, and for those the resource part from
		/// SeperateComponentID is the lookup key.
		/// </summary>
		private void RestorePreviewDB()
		{
			// The task iterates this copy, not applist, which other calls keep editing.
			List<string> temp = new List<string>(applist);
			Common.FSParallelThread.Task((object o) =>
			{
				using (Common.CheckTime checkTime = new Common.CheckTime(nameof(RestorePreviewDB)))
				{
					List<string> webAppList = new List<string>();

					// This local instance is only read for the focused_icon check;
					// RestoreWebAppData writes through the field pm.
					PreviewManager pm = new PreviewManager();
					foreach (string id in temp)
					{
						Common.FSLogger.Debug("APPKEY:" + id);
						string type, compid;
						Component.SeperateComponentID(id, out type, out compid);

						if (id != "org.tizen.browser")
						{
							// Exception handling for stored id format
							if (string.IsNullOrEmpty(compid))
							{
								continue;
							}

							if (type == "s/livetv")
							{
								continue;
							}
						}
						else
						{
							compid = id;
						}

						string orgvalue = "";
						if (pm.Get(compid, "focused_icon", ref orgvalue))
						{
							continue;
						}
						else
						{
							webAppList.Add(compid);
							Common.FSLogger.Debug("Restored ID: <" + compid + ">");
						}
					}
					if (webAppList.Count > 0)
					{
						RestoreWebAppData(webAppList);
						Save();
					}
				}
				return null;
			}
			, null, false);
		}

		/// <summary>
		/// Deletes the cache file without needing an instance; a failure is logged, not thrown.
		/// </summary>
		public static void Clear()
		{
			try
			{
				Common.FSFile.Remove(DB.PATH_DATA + FILENAME);
			}
			catch (Exception e)
			{
				Common.FSLogger.Exception(e);
			}
		}

		public void AddComponent(string id)
		{
			Common.FSLogger.Debug("AddComponent : " + id);
			applist.Add(id);
			Save();
		}

		public void InsertComponent(string previous, string id)
		{
			Common.FSLogger.Debug("InsertComponent : " + previous + " / " + id);

			// find previous position
			int pos = applist.FindIndex(p => p == previous);
			// FindIndex gives -1 when previous is absent, so id then goes to index 0; with [A,B]
			// and previous A the result is [A,id,B].
			applist.Insert(pos + 1, id);

			Save();
		}

		public void RemoveComponent(string id)
		{
			Common.FSLogger.Debug("RemoveComponent " + id);
			applist.Remove(id);
			Save();
		}

		public void RenameComponent(string oldname, string newname)
		{
			// Only the first match is renamed; an unknown name leaves both the list and the file
			// unchanged.
			int index = applist.FindIndex(n => n == oldname);
			if (index >= 0)
			{
				applist[index] = newname;
				Save();
			}
			else
			{
				Common.FSLogger.Debug("Can't find " + oldname);
			}
		}

		public void MoveComponent(int from, int to)
		{
			Common.FSLogger.Debug("MoveComponent from:" + from + ", to:" + to);
			// to indexes the list after the removal: [A,B,C] with from 0 and to 2 becomes [B,C],
			// then [B,C,A]. An out-of-range index throws before Save runs.
			string name = applist[from];
			applist.RemoveAt(from);
			applist.Insert(to, name);
			Save();
		}

		public void Print()
		{
			foreach (string name in applist)
			{
				Common.FSLogger.Debug("Print applist id:" + name);
			}
		}

		/// <summary>
		/// Listener callback for requests sent by CheckMakeYourSmartHub or RetryMakeYourSmartHub.
		/// Success stores "done", which makes the next LoadSmartHub import the export. Failure
		/// schedules a retry only while ChangeAppLayer is 0, so requests repeat until one succeeds
		/// or that value changes.
		/// </summary>
		public void OnComplete(bool success)
		{
			Common.FSLogger.Error("OnComplete:" + success);
			if (success)
			{
				Common.FSConfigAdapter.GetInstance().SetConfigStr(Common.FSConfigAdapter.StrKey.MakeYourSmartHub, "done");
			}
			else
			{
				Common.FSLogger.Error("ChangeAppLayer:" + Common.Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer));
				if (Common.Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer) == 0)
				{
					Common.FSEventManager.Send(
						CbRetryMakeYourSmartHub,
						new Common.FSEventManager.Object((global::System.Object)this),
						Common.FSEventManager.Priority.Low);
				}
			}
		}
		public void CbRetryMakeYourSmartHub(Common.FSEventManager.Object obj)
		{
			RetryMakeYourSmartHub();
		}

		public async void RetryMakeYourSmartHub()
		{
			// Waits one second, then asks again with this as listener, so the result returns to
			// OnComplete.
			await global::System.Threading.Tasks.Task.Delay(1000);
			syncMYSH.RequestMakeYourSmartHub(this);
		}

		/// <summary>
		/// Rebuilds the list from the export when a trigger is set: TryMakeYourSmartHub is 1, the
		/// stored MakeYourSmartHub value is "done", or force is true.
		/// </summary>
		protected void LoadSmartHub(bool force = false)
		{
			// The import only runs for the Eden profile (the package db/first_screen/type names);
			// every other profile keeps its current list.
			if (!Internal.IsEdenProfile)
			{
				Common.FSLogger.Debug("It is not Eden profile, ignore it");
			}
			else
			{
				using (Common.CheckTime checkTime = new Common.CheckTime(nameof(LoadSmartHub)))
				{
					string makeYourSmart_value;
					bool bret = Common.FSConfigAdapter.GetInstance().GetConfigStr(Common.FSConfigAdapter.StrKey.MakeYourSmartHub, out makeYourSmart_value);
					Common.FSLogger.Debug("RET: " + bret + " KEY_MAKE_YOUR_SMARTHUB:" + makeYourSmart_value.Length + "->" + makeYourSmart_value);

					FileInfo file = new FileInfo(DB.PATH_DATA + filename);

					Common.FSLogger.Debug("file Path: " + DB.PATH_DATA + filename);
					Common.FSLogger.Debug("file.Exists: " + file.Exists);
					Common.FSLogger.Debug("force:  " + force.ToString());

					int isAgree = 0;
					Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.SMART_LAUNCHER_AGREEMENT, out isAgree);
					Common.FSLogger.Debug("isAgree:" + isAgree);

					List<string> list = new List<string>();
					List<string> webappList = new List<string>();
					List<string> othersList = new List<string>();

					if (Common.Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.TryMakeYourSmartHub) == 1 || makeYourSmart_value == "done" || force)
					{
						// Both triggers are cleared before anything is read, so each trigger leads
						// to one attempt even if parsing later fails.
						Common.Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TryMakeYourSmartHub, 0);

						Common.FSConfigAdapter.GetInstance().SetConfigStr(Common.FSConfigAdapter.StrKey.MakeYourSmartHub, "");

						// try to load if FromSmarthubToFS.txt file exist
						if (isAgree == 1)
						{
							Common.FSLogger.Debug("LoadSmartHub START");

							string text = Load(FN_SMARTHUB);
							if (text == "")
							{
								text = Load(FN_SMARTHUB2);
							}

							Common.FSLogger.Debug("DEBUG");
							if (text != null && text != "")
							{
								Common.FSLogger.Debug("DEBUG prev JsonConvert.DeserializeObject<List<SmartHub>>(text);");
								try
								{
									Common.FSLogger.Debug("TEXT:" + text);
									List<SmartHub> list2 = JsonConvert.DeserializeObject<List<SmartHub>>(text);
									Common.FSLogger.Debug("DEBUG next JsonConvert.DeserializeObject<List<SmartHub>>(text);");

									int i = 0;
									if (list2 != null)
									{
										foreach (SmartHub sh in list2)
										{
											i++;
											Common.FSLogger.Debug("----------------- " + i);
											Common.FSLogger.Debug("acceleratorIcon : " + sh.acceleratorIcon);
											Common.FSLogger.Debug("appId           : " + sh.appId);
											Common.FSLogger.Debug("appType         : " + sh.appType);
											Common.FSLogger.Debug("focusedIcon     : " + sh.focusedIcon);
											Common.FSLogger.Debug("icon_r          : " + sh.icon_r);
											Common.FSLogger.Debug("launcherApp     : " + sh.launcherApp);
											Common.FSLogger.Debug("contentId       : " + sh.contentId);
											Common.FSLogger.Debug("normalIcon      : " + sh.normalIcon);
											Common.FSLogger.Debug("order           : " + sh.order);
											Common.FSLogger.Debug("title           : " + sh.title);
											Common.FSLogger.Debug("titleLang       : " + sh.titleLang);
											Common.FSLogger.Debug("url             : " + sh.url);

											// Entries marked not for the launcher and TV_PLUS ids
											// are left out. A missing launcherApp or appId field
											// throws, which the catch below logs, ending the
											// import and keeping the stored row.
											if (sh.launcherApp.Contains("false") || sh.appId.Contains("TV_PLUS") == true)
											{
												continue;
											}

											// Ids other than the browser become web app component
											// ids through CompWebApp.CLASS_ID, while the preview
											// data below stays keyed by the raw appId.
											string compid = sh.appId;
											string sCid = compid;
											if(compid != "org.tizen.browser")
											{
												sCid = Component.ComponentID(CompWebApp.CLASS_ID, compid);
											}

											// Entries with this contentId go to webappList, which
											// is put at the front of the final list; all others
											// follow in file order. Each list drops repeated
											// component ids.
											if (sh.contentId == "QUAVILOR_SERVICE1")
											{
												if (!webappList.Contains(sCid))
												{
													webappList.Add(sCid);
												}
											}
											else
											{
												if (!othersList.Contains(sCid))
												{
													othersList.Add(sCid);
												}
											}

											pm.Set(compid, "focused_icon", sh.focusedIcon, false);
											pm.Set(compid, "unfocused_icon", sh.normalIcon, false);
											pm.Set(compid, "title", sh.title, false);
											pm.Set(compid, "stored_id", sh.appId, false);
											pm.Set(compid, "contentId", sh.contentId, false);
											pm.Set(compid, "squareIcon", sh.squareIcon, false);
											pm.Set(compid, "type", "WebAppLauncher", true);
										}
									}
									Common.FSLogger.Debug("AppLayerCache STEP3");
								}
								catch (Exception e)
								{
									Common.FSLogger.Exception(e);
									return;
								}
							}
							else
							{
								// With no export text, the request goes out through the event
								// manager and the code below still runs, so the list becomes only
								// what the reset listeners produce from an empty list.
								Common.FSEventManager.Send(
									CheckMakeYourSmartHub,
									new Common.FSEventManager.Object((global::System.Object)this),
									Common.FSEventManager.Priority.Low);
							}

							list = list.Concat(othersList).ToList();
							// Listeners may change the list through ref, so their additions sit
							// after othersList, and webappList is then inserted ahead of
							// everything.
							HandlerManager.GetInstance().InvokeResetListener(ref list);

							list.InsertRange(0, webappList);

							foreach (string test in list)
							{
								Common.FSLogger.Debug("name:" + test);
							}
							SetAppList(list.ToArray<string>());
							pm.Save();
						}
						else
						{
							// Without agreement, the list starts empty and is applied only if the
							// reset listeners changed its count; webappList is empty here, so the
							// insert adds nothing.
							int count = list.Count<string>();
							HandlerManager.GetInstance().InvokeResetListener(ref list);
							if (count != list.Count<string>())
							{
								list.InsertRange(0, webappList);

								foreach (string test in list)
								{
									Common.FSLogger.Debug("name:" + test);
								}

								SetAppList(list.ToArray<string>());
								pm.Save();
							}
						}
					}
				}
			}
		}

        private void CheckMakeYourSmartHub(Common.FSEventManager.Object obj)
        {
			// Sends the request whose outcome arrives in OnComplete.
			syncMYSH.RequestMakeYourSmartHub(this);
        }

        /// <summary>
        /// Public way to re-run the import followed by LoadApps, in the same order as the
        /// constructor.
        /// </summary>
        public void ReloadSmartHub(bool force = false)
		{
			LoadSmartHub(force);
			LoadApps();
		}
    }
}
