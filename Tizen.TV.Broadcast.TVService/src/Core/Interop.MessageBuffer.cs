/*
 * Holds a native message buffer handle and forwards push, write, read and size calls to it through
 * P/Invoke. The default constructor creates a buffer, and Dispose, Close or the finalizer destroys
 * it once. The constructor taking a handle wraps an existing buffer without taking ownership.
 */
using System;
using System.Runtime.InteropServices;
using pkgNativeHandle = System.IntPtr;
using Deserializer = Tizen.TV.Broadcast.TVService.Core.Deserializer;

namespace Tizen.TV.Broadcast.TVService.Core
{
    internal class MessageBuffer: IDisposable
    {
        /// <summary>
        /// Set to zero once destroyed; later calls pass a zero handle to the native library.
        /// </summary>
        private pkgNativeHandle handle = new IntPtr();
        public pkgNativeHandle Handle => handle;

        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_Create")]
        private static extern pkgNativeHandle TCMessageBuffer_Create();

        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_Destroy")]
        private static extern void TCMessageBuffer_Destroy( pkgNativeHandle handle);

        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_PushConcatenated")]
        public static extern bool TCMessageBuffer_PushConcatenated( pkgNativeHandle handle, uint sizeOfData, byte[] pData);

        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_WriteConcatenated")]
        public static extern bool TCMessageBuffer_WriteConcatenated( pkgNativeHandle handle, uint sizeOfData, byte[] pData, int offset);
        
        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_ReadConcatenated")]
        public static extern void TCMessageBuffer_ReadConcatenated( pkgNativeHandle handle, uint sizeOfData, byte[] pData, int offset);

        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_GetFullBufferSize")]
        public static extern uint  TCMessageBuffer_GetFullBufferSize( pkgNativeHandle handle);

        [DllImport("/usr/lib/libtvs-api.so", EntryPoint = "TCMessageBuffer_Print")]
        public static extern uint TCMessageBuffer_Print( pkgNativeHandle handle);

        private bool disposed = false;

        public MessageBuffer()
        {
            handle = TCMessageBuffer_Create(); 
        }

        /// <summary>
        /// Marks the object as disposed at once, so Dispose and the finalizer never destroy a
        /// handle made elsewhere; its owner must release it.
        /// </summary>
        public MessageBuffer(IntPtr InputHandle)
        {
            handle = InputHandle;
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Close()
        {
            Dispose();
        }

        ~MessageBuffer()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            Logger.Fatal("calling MessageBuffer.Destroy");
            // The flag makes destruction happen once: the native buffer is destroyed and the
            // handle zeroed, so a second Dispose, Close or the finalizer only logs.
            if (!disposed)
            {
                if (disposing)
                {
                    // NOTHING TO DO
                }

                if (IntPtr.Zero != handle)
                {
                    TCMessageBuffer_Destroy(handle);
                    handle = IntPtr.Zero;
                }

                disposed = true;
            }
        }

        public void PushConcatenated(byte[] buffer)
        {
            // Sends the whole array, with its length as the size.
            TCMessageBuffer_PushConcatenated( handle, (uint)buffer.Length, buffer);
        }

        public void ReadConcatenated( byte[] buffer, int size, int offset)
        {
            // Unlike the push and write calls, the byte count comes from size rather than from the
            // array length.
            TCMessageBuffer_ReadConcatenated( handle, (uint)size, buffer, offset);
        }

        public void WriteConcatenated(byte[] buffer, int offset)
        {
            // Writes the whole array at offset, with its length as the size.
            TCMessageBuffer_WriteConcatenated( handle, (uint)buffer.Length, buffer, offset);
        }

        public uint GetFullBufferSize()
        {
            return TCMessageBuffer_GetFullBufferSize(handle);
        }
   
    }
}
