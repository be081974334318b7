/*
 * Plays UI sound feedback on a dedicated worker thread. ComponentObserver callbacks (focus,
 * select, menu select) enqueue a Pattern through m_Play, which appends to listAudio and releases
 * one semaphore count under the list lock. The worker in m_Main waits on that semaphore, dequeues
 * the oldest pattern and calls Play, which sounds it only when the power manager reports On. Start
 * and Stop subscribe and unsubscribe from ComponentObserver; the finalizer stops the worker and
 * deinitializes feedback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.System.Manager;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class AudioFeedback : Singleton<AudioFeedback>, IComponentListener
    {
        public static AudioFeedback audioFeedback;
        /// <summary>
        /// Values are passed unchanged to Feedback.PatternType when played.
        /// </summary>
        public enum Pattern
        {
            MoveNavigation = 65, // FS_RELATED_PATTERN_SOUND_ACTION
            Select = 69, //FS_PATTERN_GENERAL_SELECT
            Home_Open = 90, // Feedback_Pattern_FdHomeOpen
            Home_Close = 89 // Feedback_Pattern_FdHomeClose           
        }

        /// <summary>
        /// True only when FeedbackInitialize returned 0; controls whether the finalizer
        /// deinitializes.
        /// </summary>
        private bool isInitialized = false;
        private void m_Main()
        {
            FSThread.SetName("AudioFeedbackThread");

            // Each semaphore release matches one queued pattern.
            while (escape == false)
            {
                semPlayMoveNavigation.WaitOne();
                if (escape == true)
                {
                    return;
                }

                bool hasAudio = false;
                Pattern pattern = Pattern.MoveNavigation;
                // Dequeue is done under the same lock m_Play uses to enqueue, so FIFO order is
                // kept across threads.
                lock (listAudio)
                {
                    if (listAudio.Count != 0)
                    {
                        pattern = listAudio[0];
                        listAudio.RemoveAt(0);
                        hasAudio = true;
                    }
                }

                if (hasAudio)
                {
                    // Every queued item plays the pattern that was dequeued.
                    Play(pattern);
                }
            }
        }

        private bool escape = false;
        /// <summary>
        /// Counts queued patterns: one release per enqueued item, so the worker wakes once per
        /// item.
        /// </summary>
        private Semaphore semPlayMoveNavigation = new Semaphore(0, int.MaxValue);
        private List<Pattern> listAudio = new List<Pattern>();
        private Common.Manager.PowerManager powerManager = new Common.Manager.PowerManager();

        private AudioFeedback()
        {
            if (Feedback.FeedbackInitialize() == 0)
            {
                isInitialized = true;
            }

            // Worker is started in the constructor, so the queue is served as soon as the
            // singleton exists, even before Start subscribes.
            Thread t = new Thread(new ParameterizedThreadStart(unused => this.m_Main()));
            t.Start();
        }

        ~AudioFeedback()
        {
            // Wakes the worker and sets escape so its loop can exit.
            semPlayMoveNavigation.Release();
            escape = true;

            if (isInitialized == true)
            {
                Feedback.FeedbackDeinitialize();
            }
        }

        public void Start()
        {
            Logger.Debug("AudioFeedback - Run");
            // Until this is called no UI event reaches the queue; Stop reverses it.
            Singleton<ComponentObserver>.GetInstance().SubscribeListener(this);
        }

        public void Stop()
        {
            Logger.Debug("AudioFeedback - Run");
            Singleton<ComponentObserver>.GetInstance().UnsubscribeListener(this);
        }

        private void m_Play(Pattern pattern)
        {
            using (new CheckTime($"Play:{pattern}"))
            {
                lock (listAudio)
                {
                    // Enqueue and release happen together under the lock, keeping queue length and
                    // semaphore count paired.
                    listAudio.Add(pattern);
                    semPlayMoveNavigation.Release();
                }
            }
        }

        public void OnFocused(string id)
        {
            m_Play(Pattern.MoveNavigation);
        }

        public void OnUnfocused(string id) { }

        public void OnSelected(string id)
        {
            m_Play(Pattern.Select);
        }

        public void OnMenuSelected()
        {
            m_Play(Pattern.Select);
        }

        /// <summary>
        /// Public and synchronous: a direct call plays on the caller's thread, bypassing the queue;
        /// this is how the Home_Open and Home_Close patterns can be sounded, since no callback here
        /// queues them.
        /// </summary>
        public void Play(Pattern pattern)
        {
            try
            {
                Logger.Debug($"pattern : {pattern}");
                Common.Manager.PowerManager.State powerState = powerManager.PowerState();
                Logger.Debug($"powerState : {powerState}");
                // Sound is played only when the power manager reports On. Exceptions
                // from the power query or playback are logged, not rethrown, so the worker thread
                // survives.
                if (powerState == Common.Manager.PowerManager.State.On)
                {
                    Feedback.FeedbackPlay((Feedback.PatternType)pattern);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public void OnShow() { }
        public void OnHide() { }
    }
}
