/*
 * Tests SourceManager through its singleton. Positive cases check that every current source has
 * info, a defined type and a category. Negative cases pass NO_VALUE or null and expect a null
 * result, Undefined, false or an exception. TC_GetInstance_P must run first, because it assigns
 * the sm field that every other test dereferences. It also registers two handlers that only log,
 * waits for phase one readiness and sleeps DELAY_FOR_INIT milliseconds.
 */
using System;
using System.Collections.Generic;
using Tizen;
using System.Linq;

using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Manager.Source;

using Tizen.Tv.App.FirstScreen.Common;

using System.Threading;

namespace Testcase
{
	public class TCSourceManager : TC
    {
		private SourceManager sm = null;
		/// <summary>
		/// The registered delegates are kept in fields, so this object holds the exact instances it
		/// passed to RegisterEventHandler.
		/// </summary>
		private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
		private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

		static readonly string NO_VALUE = "no value";
		/// <summary>
		/// Milliseconds slept after WaitForReady in TC_GetInstance_P.
		/// </summary>
		static readonly int DELAY_FOR_INIT = 1000;

		public void Precondition()
		{

		}

		public void Postcondition()
		{

		}

		void TC_GetInstance_P()
		{
			sm = SourceManager.GetInstance();

			DTF.ASSERT("[P] SourceManager::GetInstance", sm != null, "TC_GetInstance_P", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 57);

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            // The null-conditional calls skip registration when GetInstance returned null, a case
            // the assertion above reports as a failure.
            sm?.RegisterEventHandler(delegateSourceListChangedEvent, false);
            sm?.RegisterEventHandler(delegateCurrentSourceEvent);
            sm?.WaitForReady(SourceManager.EReadyForUse.Phase1);

            Thread.Sleep(DELAY_FOR_INIT);
		}

		void TC_GetCurrentList_P()
		{
			List<string> ret = null;
			sm.GetCurrentList(out ret);

			DTF.ASSERT("[P] SourceManager::GetCurrentList", ret != null, "TC_GetCurrentList_P", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 71);
		}

		void TC_GetSourceInfo_P()
		{
			bool bSuc   = true;
			List<string> csfsList = null;

			sm.GetCurrentList(out csfsList);

			// An empty list leaves bSuc true, so the test passes; the first source with null info
			// fails it and ends the loop.
			foreach (string csfsKey in csfsList)
			{
				SourceInfo info = null;
				sm.GetSourceInfo(csfsKey, out info);

				if (info == null)
				{
					bSuc = false;
					break;
				}
			}

			DTF.ASSERT("[P] SourceManager::GetSourceInfo", bSuc, "TC_GetSourceInfo_P", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 88);
		}

		void TC_GetSourceInfo_N()
		{
			SourceInfo ret = null;
			// NO_VALUE is used as a key that names no source, so the out value must stay null.
			sm.GetSourceInfo(NO_VALUE, out ret);
				
			DTF.ASSERT("[N] SourceManager::GetSourceInfo", ret == null, "TC_GetSourceInfo_N", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 94);
		}

		void TC_GetSourceType_P()
		{
			bool bSuc			= true;
			List<string> csfsList = null;

			sm.GetCurrentList(out csfsList);

			foreach (string csfsKey in csfsList)
			{
				// A source reporting Undefined fails the test, following the same early-exit
				// pattern as the info check.
				if (sm.SourceType(csfsKey) == ESourceType.Undefined)
				{
					bSuc = false;
					break;
				}

			}

			DTF.ASSERT("[P] SourceManager::GetSourceType", bSuc, "TC_GetSourceType_P", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 110);
		}

		void TC_GetSourceType_N()
		{
			DTF.ASSERT("[N] SourceManager::GetSourceType", sm.SourceType(NO_VALUE) == ESourceType.Undefined, "TC_GetSourceType_N", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 115);
		}

		void TC_IsCurrentSource_N()
		{
			DTF.ASSERT("[N] SourceManager::IsCurrentSource", sm.IsCurrentSource(NO_VALUE) == false, "TC_IsCurrentSource_N", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 245);
		}

		void TC_SourceCategory_P()
		{
			List<string> list;
			sm.GetCurrentList(out list);

			ESourceCategory type = ESourceCategory.None;
			SourceInfo info;
			// First() throws InvalidOperationException on an empty list, so this test needs at
			// least one current source.
			sm.GetSourceInfo(list.First(), out info);
			DTF.ASSERT("[P] SourceManager::SourceCategory", (type=sm.SourceCategory(info)) != ESourceCategory.None, "TC_SourceCategory_P", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 253);
		}

		void TC_SourceCategory_N()
		{
			// ok becomes false only when SourceCategory(null) throws, so the assertion passes only
			// if that call throws.
			bool ok = true;
			try
			{
				sm.SourceCategory(null);
			}
			catch (Exception e)
			{
				Logger.Debug(string.Format("Negative TC Result - {0}", e));
				ok = false;
			}
			
			DTF.ASSERT("[N] SourceManager::SourceCategory", ok == false, "TC_SourceCategory_N", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/Testcase/Testcase/TCSourceManager.cs", 269);
		}

		private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
		{
			Logger.Debug(string.Format("{0} : {1}", e, e.sourceID));
		}

		private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
		{
			Logger.Debug(string.Format("{0} : {1}", e, e.ToString()));
		}
	}
}
