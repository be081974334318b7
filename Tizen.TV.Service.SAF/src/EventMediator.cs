using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.SAF
{
	/// <summary>
	/// Static publish/subscribe table keyed by event name. By default each name is prefixed with
	/// the caller's namespace and '_', so the same base name used in different namespaces gives
	/// separate events.
	/// </summary>
	public static class EventMediator
	{
        private static Dictionary<string, _EventHandler> eventTable = new Dictionary<string, _EventHandler>();

        /* 
			namespace + separator + evet-id
			if the event id is something like "N140-C-", it should be written like "N140_C" in event ID, and in C# it will be "140_C"
			so need to converted to "N140_C_" to avoid the '-' char.
			because of char '-' cannot be using to concat string
		 */
        private static char separator = '_';
        /// <summary>
        /// Global switch read on every On, Remove and Trigger. A name registered in one mode is not
        /// found when it is looked up in the other.
        /// </summary>
        private static bool isScopeInCurNamespace = true; // the event's name will get scope by it's source file' namespace

        /// <summary>
        /// Setting event name scope, to current namespace in your source code or not
        /// </summary>
        public static void SetEventScopeInCurNS(bool isOnlyInCurNS = true)
        {
            SAFLogger.Log("event name only used in current namespace : " + isOnlyInCurNS);
            isScopeInCurNamespace = isOnlyInCurNS;
        }

        /// <summary>
        /// add event handler to event table
        /// </summary>
        /// <param name="eventBaseName"></param>
        /// <param name="eh"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void On(string eventBaseName, _EventHandler eh)
		{
            // Calling On again with the same handler adds it again, and it then runs once per
            // registration.
            string newEventName = concatEventName(eventBaseName);
            if (eventTable.ContainsKey(newEventName))
            {
                eventTable[newEventName] += eh;
            }
            else
            {
                eventTable.Add(newEventName, eh);
            }
		}

        /// <summary>
        /// Remove event handler in event table
        /// </summary>
        /// <param name="eventBaseName"></param>
        /// <param name="eh"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void Remove(string eventBaseName, _EventHandler eh = null)
		{
            // A null handler removes every handler for the name. The entry is dropped once no
            // handlers remain.
            string newEventName = concatEventName(eventBaseName);
            if (eventTable.ContainsKey(newEventName))
            {
                if (eventTable[newEventName] != null)
                {
                    if (eh == null)
                    {
                        SAFLogger.Log("CB is null, remove all of CBS for event = " + newEventName);

                        /* 如果函数为null表示用户希望使用该接口对注册的全部函数进行清理 */
                        Delegate[] dgts = eventTable[newEventName].GetInvocationList();
                        SAFLogger.Log(newEventName + "'s dgts.count=" + dgts.Length);
                        foreach (Delegate dgt in dgts)
                        {
                            _EventHandler e = (_EventHandler)dgt;
                            eventTable[newEventName] -= e;
                        }
                    }
                    else
                    {
                        // Removes one registration of eh; other registrations of the same handler
                        // stay.
                        eventTable[newEventName] -= eh;
                    }
                    if (eventTable[newEventName] == null)
                    {
                        SAFLogger.Log(newEventName + " not any Hander, remove the reigster event ");
                        eventTable.Remove(newEventName);
                    }
                }
                else
                {
                    SAFLogger.Log("Can not find event: " + newEventName);
                }
            }
            else
            {
                SAFLogger.Log("Can not find event: " + newEventName);
            }
        }

        /// <summary>
        /// Trigger the event handler
        /// </summary>
        /// <param name="eventBaseName"></param>
        /// <param name="para"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void Trigger(string eventBaseName, object para = null)
		{
            string newEventName = concatEventName(eventBaseName);
            // Handlers run in registration order from a snapshot of the invocation list. An
            // exception in one is logged and the rest still run.
            if (eventTable.ContainsKey(newEventName) && eventTable[newEventName] != null) // the second argument cannot remove!!! it is trigger!!!
            {
                Delegate[] dgts = eventTable[newEventName].GetInvocationList();
                SAFLogger.Log(newEventName + "'s dgts.count = " + dgts.Length);
                foreach (Delegate dgt in dgts)
                {
                    _EventHandler eh = (_EventHandler)dgt;
                    try
                    {
                        SAFLogger.Log("Exe Event:" + newEventName + "'s callback = " + eh.Method.Name + "()");
                        eh(para);
                    }
                    catch (Exception e)
                    {
                        SAFLogger.Log("Fatal!!! event:" + newEventName + "'s callback[" + eh.Method.Name + "()] throw exception = " + e.Message);
                    }
                }
            }
            else
            {
                SAFLogger.Log("can not find event:" + newEventName);
            }

        }

        /// <summary>
        /// get the callstacks that you caller your own callstack so to get the callee information
        /// </summary>
        /// <param name="depth">0 should be this funciton self, 1 should be the callerr function, 2 should be the caller's caller</param>
        /// <returns>The caller function's namespace</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string getEventCallerNamespace(int depth = 1)
        {
            string eventScope = string.Empty;
            StackTrace st = new StackTrace(true);

            // The +1 skips this method's own frame. Adding or removing a method between the public
            // entry and this call shifts which frame is read.
            StackFrame sf = st.GetFrame(depth + 1); // get the target frame by specify the depth
            MethodBase mb = sf.GetMethod();
            eventScope = mb.DeclaringType.Namespace;
            return eventScope;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string concatEventName(string eventBaseName)
        {
            if (!isScopeInCurNamespace)
            {
                return eventBaseName;
            }

            // Depth 2 reaches the code that called On, Remove or Trigger. Example: a call from
            // namespace Foo.Bar with "Play" gives "Foo.Bar_Play".
            string curNameSpace = getEventCallerNamespace(2); // please not use getEventCallerNamespace() against all the lib's events, it may make error depend on libs in TV's env
            string newEventName = curNameSpace + separator + eventBaseName;
            return newEventName;
        }

        private static string[] splitEventName(string newEventName)
        {
            string[] nameSplits = newEventName.Split(separator);
            return nameSplits;
        }
    }
}
