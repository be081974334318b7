/*
 * Keeps a registry that maps command strings to handlers held by weak reference, and lets callers
 * invoke every live handler of a command. A caller that needs a command before any handler exists
 * registers an IServiceReady waiter. When RegisterCommand later adds a handler for that command,
 * the live waiters go through FSEventManager.Send to CbOnServiceReadyMT, which calls
 * OnServiceReady on each. Every public method except UnregisterCommand's null check runs under a
 * lock on the singleton, so both dictionaries change together.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class ServiceManager : Singleton<ServiceManager>
    {
        public delegate void ReplyCallback(object obj);

        private class Commands
        {
            public string          command;
            public Command         defaultCmd = null;
            public List <Command>  listCommand = new List<Command>();

            public Commands(string command)
            {
                this.command = command;
            }
        }

        private class Command
        {
            public string                       command;
            public Commands                     commands;
            public string                       doxygen;
            /// <summary>
            /// Weak, so the registry does not keep a handler alive; a collected handler is skipped
            /// when the command is invoked.
            /// </summary>
            public WeakReference<IHandleService> handle;
        }

        private Dictionary<string, Commands>                      dicCommands      = new Dictionary<string, Commands>();
        /// <summary>
        /// Waiters keyed by command; entries stay after notification, so a second RegisterCommand
        /// for the same command notifies them again.
        /// </summary>
        private Dictionary<string, List<WeakReference <IServiceReady>>> dicServiceReady = new Dictionary<string, List<WeakReference <IServiceReady>>>();

        /// <summary>
        /// Several handlers can share one command; each call appends a new entry and returns it as
        /// the token UnregisterCommand expects back.
        /// </summary>
        public object RegisterCommand(string command, string doxygen, IHandleService handle )
        {
            FSLogger.Debug($"RegisterCommand, command:{command}, doxygen:{doxygen}, handle:{handle}");
            lock (this)
            {
                Commands commands = null;
                if (!dicCommands.ContainsKey(command))
                {
                    commands = new Commands(command);
                    dicCommands.Add(command, commands);
                }
                else
                {
                    commands = dicCommands[command];
                }

                Command realHandle = new Command();
                realHandle.command = command;
                realHandle.doxygen = doxygen;
                realHandle.handle = new WeakReference<IHandleService>(handle);
                commands.listCommand.Add(realHandle);

                if (dicServiceReady.ContainsKey(command))
                {
                    // Collects only waiters whose targets are still alive; dead weak references
                    // are left in the list.
                    List<WeakReference <IServiceReady>> listHandle = dicServiceReady[command];
                    List<IServiceReady> listIHandle = new List<IServiceReady>();

                    foreach (WeakReference <IServiceReady> h in listHandle)
                    {
                        IServiceReady sr = null;
                        h.TryGetTarget(out sr);
                        if(sr != null)
                        {
                            listIHandle.Add(sr);
                        }
                    }

                    if (listIHandle.Count > 0)
                    {
                        // CbOnServiceReadyMT reads the command from param[0] and the list from
                        // param[1], matching the order passed after this.
                        FSEventManager.Send(
                                CbOnServiceReadyMT,
                                new FSEventManager.Object(this, command, listIHandle)
                                );
                    }
                }

                return realHandle;
            }
        }

        /// <summary>
        /// Removes the handler entry but keeps the command key, so IsServiceReady still reports
        /// true after the last handler goes. Only a null token returns false; an unregistered token
        /// throws.
        /// </summary>
        public bool UnregisterCommand(object obj)
        {
            FSLogger.Debug("UnregisterCommand");
            if (obj == null)
            {
                FSLogger.Error("obj is null");
                return false;
            }
            lock (this)
            {
                Command realHandle = obj as Command;
                if (!dicCommands.ContainsKey(realHandle.command))
                {
                    throw new Exception("ServiceManager don't have obj");
                }

                Commands commands = dicCommands[realHandle.command];
                if (!commands.listCommand.Contains(realHandle))
                {
                    throw new Exception("ServiceManager don't have obj");
                }

                commands.listCommand.Remove(realHandle);

                return true;
            }
        }
        /// <summary>
        /// True once any handler has ever registered the command, however many live handlers
        /// remain.
        /// </summary>
        public bool IsServiceReady(string command)
        {
            lock (this)
            {
                return dicCommands.ContainsKey(command) ? true : false;
            }
        }

        /// <summary>
        /// Returns null when the command is already ready, since a waiter added then would not be
        /// notified; otherwise returns the weak reference as the token for UnregisterServiceReady.
        /// </summary>
        public object RegisterServiceReady(string command, IServiceReady handle)
        {
            FSLogger.Debug("RegisterServiceReady : " + command);
            lock (this)
            {
                // The nested call locks the same object again, which Monitor allows, so it does
                // not block.
                if (this.IsServiceReady(command))
                {
                    FSLogger.Error(command + " is ready");
                    return null;
                }

                List<WeakReference<IServiceReady>> lisHandle = null;
                if (!dicServiceReady.ContainsKey(command))
                {
                    lisHandle = new List<WeakReference<IServiceReady>>();
                    dicServiceReady.Add(command, lisHandle);
                }
                else
                {
                    lisHandle = dicServiceReady[command];
                }

                WeakReference<IServiceReady> realhandle = new WeakReference<IServiceReady>(handle);
                lisHandle.Add(realhandle);

                return realhandle;
            }
        }
        /// <summary>
        /// An unknown command returns quietly, but a token not found under a known command throws.
        /// </summary>
        public void UnregisterServiceReady(string command, object obj)
        {
            FSLogger.Debug("UnregisterServiceReady : " + command);
            lock (this)
            {
                if (!dicServiceReady.ContainsKey(command))
                {
                    return;
                }

                WeakReference<IServiceReady> realHandle = obj as WeakReference<IServiceReady>;
                List<WeakReference<IServiceReady>> commands = dicServiceReady[command];
                if (!commands.Contains(realHandle))
                {
                    throw new Exception("dicServiceReady " + command + " don't have obj");
                }

                commands.Remove(realHandle);
            }
        }

        /// <summary>
        /// Returns false when the command is unknown or has no entries; otherwise true, even if
        /// every handler was collected and nothing runs.
        /// </summary>
        public bool InvokeService(string command, Dictionary<string, string> values, ReplyCallback callback = null)
        {
            FSLogger.Debug("InvokeService " + command);
            lock (this)
            {
                if (!dicCommands.ContainsKey(command))
                {
                    FSLogger.Error("ServiceManager don't have " + command + " cmd");
                    return false;
                }

                Commands commands = dicCommands[command];
                if (commands.listCommand.Count == 0)
                {
                    FSLogger.Error("ServiceManager don't have " + command + " cmd");
                    return false;
                }

                // Live targets are copied into strong references first so none can be collected
                // while being called.
                List<IHandleService> listCommand = new List<IHandleService>();
                foreach (Command c in commands.listCommand)
                {
                    IHandleService h = null;
                    c.handle.TryGetTarget(out h);
                    if(h !=null)
                    {
                        listCommand.Add(h);
                    }
                }
                
                // OnCommand runs synchronously while the lock is held, and every handler gets the
                // same callback.
                listCommand.ForEach((action) => action.OnCommand(command, values, callback));

                return true;
            }
        }


        /// <summary>
        /// Receives the strong list built in RegisterCommand, so the waiters stay alive until each
        /// OnServiceReady has run.
        /// </summary>
        private static void CbOnServiceReadyMT(FSEventManager.Object obj)
        {
            string command = (string)obj.param[0];
            List<IServiceReady> listCommand = (List<IServiceReady>)obj.param[1];

            using (new CheckDeadlock($"CbOnServiceReadyMT : {command} - {listCommand.Count}"))
            {
                listCommand.ForEach((action) => action.OnServiceReady(command));
            }
        }
    }
}
