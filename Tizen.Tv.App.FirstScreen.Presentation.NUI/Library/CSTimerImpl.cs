/*
 * Wraps a Tizen.NUI.Timer behind the CSTimer interface and forwards each tick to the one ITimer
 * listener set through SetHandler. Start and Stop both queue their work on EventManager at high
 * priority. Static callbacks then get the NUI timer back from the Object's userdata, and a
 * synchronous Stop also stops the timer at once. The constructor records where the timer was
 * created, and that caller string tags the log lines and the timing and deadlock checks around
 * each tick.
 */
using System;

using Tizen.NUI;

using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using EventManager = Tizen.Tv.App.FirstScreen.Common.EventManager;
using Object = Tizen.Tv.App.FirstScreen.Common.EventManager.Object;

using System.Runtime.CompilerServices;

using System.Diagnostics;
using Tizen.Multimedia;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.Library
{
	public class CSTimerImpl : CSTimer
	{
		private Tizen.NUI.Timer timer;
		private uint ms;

		private String memberName;
		private String sourceFilePath;
		private int sourceLineNumber;

		private String Caller()
		{
			return string.Format("{0}/{1}({2})", memberName, sourceFilePath, sourceLineNumber);
		}

		private ITimer timerListener = null;
		private bool exist = false;
		public CSTimerImpl(uint ms, [CallerMemberName] String memberName = "", [CallerFilePath] String sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) : base()
		{
			this.ms = ms;
			try
			{
				// Frame 0 is this constructor, so frame 2 is one level above the direct caller. If
				// reading that frame throws, the caller arguments filled in by the compiler are
				// used instead and the error is logged.
				var frame = (new System.Diagnostics.StackTrace()).GetFrames();
				this.sourceFilePath = frame[2].GetFileName();
				this.memberName = frame[2].GetMethod().ReflectedType.Name + "." + frame[2].GetMethod().Name;
				this.sourceLineNumber = frame[2].GetFileLineNumber();
            }
			catch (Exception e)
			{
				this.memberName = memberName;
				this.sourceFilePath = sourceFilePath;
				this.sourceLineNumber = sourceLineNumber;
				Logger.Error(e);
			}

			timer = new Tizen.NUI.Timer(ms);
			Logger.Debug($"Constructor : {ms} {Caller()}");
            timer.Tick += OnHandler;
			exist = true;
		}

		~CSTimerImpl()
		{
			exist = false;
			Logger.Debug("Destructor CSTimer" + Caller());
		}

        /// <summary>
        /// Returns the listener's result to NUI, where true keeps the timer repeating and false
        /// stops it. With no listener set it returns false, so the timer stops at its first tick.
        /// </summary>
        protected bool OnHandler(object o, Timer.TickEventArgs args)
        {
			using (new CheckTime($"OnHandler : {Caller()}"))
			using (new CheckDeadlock($"OnHandler : {Caller()}"))
			{
				bool res = false;
				if (timerListener != null)
				{
					Logger.Debug("Invoke Timer " + Caller());
					res = timerListener.OnTimer();
				}

				return res;
			}
		}

		/// <summary>
		/// Only unsubscribes the tick handler, so later ticks no longer reach the listener.
		/// </summary>
		public override void Delete()
		{
			timer.Tick -= OnHandler;
			Logger.Debug("Delete");
		}

		public override void SetHandler(ITimer timer)
		{
			timerListener = timer;
		}

		private static void CbStart(Object o)
		{
			Logger.Debug("CSTimer:CbStart");
			Tizen.NUI.Timer t = ((Tizen.NUI.Timer)o.userdata);
			t.Start();
		}

		public override void Start([CallerMemberName] String memberName = "", [CallerFilePath] String sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
		{
			Logger.Debug("CSTimer:Start");
			EventManager.Send(CbStart, new Object(timer), EventManager.Priority.High, memberName + "/CSTimer.Start", sourceFilePath, sourceLineNumber);
		}

		private static void CbStop(Object o)
		{
			Logger.Debug("CSTimer:CbStop");
			Tizen.NUI.Timer t = ((Tizen.NUI.Timer)o.userdata);
			t.Stop();
		}

		public override void Stop(bool sync)
		{
			if (sync)
			{
				if (!exist)
				{
					Exception e = new Exception("Timer instance is invalid");
					Logger.Exception(e);
				}
				timer.Stop();
				// A Start still queued would run after this stop, so the stop is queued behind it too.
				EventManager.Send(CbStop, new Object(timer), EventManager.Priority.High, "Stop");
			}
			else
			{
				Logger.Debug("CSTimer:Stop");
				EventManager.Send(CbStop, new Object(timer), EventManager.Priority.High, "Stop");
			}
        }
	}
}
