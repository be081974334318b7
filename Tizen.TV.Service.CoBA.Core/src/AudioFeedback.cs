/*
 * Plays UI sound feedback on a background worker thread. Component focus and select events and
 * menu notifications add a pattern to a locked list and release a semaphore. The worker thread
 * started in the constructor waits on that semaphore, takes the oldest pattern and passes it to
 * Play, which sounds it only while the power manager reports On. BPI show and hide events skip the
 * queue and call Play directly on the caller's thread. Start and Stop subscribe and unsubscribe
 * with the component observer, and Finish stops the worker.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    internal sealed class AudioFeedback : Singleton<AudioFeedback>, IComponentListener, OnBPIListener
    {
        public enum Pattern
        {
            MoveNavigation = 65,
            Select = 69,
            Home_Open = 90,
            Home_Close = 89
        }

        /// <summary>
        /// Exit flag for the worker loop, set by Finish or the finalizer. It is checked after every
        /// wake-up, so a release with nothing queued ends the thread instead of playing.
        /// </summary>
        private bool escape = false;
        /// <summary>
        /// Each queued pattern releases the semaphore once, so the count tracks the queue length.
        /// </summary>
        private Semaphore semPlayMoveNavigation = new Semaphore(0, int.MaxValue);
        /// <summary>
        /// FIFO of pending patterns. Adds and removals happen under lock(listAudio), and each add
        /// is paired with exactly one semaphore release.
        /// </summary>
        private List<Pattern> listAudio = new List<Pattern>();
        private PowerManager powerManager = new PowerManager();
        /// <summary>
        /// True only when FeedbackInitialize returned 0. It gates BPI event registration here and
        /// the matching unregister and deinitialize in the finalizer.
        /// </summary>
        private bool isInitialized = false;

        public static AudioFeedback audioFeedback = null; //INSTANCE Variable.

        private void m_Main()
        {
            FSThread.SetName("AudioFeedbackThread");
            while (!escape)
            {
                // Blocks until either m_Play queues a pattern or Finish or the finalizer releases
                // the semaphore to wake the thread for exit.
                semPlayMoveNavigation.WaitOne();
                if (escape)
                {
                    FSLogger.Debug("AudioFeedbackThread Escape");
                    break;
                }

                if (listAudio.Count > 0)
                {
                    Pattern p;
                    lock (listAudio)
                    {
                        p = listAudio[0];
                        listAudio.RemoveAt(0);
                    }
                    Play(p);
                }
            }
            FSLogger.Debug("AudioFeedbackThread Terminated");
        }

        /// <summary>
        /// If feedback initialization fails, the worker thread still starts and queued patterns
        /// still reach Play, but BPI show and hide events are never registered.
        /// </summary>
        private AudioFeedback()
        {
            
            if (Feedback.FeedbackInitialize() == 0)
            {
                isInitialized = true;
                BPIFactory.GetInstance().RegisterEvent(this);
            }

            Thread th = new Thread(m_Main);
            th.Start();
        }

        ~AudioFeedback()
        {
            semPlayMoveNavigation.Release();
            escape = true;
            if (isInitialized) {
                BPIFactory.GetInstance().UnregisterEvent(this);
                Feedback.FeedbackDeinitialize();
            }
        }

        public void Start()
        {
            FSLogger.Debug("AudioFeedback - Run");
            Singleton<ComponentObserver>.GetInstance().SubscribeListener(this);
        }

        public void Stop()
        {
            FSLogger.Debug("AudioFeedback - Run");
            Singleton<ComponentObserver>.GetInstance().UnsubscribeListener(this);
        }

        /// <summary>
        /// Queues a pattern so that observer callbacks return without waiting for playback. The
        /// timing scope is labelled with the pattern, for example "Play:Select".
        /// </summary>
        private void m_Play(Pattern pattern)
        {
            using (CheckTime ct = new CheckTime(string.Format("Play:{0}", pattern)))
            {
                lock (listAudio)
                {
                    listAudio.Add(pattern);
                    semPlayMoveNavigation.Release();
                }
            }
        }

        /// <summary>
        /// Any exception from the power query or from playback is logged and swallowed, so callers
        /// on the worker or BPI thread never see it.
        /// </summary>
        public void Play(Pattern pattern)
        {
            try
            {
                FSLogger.Debug(string.Format("pattern : {0}", pattern));

                var powerState = powerManager.PowerState();
                FSLogger.Debug(string.Format("powerState : {0}", powerState));

                // The cast keeps the enum's numeric value, so each Pattern value must equal the
                // matching Feedback.PatternType value.
                if (powerState == PowerManager.State.On)
                    Feedback.FeedbackPlay((Feedback.PatternType)pattern);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.Debug(string.Format("EVENT : {0}", e));
            // Both Show and Hide play Home_Close, synchronously on the BPI caller's thread.
            if( e == BPIEvent.Show || e == BPIEvent.Hide)
            {
                Play(Pattern.Home_Close);
            }
        }

        /// <summary>
        /// Returns false in every case. Focused queues MoveNavigation only when the
        /// FirstScreenState config reads 1. Selected always queues Select.
        /// </summary>
        public bool OnCompPreCondition(CompEventType eventType, object obj)
        {
            switch (eventType)
            {
                case CompEventType.Focused:
                    int fsState;

                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FirstScreenState, out fsState);
                    FSLogger.Debug(string.Format("firstcreenState:{0}", fsState));
                    if (fsState == 1)
                    {
                        m_Play(Pattern.MoveNavigation);
                    }
                    break;
                case CompEventType.Selected:
                    m_Play(Pattern.Select);
                    break;
            }

            return false;
        }

        public void OnCompPostCondition(CompEventType eventType, object obj)
        {
            
        }

        /// <summary>
        /// Only MenuSelected produces a sound, and it is queued just like a component Select.
        /// </summary>
        public void OnCompNotify(CompNotifyType notiType, object obj)
        {
            switch(notiType) 
            {
                case CompNotifyType.MenuSelected:
                    m_Play(Pattern.Select);
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Can be called more than once. After the first call escape is already true, so no further
        /// release is made.
        /// </summary>
        public void Finish()
        {
            FSLogger.Debug(string.Format("Finish {0}", escape));
            if (!escape)
            {
                escape = true;
                semPlayMoveNavigation.Release();
            }
            FSLogger.Debug("Finish");
        }
    }
}
