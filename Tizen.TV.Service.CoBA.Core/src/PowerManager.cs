/*
 * Tracks the device power state as On, Standby or Off and tells registered listeners when it
 * changes. Every PowerManager instance forwards to one static PowerManagerST, which the first
 * constructor creates under a lock and which is released when the finalizers bring the instance
 * count back to zero. PowerManagerST reads the deviced state when it is built and registers for
 * PmState config changes. Each change hands InvokePowerStateEvent to FSEventManager, which reads
 * deviced again and, only if the mapped state differs, shifts current into previous and calls
 * OnPowerChange on each listener. SetPowerState overwrites the state without notifying anyone.
 */
using System;
using System.Collections.Generic;

using FSConfigAdapter = Tizen.TV.Service.CoBA.Common.FSConfigAdapter;
using Deviced = Tizen.TV.System.Manager.Deviced;
using DevicedPowerState = Tizen.TV.System.Manager.PowerState;

namespace Tizen.TV.Service.CoBA.Core
{	
    public sealed class PowerManager
    {	
        /// Data types
        public enum State
        {
            On = 0,
            Standby = 1, 
            Off = 2
        }
        
        /// Public:
        protected internal class PowerManagerST : Tizen.TV.Service.CoBA.Common.IConfigIntListener	
        {
            private State curState = State.On;
            private State prevState = State.On;
            List < IListener > listListener = new List < IListener >();	
   
            public PowerManagerST()
            {
                using( Tizen.TV.Service.CoBA.Common.CheckTime ct = new Tizen.TV.Service.CoBA.Common.CheckTime("GetPowerState") )
                {					
                    // NORMAL and START map to On, SUSPEND to Standby, and any other deviced value
                    // to Off; the same mapping is repeated in InvokePowerStateEvent.
                    DevicedPowerState state = Deviced.DevicePowerGetState();
                    switch(state)
                    {
                        case DevicedPowerState.NORMAL:
                        case DevicedPowerState.START:
                            curState = State.On;
                            // Previous is set equal to current at startup, so no transition is
                            // implied before the first real change.
                            prevState = State.On;
                        break;
                        case DevicedPowerState.SUSPEND:
                            curState = State.Standby;
                            prevState = State.Standby;
                        break;
                        default:
                            curState = State.Off;
                            prevState = State.Off;
                        break;
                    }                
                }
                // Registration happens only after the initial state is read; the finalizer undoes
                // it for the same key.
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PmState, this);
            }

            ~PowerManagerST()
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PmState, this);	
                listListener.Clear();
            }	

            public void OnChange(FSConfigAdapter.IntKey key, Int32 changedValue)
            {			
                switch(key)
                {
                    case FSConfigAdapter.IntKey.PmState :
                        Common.FSLogger.Error(string.Format("PmState {0}", changedValue));	
                        // changedValue is only logged; the new state is read from deviced inside
                        // the callback passed to FSEventManager.Send, wrapped in an Object holding
                        // null.
                        Common.FSEventManager.Send(new Common.FSEventManager.FunctionCallback< Common.FSEventManager.Object >(InvokePowerStateEvent), new Common.FSEventManager.Object(null));
                    break;
                    default :
                    break;
                }
            }
            ///Event sequence:For Client want to get correct state
            private void InvokePowerStateEvent(Common.FSEventManager.Object obj)
            {					
                State newState = State.On;
                DevicedPowerState state = Deviced.DevicePowerGetState();
                switch(state)
                {
                    case DevicedPowerState.NORMAL:
                    case DevicedPowerState.START:
                        newState = State.On;
                    break;
                    case DevicedPowerState.SUSPEND:
                        newState = State.Standby;
                    break;
                    default :
                        newState = State.Off;
                    break;
                }
                Common.FSLogger.Error(string.Format("devicedPowerState {0} => PowerManager {1} -> {2}", state, curState, newState));
                // Only a change of the mapped state notifies: NORMAL followed by START both map to
                // On, so no listener is called.
                if(curState != newState)
                {
                    // previous must be updated before current is overwritten, so listeners receive
                    // the new state first and the old state second.
                    prevState = curState;
                    curState = newState;	
                    // A listener must not call AddListener or RemoveListener from inside
                    // OnPowerChange, because changing a List while foreach walks it throws.
                    foreach (IListener listener in listListener)
                    {
                        Common.FSLogger.Error( "listener:BEGIN:" + listener.GetType().Name);
                        listener.OnPowerChange(curState, prevState);			
                        Common.FSLogger.Error( "listener:END:" + listener.GetType().Name);
                    }
                }
            }

            public void SetPowerState(State s)
            {
                // No listener is called here, and a later deviced event is compared against this
                // value, so if deviced then reports the same state nothing is announced.
                prevState = curState;
                curState = s;				
            }

            public State PowerState()
            {
                return curState;
            }

            public void AddListener(IListener listener)
            {
                Common.FSLogger.Debug("AddListener");
                listListener.Add(listener);
            }

            public void RemoveListener(IListener listener)
            {	
                Common.FSLogger.Debug("RemoveListener");
                // List.Remove drops only the first matching entry; a listener added twice stays
                // registered once after a single removal.
                listListener.Remove(listener);
            }
        }

        /// <summary>
        /// st is shared by all PowerManager instances, and stCnt counts how many of them are still
        /// alive.
        /// </summary>
        static private PowerManagerST st = null;
        static private int stCnt = 0;
        static private readonly Object autolock = new Object();

        public interface IListener
        {
            void OnPowerChange(State current, State previous);
        }

        //Public:
        public void SetListener(IListener listener)
        {
            // The wrappers rely on st having been created by the constructor; they add no checks
            // of their own.
            st.AddListener(listener);
        }

        public void RemoveListener(IListener listener)
        {
            st.RemoveListener(listener);
        }

        public void SetPowerState(State state)
        {
            st.SetPowerState(state);					
        }

        public State PowerState()
        {
            return st.PowerState();
        }

        public PowerManager()
        {
            lock(autolock)
            {	
                // Only the first instance builds the shared state; later instances reuse it and
                // only raise the count.
                if( stCnt == 0 )
                {	
                    st = new PowerManagerST();			
                }
                ++stCnt;	
            }
        }
        ~PowerManager()
        {
            lock(autolock)
            {	
                --stCnt;
                // When the count reaches zero the shared object is dropped; the next constructor
                // builds a fresh one, which reads deviced again and starts with an empty listener
                // list.
                if( stCnt == 0)
                {	
                    st = null;					
                }
            }
        }          
    }
}
