using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// TV functions of the application window: key grabs through the native key router, ignoring
    /// and receiving all keys, and the window's resource ID and native handle.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public static class TVWindow
    {
        private static readonly object locker = new object();
        private static bool keyRouterInitialized = false;

        /// <summary>
        /// Grabs one key in the given mode.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="keyName">The key name</param>
        /// <param name="mode">The grab mode</param>
        public static void GrabKey(this Window window, string keyName, TVKeyGrabModes mode)
        {
            SetKeys(window, new List<KeyValuePair<string, TVKeyGrabModes>> { new KeyValuePair<string, TVKeyGrabModes>(keyName, mode) }, true);
        }

        /// <summary>
        /// Releases one key grabbed in the given mode.
        /// </summary>
        public static void UnGrabKey(this Window window, string keyName, TVKeyGrabModes mode)
        {
            SetKeys(window, new List<KeyValuePair<string, TVKeyGrabModes>> { new KeyValuePair<string, TVKeyGrabModes>(keyName, mode) }, false);
        }

        /// <summary>
        /// Grabs the keys of the list, each in its mode, in one request.
        /// </summary>
        public static void GrabKeyList(this Window window, List<KeyValuePair<string, TVKeyGrabModes>> keyList)
        {
            SetKeys(window, keyList, true);
        }

        /// <summary>
        /// Releases the keys of the list in one request.
        /// </summary>
        public static void UnGrabKeyList(this Window window, List<KeyValuePair<string, TVKeyGrabModes>> keyList)
        {
            SetKeys(window, keyList, false);
        }

        /// <summary>
        /// Stops the window from receiving any key until ReceiveKeyEvent.
        /// </summary>
        public static void IgnoreKeyEvent(this Window window)
        {
            InitKeyRouter(window);
            if (!Interop.KeyRouter.RegisterIgnoreAllKey())
            {
                throw new InvalidOperationException("Failed to IgnoreKeyEvent");
            }
        }

        /// <summary>
        /// Lets the window receive keys again after IgnoreKeyEvent.
        /// </summary>
        public static void ReceiveKeyEvent(this Window window)
        {
            InitKeyRouter(window);
            if (!Interop.KeyRouter.UnRegisterIgnoreAllKey())
            {
                throw new InvalidOperationException("Failed to ReceiveKeyEvent");
            }
        }

        /// <summary>
        /// The resource ID of the window's surface.
        /// </summary>
        public static int GetResourceID(this Window window)
        {
            InitKeyRouter(window);
            return Interop.WindowUtil.GetResourceId(GetWindowHandle(window));
        }

        /// <summary>
        /// The native handle of the window.
        /// </summary>
        public static IntPtr GetWindowHandle(this Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }
            return Window.getCPtr(window).Handle;
        }

        /// <summary>
        /// Builds the key list anew from the given keys and applies it (grab) or withdraws it
        /// (release). A key the router does not accept throws before anything is applied.
        /// </summary>
        private static void SetKeys(Window window, List<KeyValuePair<string, TVKeyGrabModes>> keyList, bool grab)
        {
            if (keyList == null)
            {
                throw new ArgumentNullException(nameof(keyList));
            }
            InitKeyRouter(window);
            lock (locker)
            {
                Interop.KeyRouter.ResetKeyList();
                foreach (var key in keyList)
                {
                    if (!Interop.KeyRouter.AddKey(key.Key, (int)key.Value))
                    {
                        Tizen.Log.Error("TV.NUI", "Failed to add key " + key.Key);
                        throw new InvalidOperationException("Failed to " + (grab ? "GrabKey" : "UnGrabKey") + " addKey, Keyname - " + key.Key + " TVKeyGrabMode - " + key.Value);
                    }
                }
                bool applied = grab ? Interop.KeyRouter.SetKeyList() : Interop.KeyRouter.UnSetKeyList();
                if (!applied)
                {
                    throw new InvalidOperationException("Failed to " + (grab ? "SetKeyList" : "UnSetKeyList"));
                }
            }
        }

        /// <summary>
        /// The window utility and the key router are initialized once, on the first call.
        /// </summary>
        private static void InitKeyRouter(Window window)
        {
            lock (locker)
            {
                if (keyRouterInitialized)
                {
                    return;
                }
                SecurityUtil.CheckPlatFormPrivileges();
                IntPtr handle = GetWindowHandle(window);
                if (handle == IntPtr.Zero)
                {
                    throw new ArgumentNullException("Window handle is invalid!");
                }
                var errorCode = (Interop.WindowUtil.ErrorType)Interop.WindowUtil.InitializeDaliWindow(handle);
                if (errorCode != Interop.WindowUtil.ErrorType.Success)
                {
                    throw new InvalidOperationException("Failed to InitializeDaliWindow , Error type : " + errorCode);
                }
                if (!Interop.KeyRouter.Initialize())
                {
                    throw new InvalidOperationException("Failed to initialize KeyRouter");
                }
                keyRouterInitialized = true;
            }
        }
    }
}
