/*
 * Reads a value that another process has placed in a file-backed memory map, guarded by a named
 * system-wide mutex when one already exists. The constructor derives the mutex name from the id
 * and tries to open that mutex. ReadData then takes the mutex, maps the file, deserializes its
 * whole content with a binder that admits only a fixed list of types, and releases the mutex.
 * Writing throws NotSupportedException, so this side only consumes data.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace Tizen.TV.Service.ContentSharing
{
    internal sealed class SharedMemory : ISharedMemory
    {
        private static readonly string Anonymous = null;

        public string GlobalMutexID { get; private set; } = null;
        public string SharedMemoryFilePath { get; private set; } = null;
        public string SharedMemoryID { get; private set; } = null;

        /// <summary>
        /// True only when an existing mutex was opened; it decides whether reads lock at all.
        /// </summary>
        private bool mutexWasCreated = false;
        private bool sharedMemoryCreated = false;
        private MemoryMappedFile sharedMemory = null;
        private Mutex globalMutex = null;

        public SharedMemory(string id, string filepath)
        {
            // For id "abc" the name is Global\{abc}; the doubled braces emit literal braces around
            // the id.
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
            // Without an opened mutex, the read runs unlocked.
            if (mutexWasCreated)
            {
                globalMutex.WaitOne();
            }
            data = default(T);
            try
            {
                // FileMode.Open requires the file to exist, so a missing file throws, ends in the
                // catch, and the method returns false.
                using (MemoryMappedFile mmf = MemoryMappedFile.CreateFromFile(SharedMemoryFilePath, FileMode.Open))
                {
                    using (var stream = mmf.CreateViewStream())
                    {
                        var formatter = new BinaryFormatter { Binder = new MessageBinder() };
                        // If the stored object is not a T, the cast throws InvalidCastException,
                        // which is also caught, and data keeps its default.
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
                // The finally also runs after the return inside try, so the mutex is released on
                // success and on failure alike.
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

        /// <summary>
        /// Lets the formatter build only what the framework writes: request results, provider events and the
        /// provider list, with the types they hold.
        /// </summary>
        private sealed class MessageBinder : SerializationBinder
        {
            private static readonly Type[] Types =
            {
                typeof(RequestDoneEventArgs), typeof(RequestType), typeof(List<string>), typeof(Dictionary<string, List<string>>),
                typeof(KeyValuePair<string, List<string>>), typeof(ContentProviderEventArgs), typeof(ContentProviderEventType),
                typeof(Dictionary<string, string>), typeof(KeyValuePair<string, string>), typeof(ResponseInfo), typeof(ErrorType),
                typeof(List<ContentProviderInfo>), typeof(ContentProviderInfo),
                // The comparer a string-keyed dictionary is written with.
                Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[[System.String]]"),
            };

            /// <summary>
            /// Resolves the written assembly-qualified name, then rejects any type not in Types by
            /// throwing SerializationException, which stops deserialization and makes ReadData
            /// return false.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType($"{typeName}, {assemblyName}");
                if (Array.IndexOf(Types, type) < 0)
                {
                    throw new SerializationException($"Type not written by the framework: {typeName}");
                }

                return type;
            }
        }

        private void InitializeMutex()
        {
            try
            {
                // TryOpenExisting only opens a mutex that some other process made and never
                // creates one, so the flag really means the mutex was opened.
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
                // This only logs; the object stays usable, and its reads go unguarded.
                FSLogger.Error($"Cannot create Global Mutex: [{GlobalMutexID}]");
            }
        }
    }
}
