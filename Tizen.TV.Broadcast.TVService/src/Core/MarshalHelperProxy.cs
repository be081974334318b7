/*
 * Builds a remote call by collecting arguments into two lists, serializing the input list under a
 * tag made from a function code, and sending it over an IPC connection. The output list is handed
 * to the deserializer when a reply arrives. Callers push arguments in the order the remote side
 * expects, then call Run (or Load for a buffer already received), then read outList. Destroy
 * clears and nulls both lists, so the object cannot be used afterwards. Booleans are stored as
 * bytes 1 or 0 rather than as bool.
 */
using System;
using System.Collections.Generic;
using static Tizen.TV.Broadcast.TVService.Core.MessageBuffer;
using IntPtr = System.IntPtr;
using Marshal = System.Runtime.InteropServices.Marshal;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Core
{
    internal class MarshalHelperProxy
    {
        /// <summary>
        /// Values sent as the request, in push order.
        /// </summary>
        public List<object> inList = new List<object>();
        /// <summary>
        /// Passed to formatter.Deserialize after a successful synchronous Run or after Load; never
        /// serialized.
        /// </summary>
        public List<object> outList = new List<object>();
        /// <summary>
        /// Converts the bool to a byte before storing it, e.g. false is stored as (byte)0.
        /// </summary>
        public void PushIn(bool obj)
        {
            byte _tmpInOut = 1;
            if (!obj)
            {
                _tmpInOut = 0;
            }
            inList.Add(_tmpInOut);
            Logger.Info($"bool={obj}");
        }

        public void PushIn(object obj)
        {
            inList.Add(obj);
    	    Logger.Info($"object obj={obj}"); 
        }

        /// <summary>
        /// Adds the same byte to both lists, so the value is sent and also takes a place in
        /// outList.
        /// </summary>
        public void PushInOut(bool obj)
        {
            byte _tmpInOut = 1;
            if (!obj)
            {
                _tmpInOut = 0;
            }

            inList.Add(_tmpInOut);
            outList.Add(_tmpInOut);
    	    Logger.Info($"bool obj={_tmpInOut}"); 
        }

        public void PushInOut(object obj)
        {
            inList.Add(obj);
            outList.Add(obj);
    	    Logger.Info($"object obj={obj}"); 
        }

        /// <summary>
        /// Adds only to outList, so nothing is sent for this argument.
        /// </summary>
        public void PushOut(bool obj)
        {
            byte _tmpInOut = 1;
            if (!obj)
            {
                _tmpInOut = 0;
            }

            outList.Add(_tmpInOut);
    	    Logger.Info($"bool obj={_tmpInOut}"); 
        }

        public void PushOut(object obj)
        {
            outList.Add(obj);
    	    Logger.Info($"object obj={obj}"); 
        }

        /// <summary>
        /// functionCode is cast to short for both the tag and the call, so a value above 32767
        /// wraps. An async call returns CallAsync's result and leaves outList untouched.
        /// </summary>
        public bool Run(TVServiceAPIConnection IPCConnection, string interfaceName, string methodName, long functionCode, bool asyncCall = false)
        {
            Logger.Debug("Run "+methodName);
            bool ret = false;

            using (Formatter formatter = new Formatter())
            {
                var tagInfo = new TagAttribute((short)functionCode);

                formatter.Serialize(tagInfo, inList);

                using (MessageBuffer buffer = new MessageBuffer())
                {
                    using (MessageBuffer out_buffer = new MessageBuffer()) {
                        buffer.PushConcatenated(formatter.GetInputStream());
                    
                        Logger.Debug($"inList size={inList.Count}, outList.size={outList.Count}");
                        if (asyncCall)
                        {
                            ret = IPCConnection.CallAsync(interfaceName, (short)functionCode, buffer);
                        }
                        else
                        {
                            if ( IPCConnection.Call(interfaceName, (short)functionCode, buffer, out_buffer) == true )
                            {

                                // The array is sized from the reply buffer's full size, and the
                                // whole buffer is read from offset 0 into the formatter.
                                int size = (int)TCMessageBuffer_GetFullBufferSize( out_buffer.Handle );
                                byte[] byteArr = new byte[size];
                                out_buffer.ReadConcatenated( byteArr, size, 0 );
                                formatter.SerOutputStream(byteArr, 0, size);

                                formatter.Deserialize(outList);
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                                Logger.Fatal("IPCConnection.Call false");
                            }
                         }
                     }
                }

                // Returning inside the using block still disposes the formatter after ret is
                // taken.
                return ret;
            }
        }

        /// <summary>
        /// Decodes a received buffer the same way as Run's synchronous path; it returns true in
        /// every case where no exception is thrown.
        /// </summary>
        public bool Load(MessageBuffer buffer)
        {
            using (Formatter formatter = new Formatter())
            {
                int size = (int)TCMessageBuffer_GetFullBufferSize(buffer.Handle);
                byte[] byteArr = new byte[size];
                
                buffer.ReadConcatenated(byteArr, size, 0);
                formatter.SerOutputStream(byteArr, 0, size);
                formatter.Deserialize(outList);
            }
            
            return true;
        }

        public void Destroy()
        {
            Logger.Fatal("call MarshalHelperProxy.Destroy ");
            inList.Clear();
            outList.Clear();
            inList.TrimExcess();
            outList.TrimExcess();
            // After this, any later Push, Run or Load call throws NullReferenceException.
            inList = null;
            outList = null;
        }
    }
}
