using System;
using System.Security.Cryptography;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// This API provides functions for the Channel List, Most Watched Channel and Smart Channel.
    /// </summary>
    public static class ContextAwareManager
    {

        static string smackLabel;
        static string uid;
        static string clientSession;
        static string privilege;
        static bool cynaraInitialised;

       /// <summary>
       /// Loads what CheckSecurityAccess needs: the process security label from /proc and the
       /// caller uid. The flag is set last, so a failed attempt is retried on the next check.
       /// </summary>
       static void InitialiseCynaraCheck()
        {
            try
            {
                int retVal;
                // Any non-zero result means Cynara could not start, and this is reported as an
                // access failure rather than a privilege denial.
                retVal = Cynara.CynaraInitialize(false);
                if (retVal != 0) {                   
                    throw new UnauthorizedAccessException("Unable to Check Access, Try later");
                }

                smackLabel = File.ReadAllText("/proc/self/attr/current");

                uid = Cynara.GetUid();
                cynaraInitialised = true;
            }
            catch (ObjectDisposedException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Throws MethodAccessException naming the privilege unless Cynara answers with exactly 2;
        /// every other result, including errors, counts as a denial.
        /// </summary>
        static void CheckSecurityAccess()
        {
            try
            {
                if (!cynaraInitialised)
                {
                    // Initialisation is lazy, so the label and uid are read only once per process
                    // after a successful start.
                    InitialiseCynaraCheck();
                }
                int retVal;
                retVal = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege);
                if (retVal != 2)
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (ObjectDisposedException e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Runs once, before the first use of the class, so every public member requires the
        /// platform privilege to pass. A failure here surfaces as a TypeInitializationException,
        /// and every later use of the class fails the same way.
        /// </summary>
        static ContextAwareManager()
        {
            // An empty client session is passed to every Cynara check made by this class.
            clientSession = "";
            privilege = "http://tizen.org/privilege/internal/default/platform";
            // Reset here so that the first check initialises Cynara and reads the label before
            // checking.
            cynaraInitialised = false;
            try
            {
                CheckSecurityAccess();
            }
            catch (ObjectDisposedException e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Occurs when the channel changed, or Auto-Tuning is finished.
        /// </summary>
        public static event EventHandler<ChannelChangedEventArgs> ChannelChanged
        {
            // Subscriptions are forwarded to the shared implementation instance, which registers
            // the native callback on the first subscriber only.
            add
            {
                ContextAwareImpl.Instance.ChannelChanged += value;
            }
            remove
            {
                ContextAwareImpl.Instance.ChannelChanged -= value;
            }
        }

        /// <summary>
        /// Initializes the Context aware service.
        /// </summary>
        /// <returns>true on success, otherwise false</returns>
        /// <exception cref="InvalidOperationException">Thrown when the function fails</exception>
        /// <seealso cref="FiniService"/>
        /// <since_tizen> 3 </since_tizen>
        public static bool InitService()
        {
            return ContextAwareImpl.Instance.InitService();
        }

        /// <summary>
        /// Closes the opened Context aware service.
        /// </summary>
        /// <returns>true on success, otherwise false</returns>
        /// <exception cref="InvalidOperationException">Thrown when the function fails</exception>
        /// <seealso cref="InitService"/>
        /// <since_tizen> 3 </since_tizen>
        public static bool FiniService()
        {
            return ContextAwareImpl.Instance.FiniService();
        }

        /// <summary>
        /// Sets the source and the model.
        /// </summary>
        /// <param name="srcType">The source type</param>
        /// <param name="modelType">The model type.</param>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <seealso cref="GetSourceAndModel"/>
        /// <since_tizen> 3 </since_tizen>
        public static bool SetSourceAndModel(ContextAwareSrcType srcType, ContextAwareModelType modelType)
        {
            return ContextAwareImpl.Instance.SetSourceAndModel(srcType, modelType);
        }

        /// <summary>
        /// Gets the source and the model.
        /// </summary>
        /// <param name="srcType">The source type</param>
        /// <param name="modelType">The model type.</param>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <seealso cref="SetSourceAndModel"/>
        /// <since_tizen> 3 </since_tizen>
        public static bool GetSourceAndModel(ref ContextAwareSrcType srcType, ref ContextAwareModelType modelType)
        {
            return ContextAwareImpl.Instance.GetSourceAndModel(ref srcType, ref modelType);
        }

        /// <summary>
        /// Gets the list of the most frequently and recently watched channel.
        /// </summary>
        /// <param name="channelList">Output list for the most watched channel</param>
        /// <param name="elementSize">The number of elements</param>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <since_tizen> 3 </since_tizen>
        public static bool GetChannelList(out string channelList, ref int elementSize)
        {
            return ContextAwareImpl.Instance.GetChannelList(out channelList, ref elementSize);
        }

        /// <summary>
        /// Gets the device's tuned channel information.
        /// </summary>
        /// <param name="channelInfo">Output channel for the current channel.</param>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <since_tizen> 3 </since_tizen>
        public static bool GetCurrentChannelInfo(out string channelInfo)
        {
            return ContextAwareImpl.Instance.GetCurrentChannelInfo(out channelInfo);
        }

        /// <summary>
        /// Removes channel from most watched channel list.
        /// </summary>
        /// <param name="major">The major number of the RF/STB channel to be removed</param>
        /// <param name="minor">The minor number of the RF/STB channel to be removed</param>
        /// <param name="srcExtType">The source type</param>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <since_tizen> 3 </since_tizen>
        public static void RemoveChannelFromList(int major, int minor, ContextAwareSrcExtType srcExtType)
        {
            ContextAwareImpl.Instance.RemoveChannelFromList(major, minor, srcExtType);
        }

        /// <summary>
        /// Removes channel from the most watched channel list with service ID.
        /// </summary>
        /// <param name="major">The major number of the channel to remove</param>
        /// <param name="minor">The minor number of the channel to remove</param>
        /// <param name="serviceID">The service ID of the RF channel to remove</param>
        /// <param name="srcExtType">The source type of the RF</param>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <since_tizen> 3 </since_tizen>
        public static void RemoveChannelFromListWithServiceID(int major, int minor, string serviceID, ContextAwareSrcExtType srcExtType)
        {
            ContextAwareImpl.Instance.RemoveChannelFromListWithServiceID(major, minor, serviceID, srcExtType);
        }

        /// <summary>
        /// Sets first screen status of component ID or json file.
        /// </summary>
        /// <param name="componentId">The component ID</param>
        /// <param name="jsonData">The json data</param>
        /// <exception cref="InvalidOperationException">Thrown when the function fails.</exception>
        /// <since_tizen> 3 </since_tizen>
        public static void SetFirstscreenAction(string componentId, string jsonData)
        {
            ContextAwareImpl.Instance.SetFirstscreenAction(componentId, jsonData);
        }

        /// <summary>
        /// Gets voice guide recommand list.
        /// </summary>
        /// <returns>recommand list on success</returns>
        /// <since_tizen> 3 </since_tizen>
        public static string GetVoiceGuideRecommandList()
        {
            return ContextAwareImpl.Instance.GetVoiceGuideRecommandList();
        }

        /// <summary>
        /// Reset the Context-Aware data (e.g. most watched list, etc)
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static void ResetData()
        {
            ContextAwareImpl.Instance.ResetData();
        }
    }
}
