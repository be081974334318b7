using System;
using Tizen.Applications;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// ObjectDumper receives object dump requests from the native side and raises ObjectDumpTriggered,
    /// telling whether the request asked for a file ("--file") or not.
    /// </summary>
    internal class ObjectDumper
    {
        private static readonly ObjectDumper instance = new ObjectDumper();
        /// <summary>
        /// Held in a field so the delegate stays alive for as long as native code may call it.
        /// </summary>
        private Interop.Misc.ObjectDumpCallback objectDumperCallback;
        public Action<bool> ObjectDumpTriggered;

        /// <summary>
        /// Gets the instance of the ObjectDumper class.
        /// </summary>
        public static ObjectDumper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The constructor runs once through the static instance, so the native callback is
        /// registered only once.
        /// </summary>
        private ObjectDumper()
        {
            objectDumperCallback = new Interop.Misc.ObjectDumpCallback(NativeObjectDumperCallback);
            Interop.Misc.RegisterNuiObjectdump(objectDumperCallback);
        }

        /// <summary>
        /// CallBack function for handling ObjectDumpTriggered event.
        /// </summary>
        private bool NativeObjectDumperCallback(string data)
        {
            Log.Info("TV.NUI", "NativeObjectDumperCallback is called.");

            char[] delimiters = new char[] { ' ', '\t' };
            // Splitting on spaces and tabs; an empty string yields a single empty entry, which
            // reports false.
            string[] parameters = data.Split(delimiters);
            // Only the first token is checked, with an exact case-sensitive match; other arguments
            // are ignored.
            if (parameters[0] == "--file")
            {
                ObjectDumpTriggered?.Invoke(true);
            }
            else
            {
                ObjectDumpTriggered?.Invoke(false);
            }

            Log.Info("TV.NUI", "NativeObjectDumperCallback is finished.");

            // Always reports success, whether or not a handler is attached.
            return true;
        }
    }
}
