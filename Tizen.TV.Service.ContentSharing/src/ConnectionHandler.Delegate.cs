/*
 * Moves the connection through its states and runs the work each state needs. SetConnectionState
 * first clears the retry flags and joins any running retry thread outside autolock. It then
 * replaces stateMachine with a state object built around the matching handler and calls OnChanged
 * on it. OnNotConnected and OnNotReadybyDeviceError each start a background loop that retries
 * Connect or SendUserConfiguration every STATE_HANDLER_THREAD_SLEEP ms until the target state
 * appears, the flag is cleared or requestTimeout runs out. The other handlers report Connected or
 * ReadyToUse to the weakly held listener. autolock, stateMachine, the two retry flags and the two
 * thread fields are shared with the rest of ConnectionHandler.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// Content Share Framework(CSFW) Port handler Class
    /// </summary>
    internal partial class ConnectionHandler
    {
        /// <summary>
        /// Switches to the given state unless it is already current or the handler is Disposing,
        /// which no later call can leave. Calls may come from any thread, and the two-phase locking
        /// keeps the retry threads from deadlocking against it.
        /// </summary>
        public void SetConnectionState(ConnectionStateType state)
        {
            /* 우선 Connection State가 같은 경우는 SKIP*/
            System.Threading.Thread connectThread;
            System.Threading.Thread setUserThread;
            // First phase: stop both retry loops and take their thread references, so that no old
            // loop keeps running into the new state.
            lock (autolock)
            {
                if (this.stateMachine != null && (this.stateMachine.CurrentState == state || this.stateMachine.CurrentState == ConnectionStateType.Disposing))
                {
                    return;
                }

                // Clearing these makes RetryConnectionThread and RetryUserSetThread return at
                // their next flag check. A loop that is sleeping finishes its sleep first, so the
                // joins below can wait up to about STATE_HANDLER_THREAD_SLEEP plus one send.
                this.workingRetryConnect = false;
                this.workingRetrySetUserInfo = false;
                // The references are copied to locals and the fields cleared, so the joins below
                // can run without the lock.
                connectThread = this.retryConnectThread;
                setUserThread = this.retrySetUserThread;
                this.retryConnectThread = null;
                this.retrySetUserThread = null;
            }

            // Retry threads are joined outside the lock, because they take autolock on
            // every pass. Joining while holding it would deadlock.
            connectThread?.Join();
            setUserThread?.Join();

            // Second phase: check again, because another caller may have switched or disposed the
            // state while the joins ran.
            lock (autolock)
            {
                if (this.stateMachine != null && (this.stateMachine.CurrentState == state || this.stateMachine.CurrentState == ConnectionStateType.Disposing))
                {
                    return;
                }

                FSLogger.Error(String.Format("ChangeState from {0} to {1}", stateMachine?.CurrentState, state));

                // Exit 후 Current State 변경
                this.stateMachine?.StateExit();
                // Cleared before the switch, so a state value not listed below leaves stateMachine
                // null.
                this.stateMachine = null;

                // Each state gets its own state object with the handler for that state. For
                // example, NotConnected builds SMNotConnected around OnNotConnected. Disposing
                // gets no handler.
                switch (state)
                {
                    case ConnectionStateType.Connected:
                        this.stateMachine = new SMConnect(OnConnected);
                        break;
                    case ConnectionStateType.NotConnected:
                        this.stateMachine = new SMNotConnected(OnNotConnected);
                        break;
                    case ConnectionStateType.NotReadyByUserError:
                        this.stateMachine = new SMNotReadyByUserError(OnNotReadybyUserError);
                        break;
                    case ConnectionStateType.NotReadyByDeviceError:
                        this.stateMachine = new SMNotReadyByDeviceError(OnNotReadybyDeviceError);
                        break;
                    case ConnectionStateType.Ready:
                        this.stateMachine = new SMReady(OnReady);
                        break;
                    case ConnectionStateType.Disposing:
                        this.stateMachine = new SMDisposing(null);
                        break;
                }

                // Runs while autolock is still held. A retry thread started from a handler here
                // blocks on its first lock until this method returns.
                this.stateMachine?.OnChanged();
            }
        }

        /// <summary>
        /// Handler for the Connected state. If user configuration was stored earlier, it is sent
        /// again now, because SendUserConfiguration only stores it while in Start or NotConnected.
        /// Otherwise the app is told Connected. Exceptions are logged and not rethrown.
        /// </summary>
        private void OnConnected()
        {
            FSLogger.Debug("");

            try
            {
                // The state is now Connected, so SendUserConfiguration gets past its state check
                // and sends the command.
                if (this.userInfo != null)
                {
                    this.SendUserConfiguration(this.userInfo);
                }
                else
                {
                    ContentProviderEventArgs args = new ContentProviderEventArgs();
                    // userInfo is null in this branch, so the event carries a null ID.
                    args.ID = userInfo?.ContentProviderID;
                    args.EventType = ContentProviderEventType.Connected;
                    this.messageListener.TryGetTarget(out IMessageListener listener);
                    if (listener == null)
                    {
                        return;
                    }
                    listener.NotifyStateToApp(args);
                }
            }
            catch
            {
                FSLogger.Error("");
            }
        }

        /* STATE_HANDLER_THREAD_SLEEP 간격으로 Connection을 계속 요청하는 스레드 시작 */
        private void OnNotConnected()
        {
            FSLogger.Debug("");

            // Set before the thread starts, so the loop's first flag check sees true.
            this.workingRetryConnect = true;

            // The reference is kept so that SetConnectionState and Dispose can join this thread.
            this.retryConnectThread = new System.Threading.Thread(RetryConnectionThread);
            this.retryConnectThread.Start();
        }

        /* 요청제한 시간 requestTimeout */
        private void RetryConnectionThread()
        {
            // Limits the loop by wall-clock time. With requestTimeout 30000 and a 5000 ms sleep,
            // Connect is tried at about 0, 5, 10, 15, 20 and 25 s, which is six attempts.
            long startMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            long currentMs = startMs;

            while (currentMs - startMs < this.requestTimeout)
            {
                // Read without the lock. SetConnectionState and Dispose clear this flag to stop
                // the loop early.
                if (!this.workingRetryConnect)
                {
                    return;
                }

                lock (this.autolock)
                {
                    // Stops retrying once another thread has moved the state to Connected. No
                    // timeout event is sent in that case.
                    if (this.stateMachine.CurrentState == ConnectionStateType.Connected)
                    {
                        return;
                    }
                }

                FSLogger.Debug("Retry Connection");

                try
                {
                    // Connect logs its own errors, and a failed port send may also report
                    // NotConnected through SendCommand.
                    this.Connect();
                }
                catch
                {
                    FSLogger.Error("");
                }
                // 5s
                System.Threading.Thread.Sleep(STATE_HANDLER_THREAD_SLEEP);
                currentMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }

            // Reached only when the time runs out. The app gets a NotConnected event, and its ID
            // is null if no user configuration was ever stored.
            ContentProviderEventArgs args = new ContentProviderEventArgs();
            args.ID = userInfo?.ContentProviderID;
            args.EventType = ContentProviderEventType.NotConnected;
            messageListener.TryGetTarget(out IMessageListener listener);
            if (listener == null)
            {
                return;
            }
            listener.NotifyStateToApp(args);
        }

        /// <summary>
        /// No work is done for a user error: no retry and no event.
        /// </summary>
        private void OnNotReadybyUserError()
        {
            FSLogger.Debug("");
        }

        /* STATE_HANDLER_THREAD_SLEEP 간격으로 User 정보를 다시 설정하는 쓰레드 시작 */
        private void OnNotReadybyDeviceError()
        {
            FSLogger.Debug("");

            // Set before the thread starts, so the loop's first check passes.
            this.workingRetrySetUserInfo = true;

            this.retrySetUserThread = new System.Threading.Thread(RetryUserSetThread);
            this.retrySetUserThread.Start();
        }

        /* 요청제한 시간 requestTimeout */
        private void RetryUserSetThread()
        {
            // Same time limit as RetryConnectionThread. requestTimeout is read on every pass, so a
            // new timeout stored by SendUserConfiguration inside the loop applies to the remaining
            // passes.
            long startMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            long currentMs = startMs;

            while (currentMs - startMs < this.requestTimeout)
            {
                if (!this.workingRetrySetUserInfo)
                {
                    return;
                }

                lock (this.autolock)
                {
                    // Stops once Ready is reached, without sending the NotReadyToUse event.
                    if (this.stateMachine.CurrentState == ConnectionStateType.Ready)
                    {
                        return;
                    }
                }

                FSLogger.Debug("Retry Set UserConfiguration");
                try
                {
                    // Resends the stored configuration. This call also stores it again and copies
                    // its RequestTimeout into requestTimeout and the pool.
                    this.SendUserConfiguration(this.userInfo);
                }
                catch
                {
                    FSLogger.Error("");
                }
                System.Threading.Thread.Sleep(STATE_HANDLER_THREAD_SLEEP);
                currentMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }

            // Reached only after the time runs out; the app is told NotReadyToUse for this
            // provider.
            ContentProviderEventArgs args = new ContentProviderEventArgs();
            args.ID = userInfo.ContentProviderID;
            args.EventType = ContentProviderEventType.NotReadyToUse;
            messageListener.TryGetTarget(out IMessageListener listener);
            if (listener == null)
            {
                return;
            }  
            listener.NotifyStateToApp(args);
            
        }

        /// <summary>
        /// Handler for the Ready state: tells the app ReadyToUse. Ready is also the only state in
        /// which OnRequestSend drains pooled messages.
        /// </summary>
        private void OnReady()
        {
            FSLogger.Debug("");

            ContentProviderEventArgs args = new ContentProviderEventArgs();
            args.ID = userInfo.ContentProviderID;
            args.EventType = ContentProviderEventType.ReadyToUse;
            messageListener.TryGetTarget(out IMessageListener listener);
            if (listener == null)
            {
                return;
            }
            listener.NotifyStateToApp(args);
        }
    }
}
