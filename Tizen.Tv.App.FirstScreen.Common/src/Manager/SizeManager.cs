/*
 * Caches image dimensions per url in a lazily created single instance, with LoadData and SaveData
 * moving the whole map to and from one JSON line in a file under DB.PATH_DATA. GetImageSize
 * consults the cache and, on a miss, has AnalyzeImageSize read the header through ImageInfo and
 * store the result. Failures are cached too, as negative sentinel sizes, so a url is not analysed
 * again while its entry remains.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Common.Manager
{
	public class SizeManager
	{
		private static readonly string filename = ".imageSize";

		private Dictionary<string, Size> dictionary =
			new Dictionary<string, Size>();

		public class Size
		{
			public int width;
			public int height;
			public long tick = 0;

			public Size(int w, int h) {
				tick = Logger.CurrentTime();
				width = w;
				height = h;
			}
		} // Size

		/*
		 * Data
		 */
		protected void LoadData() {
			FileInfo info = new FileInfo((DB.PATH_DATA + filename));
			try {
				using (FileStream stream = info.Open(FileMode.Open)) {
					using (StreamReader reader = new StreamReader(stream)) {
						string json = reader.ReadLine();
						dictionary = JsonConvert.DeserializeObject<Dictionary<string, Size>>(json);
					}
				}
			} catch (Exception e) {
				Logger.Debug("File not found : " + e.Message);
			}
		}

		protected void SaveData() {
			FileInfo info = new FileInfo((DB.PATH_DATA + filename));
			// Save all data
			info.Delete();
			// The old file is deleted first, so OpenOrCreate starts empty and no tail of a longer
			// earlier JSON line remains.
			using (FileStream stream = info.Open(FileMode.OpenOrCreate)) {
				using (StreamWriter writer = new StreamWriter(stream)) {
					string json = JsonConvert.SerializeObject(dictionary);
					writer.WriteLine(json);
				}
			}
		}

		public bool GetSize(string url, out int width, out int height) {
			if (!dictionary.ContainsKey(url)) {
				// -1 means there is no data in db.
				width = -1;
				height = -1;
				return false;
			}

			Size size= dictionary[url];
			width = size.width;
			height = size.height;
			return true;
		}

		public void SetSize(string url, int width, int height) {
			if (!dictionary.ContainsKey(url)) {
				// set data when there is no data in db
				if (dictionary.Count > 150) {
					// Eviction runs only when adding a new url to more than 150 entries. Entries
					// older than 60, then 40, then 20 times 1000 Logger.CurrentTime units are
					// collected, stopping at the first pass that finds any; if none qualify even
					// at 20, nothing is removed and the map keeps growing. Updates to an existing
					// url do not refresh its tick.
					int threshold = 60;
					List<string> removable = new List<string>();
					do {
						foreach (KeyValuePair<string, Size> pair in dictionary) {
							if (pair.Value.tick < Logger.CurrentTime() -1000 *threshold) {
								removable.Add(pair.Key);
							}
						}
						threshold -= 20;
					} while (removable.Count == 0 && threshold > 0);
					if(removable.Count  > 0) {
						foreach(string key in removable) {
							dictionary.Remove(key);
						}
					}
				}
				Size size = new Size(width, height);
				dictionary[url] = size;
			} else {
				// update with new image size.
				dictionary[url].width = width;
				dictionary[url].height = height;
			}
		}

		/// <summary>
		/// Stores -2 by -2 when the header is not recognised and -1 by -1 when the file or
		/// directory is missing; any other exception stores nothing, so a later GetImageSize call
		/// analyses again.
		/// </summary>
		public bool AnalyzeImageSize(string url) {
			int width = 0;
			int height = 0;
			try {
				if (ImageInfo.GetImageSize(url, out width, out height)) {
					SetSize(url, width, height);
					return true;
				}

				{
					// if fail.
					SetSize(url, -2, -2);
					Logger.Error($"Failed to analyze image size for {url}");
					return false;
				}
			} catch (DirectoryNotFoundException ex) {
				SetSize(url, -1, -1);
				Logger.Error($"Failed to analyze image size for {url}: " + ex);
			} catch (FileNotFoundException ex) {
				SetSize(url, -1, -1);
				Logger.Error($"Failed to analyze image size for {url}: " + ex);
			} catch (Exception ex) {
				Logger.Exception(ex);
			}

			return false;
		}

		/// <summary>
		/// Returns true whenever an entry exists, including the negative sentinel sizes, so callers
		/// must check width and height; false with 0 by 0 only when AnalyzeImageSize left no entry.
		/// </summary>
		public bool GetImageSize(string url, out int width, out int height) {
			if (!dictionary.ContainsKey(url)) {
				AnalyzeImageSize(url);
			}

			if (dictionary.ContainsKey(url)) {
				width = dictionary[url].width;
				height = dictionary[url].height;
				Logger.Debug($"GetImageSize {url} : {width}X{height}");
				return true;
			} else {
				width = height = 0;
				return false;
			}
		}

		/*
		 * Singletone
		 */
		protected SizeManager() {

		}

		private static SizeManager instance = null;

		public static SizeManager GetInstance() {
			if (instance == null) {
				instance = new SizeManager();
			}
			return instance;
		}
	} // SizeManager
} // Common.Manager
