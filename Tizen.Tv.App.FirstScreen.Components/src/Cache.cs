/*
 * Reads and writes whole text files for subclasses. Load returns the full file text, or an empty
 * string when the file or its folder does not exist. Save replaces the file's content and reports
 * success as a bool.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public class Cache
	{
		protected string Load(string filename)
		{
			Logger.Debug("Load:"+filename);
			string data = null;

			try
			{
				FileInfo fi = new FileInfo(filename);
				using (FileStream fs = fi.Open(FileMode.Open))
				{
					using (StreamReader sr = new StreamReader(fs))
					{
						data = sr.ReadToEnd();
					}
				}
			}
			catch (DirectoryNotFoundException e)
			{
				Logger.Debug("> "+e.Message);
				return "";        // 캐시된 화면이 없기 때문에 에러 처리 하지 않고 그냥 리턴.
			}
			catch (FileNotFoundException e)
			{
				Logger.Debug("> "+e.Message);
				return "";        // 캐시된 화면이 없기 때문에 에러 처리 하지 않고 그냥 리턴.
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				throw e;
			}

			return data;
		}

		protected bool Save(string filename, string data)
		{
			try
			{
				FileInfo fi = new FileInfo(filename);
				// FileMode.Create truncates an existing file, so a shorter save leaves no old
				// trailing text behind; any exception is logged and becomes false.
				using (FileStream fs = fi.Open(FileMode.Create))
				{
					using (StreamWriter sw = new StreamWriter(fs))
					{
						sw.Write(data);
						return true;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}
			return false;
		}
	}
}
