namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Class to control Download and Install Application
    /// </summary>
    public sealed partial class FSPackageInstaller
    {
        /// <summary>
        /// Interface for install callback
        /// </summary>
        public interface IListener
        {
            /// <summary>
            /// OnInstallEvent
            /// </summary>
            /// <param name="e">Event Type</param>
            /// <param name="progress">progress</param>
            /// <param name="storeId">storeId</param>
            void OnInstallEvent(EventType e, int progress, string storeId);
        }

        /// <summary>
        /// One shared implementation for all instances, counted by stCnt and guarded by stLock.
        /// </summary>
        private static FSPackageInstallerST st = null;
        private static int stCnt = 0;
        private static readonly object stLock = new object();

        /// <summary>
        /// Add Listener
        /// </summary>
        /// <param name="listener">listener</param>
        public void AddListener(IListener listener)
        {
            // Every public member forwards to st, which is set only while at least one instance
            // exists.
            st.AddListener(listener);
        }

        /// <summary>
        /// Remove Listener
        /// </summary>
        /// <param name="listener">listener</param>
        public void RemoveListener(IListener listener)
        {
            st.RemoveListener(listener);
        }

        /// <summary>
        /// IsInstalled
        /// </summary>
        /// <param name="storeId">storeId from video info</param>
        /// <returns>True if installed</returns>
        public bool IsInstalled(string storeId)
        {
            FSLogger.Debug("IsInstalled : " + storeId);
            return st.IsInstalled(storeId);
        }

        /// <summary>
        /// Install an application
        /// </summary>
        /// <param name="storeId">storeId from video info</param>
        public void Install(string storeId)
        {
            FSLogger.Debug("Install : " + storeId);
            st.Install(storeId);
        }

        /// <summary>
        /// Event types for install callback
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// Success
            /// </summary>
            Success,

            /// <summary>
            /// InProgress
            /// </summary>
            InProgress,

            /// <summary>
            /// Failed
            /// </summary>
            Failed,

            /// <summary>
            /// Downloading
            /// </summary>
            Downloading
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <returns></returns>
        public FSPackageInstaller()
        {
            lock (stLock)
            {
                // The first instance creates the shared implementation; later instances reuse it
                // along with its listeners.
                if (stCnt == 0)
                {
                    st = new FSPackageInstallerST();
                }
                stCnt++;
            }
        }

        /// <summary>
        /// destructor
        /// </summary>
        /// <returns></returns>
        ~FSPackageInstaller()
        {
            lock (stLock)
            {
                // Runs on the finalizer thread. When the last instance is collected the shared
                // implementation and its listeners are dropped, and the next constructor starts
                // with an empty listener list.
                stCnt--;
                if (stCnt == 0)
                {
                    st = null;
                }
            }
        }
    }
}
