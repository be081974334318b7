/*
 * Sends usage events to the platform event log under one fixed service name, through a shared
 * instance. Send appends the app id and version to the caller's description and logs any exception
 * instead of throwing.
 */
using System;
using Tizen.TV.Logger;

namespace MyContents.Common
{
	public class KpiLogger
	{
		private static readonly KpiLogger instance = new KpiLogger ();

		public static KpiLogger Instance {
			get {
				return 	instance;
			}
		}

		private string serviceName;

		public KpiLogger()
		{
			serviceName = "18_mycontents";
		}

		public void Dispose()
		{
		}

		/// async result callback event handler
		public static void AsyncSendCallback(int errorCode, IntPtr userData)
		{
			// Treats errorCode 1 as success and every other value as failure; it only logs the
			// outcome.
			Logger.E("----2222---- AsyncSendCallback userData: " + userData.ToString ());
			try {
				if (errorCode == 1) {
					Logger.E ("Send async kpi logger success");
				} else {
					Logger.E ("Send async kpi logger fail");
				}
			} catch (Exception e) {
				Logger.E ("AsyncSendCallback error [" + e.Message + "]");
			}
		}

		public void Send(string eventName, string category, string description)
		{
			Logger.E ("KpiLogger Send");
			string sappid = "com.tizen.tv.mycontents";
			string sappver = "19.04021";
			// Wraps the text in braces together with the app fields: "a=b" becomes "{a=b;
			// sappid=...; sappver=...;}", and an empty or null description yields only the app
			// fields.
			if (String.IsNullOrEmpty(description))
			{
				description = "{" + "sappid=" + sappid + "; " + "sappver=" + sappver + ";}";
			}
			else
			{
				description = "{" + description + "; " + "sappid=" + sappid + "; " + "sappver=" + sappver + ";}";
			}
			Logger.E("KpiLogger send kpi logger event name:" + eventName);
			Logger.E("KpiLogger send kpi logger category: " + category);
			Logger.E("KpiLogger send kpi logger description: " + description);
			try {
				// Sends synchronously, so the caller blocks until the call returns; exceptions are
				// logged and not rethrown.
				Tizen.TV.Logger.Logger.AddEventLogSync(serviceName, eventName, category, description);
			} catch (Exception e) {
				Logger.E ("---44444---- Send sync kpi logger error [" + e.Message + "]");
			}
		}
	}
}
