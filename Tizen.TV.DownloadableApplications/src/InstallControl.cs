using System;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// Request of an install, update, uninstall or monitor: the app id and how to read it, the
    /// package to install from and the user data given back on the callback.
    /// </summary>
    public class InstallControl
    {
        /// <summary>
        /// How Id is read
        /// </summary>
        public enum TypeEnum
        {
            /// <summary>
            /// Id is the app (store) id
            /// </summary>
            TypeId,
            /// <summary>
            /// Id is the runtitle
            /// </summary>
            TypeRuntitle
        }

        /// <summary>
        /// App store id or runtitle
        /// </summary>
        public string Id;
        /// <summary>
        /// The type of Id, TypeId = app id, TypeRuntitle = runtitle
        /// </summary>
        public TypeEnum type = TypeEnum.TypeId;
        /// <summary>
        /// The package path; empty downloads from the store, otherwise installs from this package
        /// </summary>
        public string PkgPath = string.Empty;
        /// <summary>
        /// The install path
        /// </summary>
        public string InstallPath = string.Empty;
        /// <summary>
        /// Uninstall by force
        /// </summary>
        public bool IsForced = false;
        /// <summary>
        /// User data given back on the callback
        /// </summary>
        public IntPtr UserData = IntPtr.Zero;

        /// <summary>
        /// Control for an app store id
        /// </summary>
        public InstallControl(string id)
        {
            Id = id;
        }
    }

    /// <summary>
    /// An app being installed
    /// </summary>
    public class InstallingApp
    {
        /// <summary>
        /// Store id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Runtitle
        /// </summary>
        public string Runtitle { get; set; }
    }
}
