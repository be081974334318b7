/*
 * Reads a serialized object from a memory-mapped file under a named, system-wide mutex. The
 * constructor builds the mutex name from the ID and tries to open a mutex that already exists.
 * ReadData locks that mutex if it was opened, deserializes one object from the file, then unlocks
 * it. Writing is not supported, and the finalizer disposes the mutex if one was opened.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace Tizen.TV.Service.ContentSharing
{
    internal sealed class SharedMemory : ISharedMemory
    {
        private static readonly string Anonymous = null;

        public string GlobalMutexID { get; private set; } = null;
        public string SharedMemoryFilePath { get; private set; } = null;
        public string SharedMemoryID { get; private set; } = null;

        private bool mutexWasCreated = false;
        private bool sharedMemoryCreated = false;
        private MemoryMappedFile sharedMemory = null;
        private Mutex globalMutex = null;

        public SharedMemory(string id, string filepath)
        {
            // With id "abc" this gives Global\{abc}; the doubled braces in the interpolated string
            // emit literal braces.
            GlobalMutexID = $"Global\\{{{id}}}";
            SharedMemoryID = id;
            SharedMemoryFilePath = filepath;
            InitializeMutex();
        }

        private SharedMemory(SharedMemory sharedMemory)
        {
            FSLogger.Debug("Copy Constructor is not allowed!");
        }

        ~SharedMemory()
        {
            FSLogger.Debug("");
            if (mutexWasCreated)
            {
                globalMutex.Dispose();
            }

            if (sharedMemoryCreated)
            {
                sharedMemory.Dispose();
            }
        }

        public bool ReadData<T>(out T data)
        {
            // Locking is skipped when no existing mutex was opened, so reads then run without
            // cross-process exclusion.
            if (mutexWasCreated)
            {
                globalMutex.WaitOne();
            }
            // This is set before the try, so every failure path leaves data as default(T) and
            // returns false.
            data = default(T);
            try
            {
                // The file must already exist (FileMode.Open); a missing file, or content that is
                // not a serialized T, ends up in the catch.
                using (MemoryMappedFile mmf = MemoryMappedFile.CreateFromFile(SharedMemoryFilePath, FileMode.Open))
                {
                    using (var stream = mmf.CreateViewStream())
                    {
                        var formatter = new BinaryFormatter();
                        data = (T)formatter.Deserialize(stream);
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
            }
            finally
            {
                // Release happens only after a matching WaitOne above, so acquire and release stay
                // paired.
                if (mutexWasCreated)
                {
                    globalMutex.ReleaseMutex();
                }
            }

            FSLogger.Error("Fail to ReadData");
            return false;
        }

        public bool WriteData<T>(T data)
        {
            throw new NotSupportedException();
        }

        private void InitializeMutex()
        {
            try
            {
                // TryOpenExisting only opens a mutex that already exists and never creates one, so
                // false here means later reads go unlocked.
                mutexWasCreated = Mutex.TryOpenExisting(GlobalMutexID, out globalMutex);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
            }

            if (mutexWasCreated)
            {
                FSLogger.Debug($"Create Global Mutex: [{GlobalMutexID}]");
            }
            else
            {
                FSLogger.Error($"Cannot create Global Mutex: [{GlobalMutexID}]");
            }
        }
    }
}
