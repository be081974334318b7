/*
 * Wraps a native IPC connection handle through P/Invoke into one native library. The handle is
 * created in the constructor and then used for synchronous and async calls, match rules and
 * callback registration. Destroy ends the handle's life. A static lock and two static callback
 * collections are shared by every instance. The lock guards Destroy and callback registration.
 * Delegates passed to native code are held in a list because, as with any P/Invoke callback, the
 * runtime may collect a delegate that only native code refers to.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService
{
    internal class TVServiceAPIConnection
    {
                /// <summary>
                /// Static, so all connections share it. Call, CallAsync and the match-rule methods
                /// do not take it.
                /// </summary>
                static readonly object locker = new object();
                /// <summary>
                /// Native connection handle, set to IntPtr.Zero after Destroy.
                /// </summary>
                private IntPtr handle;
                private string interfaceName;
                private string objectName;
                private bool setupWithMainLoop;

                /// <summary>
                /// Keeps the latest delegate per message type. Setting a type twice overwrites the
                /// first entry.
                /// </summary>
                static Dictionary<EIPCMessageType, IPCCallbackFunction > registeredCallbacks = new Dictionary< EIPCMessageType, IPCCallbackFunction >();

                /// <summary>
                /// Holds every delegate passed to native code, one entry per registration, so each
                /// stays rooted until its own unset call.
                /// </summary>
                static List<IPCCallbackFunction> rootedCallbacks = new List<IPCCallbackFunction>();

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_Create")]
                private static extern IntPtr TCIPCConnection_Create(string signalInterfaceName, string signalObjectName,bool setupWithMainLoop);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_Destroy")]
                private static extern void TCIPCConnection_Destroy(IntPtr handle);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_AddMatchRule")]
                private static extern bool TCIPCConnection_AddMatchRule(IntPtr handle, EIPCMessageType type, int messageId, Profile profileId, UInt16 screenId);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_RemoveMatchRule")]
                private static extern bool TCIPCConnection_RemoveMatchRule(IntPtr handle, EIPCMessageType type,int messageId, Profile profileId, UInt16 screenId);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_Call")]
                private static extern bool TCIPCConnection_Call(IntPtr handle, string interfaceName, Int16 functionCode, IntPtr inputDataHandle, IntPtr outputDataHandle);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_CallAsync")]
                private static extern bool TCIPCConnection_CallAsync(IntPtr handle, string interfaceName, Int16 functionCode, IntPtr inputDataHandle);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCIPCConnection_WaitForCreateInterface")]
                private static extern bool TCIPCConnection_WaitForCreateInterface(IntPtr handle, string interfaceName);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCPIConnection_SetCallbackFunction")]
                private static extern void TCPIConnection_SetCallbackFunction(IntPtr handle, EIPCMessageType type, IPCCallbackFunction functionCB);

                [DllImport("/usr/lib/libtvs-api.so" ,EntryPoint="TCPIConnection_UnsetCallbackFunction")]
                private static extern void TCPIConnection_UnsetCallbackFunction(IntPtr handle, EIPCMessageType type, IPCCallbackFunction functionCB);

                public TVServiceAPIConnection( string interfaceName, string objectName, bool setupWithMainLoop)
                {
                    this.interfaceName = interfaceName;
                    this.objectName = objectName;
                    this.setupWithMainLoop = setupWithMainLoop;
                    // The result is stored as it comes back. WaitForCreateInterface is the only
                    // method that rejects a zero handle.
                    handle = TCIPCConnection_Create(interfaceName, objectName, setupWithMainLoop);
                }

                public void Destroy()
                {
                    // A second Destroy finds IntPtr.Zero and returns, so the native destroy runs
                    // at most once per handle.
                    if (handle== IntPtr.Zero)
                    {
                        return;
                    }

            lock (locker)
            {
                TCIPCConnection_Destroy(handle);

                handle = IntPtr.Zero;
            }
        }

        public bool AddMatchRule( EIPCMessageType type , int messageId,  TVSHandle tvsHandle )
        {
            return TCIPCConnection_AddMatchRule(handle, type, messageId, tvsHandle.profileId, tvsHandle.subId);
        }

        public bool RemoveMatchRule( EIPCMessageType type , int messageId, TVSHandle tvsHandle )
        {
            return TCIPCConnection_RemoveMatchRule(handle, type, messageId, tvsHandle.profileId, tvsHandle.subId);
        }

        public bool Call(string interfaceName, short functionCode, MessageBuffer inputData, MessageBuffer outputData)
        {
            // Passes the native handles of both buffers and returns the native call's success
            // flag.
            return TCIPCConnection_Call(handle, interfaceName, functionCode, inputData.Handle, outputData.Handle);
        }

        public bool CallAsync(string interfaceName, short functionCode, MessageBuffer inputData)
        {
            return TCIPCConnection_CallAsync(handle, interfaceName, functionCode, inputData.Handle);
        }

        public bool WaitForCreateInterface(string interfaceName)
        {
            if (handle == IntPtr.Zero)
            {
                // Reached after Destroy, or if native creation returned zero.
                throw new Exception("TVServiceConnection's handle can not be null.");
            }

            return TCIPCConnection_WaitForCreateInterface(handle, interfaceName);
        }

        public void SetCallbackFunction(EIPCMessageType type, IPCCallbackFunction functionCB)
        {
            lock (locker)
            {
                // If the same type is registered twice with delegates A and B, the dictionary ends
                // holding only B while the list holds both, so A stays rooted until its own unset.
                registeredCallbacks[type] = functionCB;
                rootedCallbacks.Add(functionCB);
                TCPIConnection_SetCallbackFunction(handle, type, functionCB);
            }
        }

        public void UnsetCallbackFunction(EIPCMessageType type, IPCCallbackFunction functionCB)
        {
            lock (locker)
            {
                // Only the dictionary entry for the type is dropped, whichever delegate it holds.
                registeredCallbacks.Remove(type);
                TCPIConnection_UnsetCallbackFunction(handle, type, functionCB);
                // The list is updated after the native unset, so the delegate stays rooted until
                // native code has been told to drop it. List.Remove takes out only the first equal
                // entry, so one of two duplicate registrations remains.
                rootedCallbacks.Remove(functionCB);
            }
        }

    }
}
