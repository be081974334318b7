/*
 * Exercises PreviewManager and DownloadManager: storing keyed preview entries and reading them
 * back as JSON, delivering update callbacks to registered listeners, and downloading an image
 * referenced by a preview value. A later step checks that the downloaded file no longer exists.
 * Several tests depend on state left by earlier ones. TC_DecRef stores the local path that
 * TC_CheckReference checks. TC_Sync resets answer and keeps a listener in static fields, which
 * TC_ProcessEvent and TC_RemoveGPM then use.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;

namespace Testcase
{
	public class TCPreviewManager : TC
	{
		/// <summary>
		/// Set to 1 by the listeners' OnUpdate; tests reset it to 0 before triggering an update and
		/// then assert on it.
		/// </summary>
		public int answer = 0;
		static string url = "http://images.example/20160124_167/sample_JPEG/02-2016-01-23_12.47.08.jpg";
		private string local = null;

		static string PACKAGENAME = "RN1MCdNq8t";

		public void Precondition()
		{
			PreviewManager.Clear();
			DownloadManager.Clear();
		}

		private void TC_Set()
		{
			PreviewManager pm = new PreviewManager();
			List<string> childs = new List<string>();
			childs.Add("csfs");
			pm.SetChilds("tvswlab", childs, false);
			pm.Set("tvswlab", "root", "1", false);
			pm.Set("csfs", "jdoe21", "John Doe", false);
			pm.Set("csfs", "anna.smith", "Anna Smith", false);
			pm.Set("csfs", "bj21.jones", "Ben Jones", false);
			pm.Save();

			string data = pm.Data("csfs");
			// Accepts the stored entries in either compact or indented JSON form, with the three
			// keys in the order they were set.
			DTF.ASSERT("PreviewManager::Set/Data", (
					data == @"{""jdoe21"":""John Doe"",""anna.smith"":""Anna Smith"",""bj21.jones"":""Ben Jones""}"
					||
					data == @"{
  ""jdoe21"": ""John Doe"",
  ""anna.smith"": ""Anna Smith"",
  ""bj21.jones"": ""Ben Jones""
}"
					), "TC_Set", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCPreviewManager.cs", 51);
			
			Logger.Debug("DATA: " + data);
		}

		/// <summary>
		/// Registers itself for "csfs" with its own PreviewManager on construction; OnUpdate flags
		/// the owning test through answer.
		/// </summary>
		class Listener : IContentStatusListener
		{
			TCPreviewManager manager;
			PreviewManager pm = new PreviewManager();

			public Listener(TCPreviewManager manager)
			{
				this.manager = manager;
				pm.RegisterContentStatusListener(this, "csfs");
			}

			// Destructor
			~Listener()
			{
				// Runs only when the garbage collector finalizes the listener, so this message
				// shows the instance was collected.
				Logger.Debug("Listener Destructor");
				pm = null;
			}

			public void OnUpdate(string id)
			{
				manager.answer = 1;
				Logger.Debug("OnUpdate: " + id);
			}
		}

		private void TC_Register()
		{
			Listener listener = new Listener(this);
		}

		private void TC_Unregister()
		{
			PreviewManager pm = new PreviewManager();
			Listener listener = new Listener(this);
			pm.UnregisterContentStatusListener(listener, "csfs");
		}

		private void TC_Callback()
		{
			PreviewManager pm = new PreviewManager();

			Listener listener = new Listener(this);
			pm.RegisterContentStatusListener(listener, "csfs");

			// Because answer is reset just before Set and Notify and asserted right after Notify,
			// the test passes only if OnUpdate runs before Notify returns.
			answer = 0;
			pm.Set("csfs", "jdoe21", "John Doe 2", true);
			pm.Notify("csfs");

			DTF.ASSERT("PreviewManager::Callback", answer == 1, "TC_Callback", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCPreviewManager.cs", 107);
		}

		private void TC_DownloadImage()
		{
			PreviewManager pm = new PreviewManager();
			pm.Set("csfs", "focused_icon", url, true);

			// This three-second sleep is the only wait before the path is queried; the assertion
			// then requires a non-empty path.
			Thread.Sleep(3000);

			DownloadManager dm = new DownloadManager();
			string path = dm.GetPath(url, false);

			Logger.Debug("LOCAL FILEPATH:" + path);
			DTF.ASSERT("PreviewManager::DownloadManager", path.Length != 0, "TC_DownloadImage", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCPreviewManager.cs", 126);
		}

		private void TC_DecRef()
		{
			Component parent = Singleton<ComponentManager>.GetInstance().Instance("d/webapp.layer.tile@csfs", null);

			Thread.Sleep(1000);

			DownloadManager dm = new DownloadManager();
			// Kept in the field local because TC_CheckReference later expects this file, which
			// must exist now, to be gone.
			local = dm.GetPath(url, false);

			DTF.ASSERT("PreviewManager::IncReferenceCount", new System.IO.FileInfo(local).Exists, "TC_DecRef", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCPreviewManager.cs", 136);
			Logger.Debug("LOCALPATH: " + local);
		}

		private void TC_CheckImage()
		{
		}

		private void TC_CheckReference()
		{
			// Relies on TC_DecRef having set local; it passes only if that file has been removed.
			DTF.ASSERT("PreviewManager::DecReferenceCount",
				!(new System.IO.FileInfo(local).Exists), "TC_CheckReference", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCPreviewManager.cs", 150);
		}

		/// <summary>
		/// gpm and listener are static, so the objects stay referenced after TC_Sync returns until
		/// TC_RemoveGPM sets both to null.
		/// </summary>
		static PreviewManager gpm = null;
		void TC_Sync()
		{
			gpm = new PreviewManager();
			PreviewManager pm = new PreviewManager();

			answer = 0;
			listener = new WListener(this);

			List<string> childs = new List<string>();
			childs.Add(PACKAGENAME);
			pm.SetChilds("csfs", childs, true);

			pm.Update(PACKAGENAME);

			// Three one-second sleeps, logging 2, 1 and 0, before the method returns.
			int n = 3;
			while (n-- != 0)
			{
				Logger.Debug(string.Format("SLEEP {0}s", n));
				Thread.Sleep(1000);
			}
		}

		static WListener listener = null;
		/// <summary>
		/// Same as Listener but registered under PACKAGENAME, the child set in TC_Sync, and without
		/// a finalizer.
		/// </summary>
		class WListener : IContentStatusListener
		{
			TCPreviewManager manager;
			PreviewManager pm = new PreviewManager();

			public WListener(TCPreviewManager manager)
			{
				this.manager = manager;
				pm.RegisterContentStatusListener(this, PACKAGENAME);
			}

			public void OnUpdate(string id)
			{
				manager.answer = 1;
				Logger.Debug("OnUpdate: " + id);
			}
		}

		void TC_ProcessEvent()
		{
			// Passes only if a WListener's OnUpdate ran after TC_Sync reset answer to 0.
			DTF.ASSERT("OnDownloadComplete", answer == 1, "TC_ProcessEvent", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCPreviewManager.cs", 196);
		}

		void TC_Sync2()
		{
			PreviewManager pm = new PreviewManager();
			pm.Update(PACKAGENAME);

			int n = 3;
			while (n-- != 0)
			{
				Logger.Debug(string.Format("SLEEP {0}s", n));
				Thread.Sleep(1000);
			}
		}

		void TC_RemoveAndInsert()
		{
			PreviewManager pm = new PreviewManager();
			pm.Remove("csfs", false);

			// Sets focused_icon again with the same url right after the csfs entry is removed.
			pm.Set("csfs", "focused_icon", url, true);
		}

		void TC_RemoveGPM()
		{
			gpm = null;
			listener = null;
		}
	}
}
