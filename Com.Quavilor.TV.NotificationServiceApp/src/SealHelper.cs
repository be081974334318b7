using System;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Tizen;
using Tizen.TV.Service;
using Tizen.TV.Service.Seal;
using Com.Quavilor.TV.NotificationServiceApp;

namespace Com.Quavilor.TV.NotificationServiceApp
{
	/// <summary>
	/// Seal helper class.
	/// </summary>
	/// <since_tizen> 5 </since_tizen>
	internal class SealHelper
	{
		/// <summary>
		/// Launch type enum used in action.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		private enum LaunchTypeEnum
		{
			Native = 0,
			DeepLink = 1
		}

		/// <summary>
		/// Launches app with appId and contentId.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="appId">App Id.</param>
		/// <param name="contentId">Content Id.</param>
		/// <param name="amazonType">Amazon Type</param>
		/// <param name="payLoad">Payload.</param>
		/// <param name="datail">Detail information.</param>
		public static void LaunchApp(string appId, string contentId, string amazonType, string payLoad, JsonData datail)
		{
			// An empty appId is rejected here as well as null, so the launch helper is only ever
			// called with a non-empty id.
			if (string.IsNullOrEmpty(appId))
			{
				ComUtil.LOGE("appId is null");
				return;
			}

			// The launch type is always passed as "deeplink", whatever the caller wants; the empty
			// third argument is passed through unchanged.
			SealLaunchHelper.LaunchApp("deeplink", appId, "", contentId, amazonType, payLoad, datail, LaunchHelperCallbackReceive);
		}

		/// <summary>
		/// Tunes antenna with serviceId.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="serviceid">Service Id.</param>
		public static void TuneChannel(string serviceid)
		{
			// Unlike the major/minor overload, this one does no validation, so a null serviceid
			// throws on ToString instead of being logged.
			string result = SealTuneHelper.SetAntennaUsingPrgSrcId("Antenna", 0, 0, serviceid.ToString());
			ComUtil.LOGI("SetAntennaUsingPrgSrcId: " + result);
		}

		/// <summary>
		/// Tunes to the channel given major and minor number.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="major">Major Number.</param>
		/// <param name="minor">Minor Number.</param>
		public static void TuneChannel(int major, int minor)
		{
			// Major must be at least 1, while minor may be 0; for example 7-0 tunes, but 0-1 or
			// 7-(-1) are logged and dropped.
			if (major <= 0 || minor < 0)
			{
				ComUtil.LOGE("channel info is invalid");
				return;
			}

			string result = SealTune.SetChannel(major, minor);
			ComUtil.LOGI("SetChannel: " + result);
		}

		/// <summary>
		/// Tunes channel given major, minor numbers and service id.
		/// It'll handle if serviceid is empty.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="major">Major Number.</param>
		/// <param name="minor">Minor Number.</param>
		/// <param name="serviceid">Service Id.</param>
		public static void TuneAntenna(int major, int minor, string serviceid)
		{
			// A serviceid, when present, takes priority and major/minor are ignored; they are used
			// only when serviceid is null or empty.
			if (string.IsNullOrEmpty(serviceid))
			{
				TuneChannel(major, minor);
			}
			else
			{
				TuneChannel(serviceid);
			}
		}

		/// <summary>
		/// Tunes with major, minor and source.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="major">Major Number.</param>
		/// <param name="minor">Minor Number.</param>
		/// <param name="source">Source.</param>
		public static void TuneMBR(int major, int minor, int source)
		{
			// No range check is made here, unlike TuneChannel(int, int); the values reach the
			// tuner as given.
			string mbrResult = SealTune.SetChannelNumberInfo(major, minor, source);
			ComUtil.LOGI("SetChannelNumberInfo: " + mbrResult);
		}

		/// <summary>
		/// Tunes mvpd for specified url.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="url">URL.</param>
		public static void TuneMVPD(string url)
		{
			string mvpdResult = SealTune.SetMVPDChannel(url);
			ComUtil.LOGI("SetMVPDChannel: " + mvpdResult);
		}

		/// <summary>
		/// Tunes rvu using specified channel.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="channel">Channel.</param>
		public static void TuneRVU(string channel)
		{
			string result = SealTune.SetRVUChannel(channel);
			ComUtil.LOGI("SetRVUChannel: " + result);
		}

		/// <summary>
		/// The caller waits only until the connect task has set the scheduler; that task waits for
		/// the library load to finish before calling init.
		/// </summary>
		public static void ConnectWebSocket()
		{
			//task for loading Websocket library.
			Task loadTask = Task.Factory.StartNew(() =>
			{
				ComUtil.LOGE("LoadWebsocketSO IN");
				WebsocketConnection.LoadWebsocketSO("com.quavilor.tv.notification-serviceapp");
				ComUtil.LOGE("LoadWebsocketSO OUT");
			});

			//task for connecting Websocket.
			ManualResetEventSlim schedulerSet = new ManualResetEventSlim();
			Task.Run(() =>
			{
				ComUtil.LOGE("start Websocket!!!");
				// TaskScheduler.Current and the current thread are those of the pool task running
				// this lambda, not of the caller.
				WebsocketConnection.SetScheduler(TaskScheduler.Current, Thread.CurrentThread);
				schedulerSet.Set();
				loadTask.Wait();
				WebsocketConnection.init();
				ComUtil.LOGE("End Websocket!!!");
			});
			schedulerSet.Wait();
		}

		/// <summary>
		/// Launch helper callback receiver.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="retValue">Callback result.</param>
		private static void LaunchHelperCallbackReceive(JsonData retValue)
		{
			// The callback only logs the result, so a failed launch is never reported back to the
			// caller.
			ComUtil.LOGD("LaunchHelperCallbackReceive // RetValue : " + retValue.ToString());
		}
	}
}
