/*
 * Exposes a native context-aware library to managed code through P/Invoke declarations and a
 * single shared ContextAwareImpl object that forwards each call to them. The string-returning
 * reads turn a null, empty or whitespace result into InvalidOperationException rather than
 * returning false. Channel-change notifications reach managed code through one native callback.
 * That callback is registered when the first managed handler is added and unregistered when the
 * last one is removed, and it raises the private _channelChanged event.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class BridgeAPI
    {
        /// <summary>
        /// Signature the native library uses to call back into managed code. UserData receives
        /// whatever pointer was given at registration, which here is always IntPtr.Zero.
        /// </summary>
        internal delegate void ChannelChangedCallback(Tizen.TV.ContextAware.ContextAwareEventType EventType, string EventData, int EventSize, IntPtr UserData);

        [DllImport(Interop.Libraries.Bridge, EntryPoint = "CS_InitService")]
        internal static extern bool CS_InitService();

        [DllImport(Interop.Libraries.Bridge, EntryPoint = "CS_FiniService")]
        internal static extern bool CS_FiniService();

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern bool CS_SetSourceAndModel(Tizen.TV.ContextAware.ContextAwareSrcType SrcType, Tizen.TV.ContextAware.ContextAwareModelType ModelType);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern bool CS_GetSourceAndModel(ref Tizen.TV.ContextAware.ContextAwareSrcType SrcType, ref Tizen.TV.ContextAware.ContextAwareModelType ModelType);

        /// <summary>
        /// Size is passed by reference, so the native call can overwrite the caller's value along
        /// with returning the list string.
        /// </summary>
        [DllImport(Interop.Libraries.Bridge)]
        internal static extern string CS_GetChannelList(ref int Size);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern string CS_GetCurrentChannelInfo();

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern bool CS_RemoveChannelFromList(int Major, int Minor, Tizen.TV.ContextAware.ContextAwareSrcExtType SrcExtType);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern bool CS_RemoveChannelFromListWithServiceID(int Major, int Minor, string ServiceID, Tizen.TV.ContextAware.ContextAwareSrcExtType SrcExtType);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern bool CS_RegisterChannelCallback(ChannelChangedCallback Callback, IntPtr UserData);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern bool CS_UnRegisterChannelCallback();

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern void CS_SetFirstscreenAction(string componentId, string jsonData);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern string CS_ContextAware_Read(string subjectId, string inputJson);

        [DllImport(Interop.Libraries.Bridge)]
        internal static extern void CS_ContextAware_Write(string subjectId, string inputJson);
    }
}
namespace Tizen.TV.ContextAware
{
    internal class ContextAwareImpl
    {
        /// <summary>
        /// Holds the delegate handed to CS_RegisterChannelCallback, so managed code keeps a
        /// reference to it for as long as this instance is alive.
        /// </summary>
        Interop.BridgeAPI.ChannelChangedCallback _channelChangedCallback = null;

        /// <summary>
        /// Created on the first read of Instance and then reused for every later call.
        /// </summary>
        private static ContextAwareImpl _instance = null;

        internal bool InitService()
        {
            return Interop.BridgeAPI.CS_InitService();
        }

        internal bool FiniService()
        {
            return Interop.BridgeAPI.CS_FiniService();
        }

        internal bool SetSourceAndModel(ContextAwareSrcType srcType, ContextAwareModelType modelType)
        {
            return Interop.BridgeAPI.CS_SetSourceAndModel(srcType, modelType);
        }

        internal bool GetSourceAndModel(ref ContextAwareSrcType srcType, ref ContextAwareModelType modelType)
        {
            return Interop.BridgeAPI.CS_GetSourceAndModel(ref srcType, ref modelType);
        }

        /// <summary>
        /// Returns true whenever it returns at all. A null, empty or whitespace result throws
        /// instead, so callers never see false from here.
        /// </summary>
        internal bool GetChannelList(out string channelList, ref int elementSize)
        {
            string newChannelList = Interop.BridgeAPI.CS_GetChannelList(ref elementSize);

            // For example, a native result of "" or "   " makes IsNullOrWhiteSpace true, and the
            // method throws before channelList is assigned.
            if ((string.IsNullOrWhiteSpace(newChannelList))) {
                throw new InvalidOperationException("error! get most watched channel lists");
            }

            channelList = newChannelList;
            return true;
        }

        internal bool GetCurrentChannelInfo(out string channelInfo)
        {
            string newCurrentChannelInfo = Interop.BridgeAPI.CS_GetCurrentChannelInfo();

            if ((string.IsNullOrWhiteSpace(newCurrentChannelInfo)))
            {
                throw new InvalidOperationException("error! get the current channel info");
            }

            channelInfo = newCurrentChannelInfo;
            return true;
        }

        internal void RemoveChannelFromList(int major, int minor, ContextAwareSrcExtType srcExtType)
        {
            // The native bool result is discarded, so the caller gets no success indication from
            // this method.
            Interop.BridgeAPI.CS_RemoveChannelFromList(major, minor, srcExtType);
        }

        internal void RemoveChannelFromListWithServiceID(int major, int minor, string serviceID, ContextAwareSrcExtType srcExtType)
        {
            Interop.BridgeAPI.CS_RemoveChannelFromListWithServiceID(major, minor, serviceID, srcExtType);
        }

        bool RegisterChannelChangeEvent()
        {
            // The lambda reads _channelChanged each time it is invoked, so handlers added after
            // registration are also called. The sender passed to handlers is null.
            _channelChangedCallback = (EventType, EventData, EventSize, UserData) =>
            {
                if (_channelChanged != null)
                {
                    _channelChanged(null, new ChannelChangedEventArgs(EventType, EventData, EventSize));
                }
            };

            // UserData is zero because the lambda already captures this instance and does not need
            // a context pointer.
            return Interop.BridgeAPI.CS_RegisterChannelCallback(_channelChangedCallback, IntPtr.Zero);

        }
        bool UnRegisterChannelChangeEvent()
        {
            return Interop.BridgeAPI.CS_UnRegisterChannelCallback();
        }

        internal void SetFirstscreenAction(string componentId, string jsonData)
        {
            Interop.BridgeAPI.CS_SetFirstscreenAction(componentId, jsonData);
        }

        internal string GetVoiceGuideRecommandList()
        {
            const string subjectId = "R/VoiceGuide/RecommandList";
            // An empty JSON object is sent as the input for this read.
            string returnJson = "{}";

            string voiceGuide = Interop.BridgeAPI.CS_ContextAware_Read(subjectId, returnJson);
            // Same rule as the channel reads: an unusable string becomes an
            // InvalidOperationException.
            if ((string.IsNullOrWhiteSpace(voiceGuide)))
            {
                throw new InvalidOperationException("error! get voice recommand list");
            }
            return voiceGuide;
        }

        internal void ResetData()
        {
            const string subjectId = "W/ContextAware/ResetData";
            // An empty JSON object is sent as the write payload.
            string inputJson = "{}";
            Interop.BridgeAPI.CS_ContextAware_Write(subjectId, inputJson);
        }

        private event EventHandler<ChannelChangedEventArgs> _channelChanged;

        internal event EventHandler<ChannelChangedEventArgs> ChannelChanged
        {
            add
            {
                // Native registration happens only on the transition from no handlers to one, so
                // the native side holds a single callback however many handlers are attached.
                if (_channelChanged == null)
                {
                    RegisterChannelChangeEvent();
                }
                _channelChanged += value;
            }
            remove
            {
                // The handler is detached first, so the null check below sees the list as it is
                // after removal. Removing a handler while none are attached also reaches
                // UnRegisterChannelChangeEvent.
                _channelChanged -= value;

                if (_channelChanged == null)
                {
                    UnRegisterChannelChangeEvent();
                }
            }
        }

        internal static ContextAwareImpl Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ContextAwareImpl();
                return _instance;
            }
        }

        /// <summary>
        /// A private constructor, so the only way to get an instance is through Instance.
        /// </summary>
        ContextAwareImpl()
        {

        }

        ~ContextAwareImpl()
        {
            // If handlers are still attached when the object is finalized, the native callback is
            // unregistered before the delegate can be collected.
            if (_channelChanged != null)
            {
                UnRegisterChannelChangeEvent();
            }
        }
    }
}
