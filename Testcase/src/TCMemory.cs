/*
 * Measures how much memory app objects and image loads use, logging both the change in managed
 * heap size and the change in process memory statistics around each allocation. BeginMemory
 * records a baseline in the static fields size and MEM, and EndMemory compares current figures
 * against it, so each End call must follow a Begin call. The loop tests repeat one construction
 * five times between such a pair. The image tests split the pair across two methods that share
 * static views and must run in order, pausing in Wait for a check file before measuring.
 */
using System;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Testcase
{
	public class TCMemory : TC
	{
		/// <summary>
		/// Red container created by TC_Memory6 and reused by TC_Memory7, so TC_Memory7 needs
		/// TC_Memory6 to have run first.
		/// </summary>
		public static View myView = null;
		private void Precondition()
		{
		}

		private void Postcondition()
		{
		}

		/// <summary>
		/// Managed heap size taken by BeginMemory, which EndMemory subtracts from the new total.
		/// </summary>
		private static long size = 0;
		/// <summary>
		/// Logs the heap total five times around a local string reassignment; passing true forces a
		/// full collection before each reading.
		/// </summary>
		private static void func()
		{
			string temp = "1234567890";
			Logger.Debug("MEMORY:" + GC.GetTotalMemory(true));
			temp = "123";
			Logger.Debug("MEMORY:" + GC.GetTotalMemory(true));
			Logger.Debug("MEMORY:" + GC.GetTotalMemory(true));
			Logger.Debug("MEMORY:" + GC.GetTotalMemory(true));
			Logger.Debug("MEMORY:" + GC.GetTotalMemory(true));
		}

		/// <summary>
		/// Baseline holding the numeric fields of the Process line in the order they appear;
		/// MEMOffset holds later readings minus this baseline, slot by slot.
		/// </summary>
		private static long[] MEM = new long[7];
		private static long[] MEMOffset = new long[7];
		/// <summary>
		/// For example, if the second numeric field reads 5000 at Begin and 5200 at End,
		/// MEMOffset[1] becomes 200 and is logged as Rss.
		/// </summary>
		private static void updateMemStateInfo(bool bfirstTime)
		{
			int num = 0;

			string[] lines = File.ReadAllLines(@"/proc/self/vd_memstat");
			foreach (string line in lines)
			{
				// RemoveEmptyEntries collapses runs of padding spaces, so column alignment yields
				// no empty tokens.
				string[] split = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
				// Only a line whose first token is Process and which has more than seven tokens is
				// read.
				if (split.Length > 7 && split[0] == "Process")
				{
					int i = 0;
					foreach (string s in split)
					{
						// Tokens that fail to parse, such as the leading word Process, are skipped
						// without advancing i, so i counts numeric fields only.
						bool done = int.TryParse(s, out num);
						if (true == done)
						{
							if (true == bfirstTime)
							{
								MEM[i++] = num;
							}
							else
							{
								// i is advanced after the subtraction, so both arrays are indexed
								// by the same field.
								MEMOffset[i] = num - MEM[i];
								i++;
							}
						}
					}
				}
			}

			// The first call only records the baseline; later calls log their offsets against it.
			if (false == bfirstTime)
			{
				Logger.Debug(String.Format("MEMORY [VMSize]: {0}, [Rss]: {1}, [Rss_max]: {2},", MEMOffset[0], MEMOffset[1], MEMOffset[2]) +
										String.Format(" [Shared]: {0},  [Private]: {1},  [Pss]: {2},  [Swap]: {3}",
										MEMOffset[3], MEMOffset[4], MEMOffset[5], MEMOffset[6]));
			}
		}

		private static void BeginMemory()
		{
			size = GC.GetTotalMemory(true);
			updateMemStateInfo(true);
		}

		/// <summary>
		/// For example, a baseline of 1000000 and a new total of 1004096 logs "MEMORY: Component:
		/// 4096" before the process offsets.
		/// </summary>
		private static void EndMemory(string module)
		{
			long newSize = GC.GetTotalMemory(true);

			Logger.Debug(String.Format("MEMORY: {0}:    {1}", module, newSize - size));

			updateMemStateInfo(false);
		}

		/// <summary>
		/// Polls up to ten times, one second apart, for a file named check. When the file is found,
		/// it is deleted so the next Wait needs a new one. Otherwise the method returns after about
		/// ten seconds.
		/// </summary>
		private static void Wait()
		{
			int n = 10;
			while (n-- != 0)
			{
				string filePath = string.Format("/home/owner/apps_rw/{0}/data/check", DB.PACKAGE_NAME);
				FileInfo fileInfo = new FileInfo(filePath);
				if (fileInfo.Exists)
				{
					try
					{
						FileInfo fInfo = new FileInfo(filePath);
						if (fInfo.Exists)
						{
							fInfo.Delete();
						}
					}
					catch (Exception ex)
					{
						Logger.Exception(ex);
					}

					// break follows the try block, so a failed delete is logged and still ends the
					// polling.
					break;
				}
				else
				{
					System.Threading.Thread.Sleep(1000);
					// n is decremented in the loop test, so the logged counts run from 9 down to
					// 0.
					Logger.Debug("SLEEP COUNT:" + n);
				}
			}
		}

		/// <summary>
		/// The test subclasses add nothing beyond their bases, and their Update overrides are
		/// empty.
		/// </summary>
		public class CompTest : Component
		{
			public CompTest(Component parent, String classId, String instanceId)
				: base(parent, classId, instanceId)
			{
			}
		}

		public class ElementTest : Element
		{
			public ElementTest(Entity parent, String json = null)
				: base(parent, json)
			{
			}

			public override void Update()
			{
			}
		}

		public class MenuItemTest : MenuItem
		{
			public override void Update()
			{
			}
		}

		private static void TC_Memory1()
		{
			func();
		}

		private static void TC_Memory2()
		{
			for (int i = 0; i < 5; ++i)
			{
				BeginMemory();

				CompTest comp = new CompTest(null, "123", "456");

				EndMemory("Component");

				comp = null;
			}

			for (int i = 0; i < 5; ++i)
			{
				BeginMemory();

				ElementTest element = new ElementTest(null, null);

				EndMemory("Element");

				element = null;
			}
		}

		private static void TC_Memory3()
		{
			for (int i = 0; i < 5; ++i)
			{
				BeginMemory();

				MenuItemTest item = new MenuItemTest();

				EndMemory("MenuItem");

				item = null;
			}
		}

		private static void TC_Memory4()
		{
			for (int i = 0; i < 5; ++i)
			{
				BeginMemory();

				DownloadManager dm = new DownloadManager();

				EndMemory("DownloadManager");

				dm = null;
			}
		}

		private static void TC_Memory5()
		{
			for (int i = 0; i < 5; ++i)
			{
				BeginMemory();

				ComponentSystemLayer sl = new ComponentSystemLayer(null, "system");

				EndMemory("ComponentSystemLayer");

				sl = null;
			}
		}

		private static ImageView myImageView = null;
		/// <summary>
		/// Adds the container to the default layer, waits, takes the baseline and attaches an
		/// ImageView of the full-size picture; TC_CheckSize6 ends this measurement through the
		/// static myImageView.
		/// </summary>
		private static void TC_Memory6()
		{
			myView = new View();
			myView.Size2D = new Size2D(1920, 500);
			myView.Position = new Position(0, 580, 0);
			myView.BackgroundColor = Color.Red;
			myView.PivotPoint = PivotPoint.TopLeft;
			Window.Instance.GetDefaultLayer().Add(myView);

			Wait();

			BeginMemory();

			myImageView = new ImageView();
			myImageView.ResourceUrl = string.Format("/home/owner/apps_rw/{0}/res/FullSize.png", DB.PACKAGE_NAME);
			myImageView.PivotPoint = PivotPoint.TopLeft;
			myImageView.Name = "MyImageView";
			myImageView.Size2D = new Size2D(1920, 500);
			myView.Add(myImageView);
		}

		/// <summary>
		/// Waits again before ending the measurement begun in TC_Memory6, then disposes the view
		/// and clears the field for TC_Memory7.
		/// </summary>
		private static void TC_CheckSize6()
		{
			Wait();

			EndMemory("MemoryForFullsizeBG");

			myImageView.Dispose();
			myImageView = null;
		}

		/// <summary>
		/// Unlike TC_Memory6, this skips the initial Wait and loads the small image into the
		/// existing myView; TC_CheckSize7 finishes the measurement.
		/// </summary>
		private static void TC_Memory7()
		{
			BeginMemory();

			myImageView = new ImageView();
			myImageView.ResourceUrl = string.Format("/home/owner/apps_rw/{0}/res/small.png", DB.PACKAGE_NAME);
			myImageView.PivotPoint = PivotPoint.TopLeft;
			myImageView.Name = "MyImageView";
			myImageView.Size2D = new Size2D(1920, 500);
			myView.Add(myImageView);
		}

		private static void TC_CheckSize7()
		{
			Wait();

			EndMemory("MemoryFor1x1sizeBG");

			myImageView.Dispose();
			myImageView = null;
		}
	}
}
