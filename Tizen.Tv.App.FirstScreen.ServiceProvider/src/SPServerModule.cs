/*
 * Server side of the FirstScreen exchange. ServerModule listens on the NAME_SERVER port and maps
 * each request's "type" string to a handler. Each handler computes its answer from AppListManager
 * and web app data. It writes that answer as JSON into a file named by the request's "fileName"
 * under FILE_PATH, and the client polls for that file. FileWriter confines the file to that
 * directory and creates it by writing a temp file and renaming it.
 */
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Web;
using IO = System.IO;

namespace Tizen.Tv.App.FirstScreen.ServiceProvider
{
    /// <summary>
    /// Shared query contract implemented by both InfoProvider and ServerModule.
    /// </summary>
    internal interface SPApiBase
    {
        bool IsAvailableAddToHome(string storedId);
        bool IsMaxLauncherItemCount();
    }

    /// <summary>
    /// Handles requests in the Provider role; its constructor must run for the port to exist and be
    /// listening.
    /// </summary>
    public class ServerModule : SPIpcListener, SPApiBase
    {
        public static readonly string NAME_SERVER = "FS/SERVER";
        public static readonly string FILE_PATH =  "/run/user/5001/";
        private delegate bool DelegateFunction(Bundle bundle, Bundle data);
        /// <summary>
        /// Keys are the Define type strings. Adding a new request type means registering a handler
        /// here in the constructor.
        /// </summary>
        private Dictionary<string, DelegateFunction> dicFunction = new Dictionary<string, DelegateFunction>();
        private FSMessagePort messagePort = new FSMessagePort(NAME_SERVER);

        public ServerModule()
        {
            Logger.Debug("");
            dicFunction.Add(Define.API_IS_AVAILABLE, ProcessIsAvailableAddToHome);
            dicFunction.Add(Define.API_IS_MAXLAUNCHER, ProcessIsMaxLauncherItemCount);
            messagePort.RegisterOnMessageReceived(MessageReceivedCallback);
        }

        ~ServerModule()
        {
            messagePort.UnregisterOnMessageReceived(MessageReceivedCallback);
        }

        /// <summary>
        /// Builds a reply Bundle carrying the sender's name, lets the matching handler fill in
        /// "ret", and disposes the bundle when the using block ends. The result reaches the client
        /// through the file written by FileWriter.
        /// </summary>
        public override void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
        {
            // Missing items come back null; a message without a type is ignored.
            e.Message.TryGetItem("fileName", out string fileName);
            e.Message.TryGetItem("sender", out string remoteAppId);
            e.Message.TryGetItem("type", out string type);
            Logger.Debug($"e.Remote.AppId:{e.Remote.AppId}, {fileName}, Sender:{remoteAppId}, type:{type}");
            using (Bundle reply = new Bundle())
            {
                reply.AddItem("receiver", remoteAppId);
                // Types with no registered handler are dropped without any answer, so the client
                // only times out.
                if( type != null && dicFunction.ContainsKey(type) )
                {
                    dicFunction[type].Invoke(reply, e.Message);
                }
            }
        }


        /// <summary>
        /// The bool return only tells the dispatcher that a handler ran. The actual answer goes
        /// into bundle as "ret" and into the result file.
        /// </summary>
        public bool ProcessIsAvailableAddToHome(Bundle bundle, Bundle data)
        {
            Logger.Debug("");
            data.TryGetItem("storedId", out string requestId);
            data.TryGetItem("fileName", out string fileName);
            bool _ret = IsAvailableAddToHome( requestId );
            bundle.AddItem("ret", _ret ? "true" : "false");

            // Serializing a bool gives "true" or "false", which is the text the client searches
            // for.
            string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(_ret);
            FileWriter(fileName, jsonData);
            return true;
        }

        public bool ProcessIsMaxLauncherItemCount(Bundle bundle, Bundle data)
        {
            Logger.Debug("");
            data.TryGetItem("fileName", out string fileName);
            bool _ret = IsMaxLauncherItemCount();
            bundle.AddItem("ret", _ret ? "true" : "false");

            string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(_ret);
            FileWriter(fileName, jsonData);
            return true;
        }

        /// <summary>
        /// Returns false if storedId is already known as a component, or if any existing component
        /// resolves to the same stored id. Otherwise it returns true.
        /// </summary>
        public bool IsAvailableAddToHome(string storedId)
        {
            Logger.Debug("");
            Logger.Debug($"storedId:{storedId}");
            AppListManager appListManager = new AppListManager();
            // A direct match on the component list is caught here before the slower per-component
            // lookup.
            if( appListManager.CheckComponent(storedId) == true)
            {
                return false;
            }

            List<string> ids = appListManager.Components();
            foreach( string id in ids)
            {
                // Each component id is split to get the sid part, which GetStoredId turns into a
                // stored id that is compared with the request.
                Component.SeperateComponentID(id, out string componentType, out string sid);
                string _sid = "";
                Singleton<WebAppCommon>.GetInstance().GetStoredId(sid, ref _sid);
                if ( _sid == storedId )
                {
                    Logger.Debug($"sid:{_sid} / storedId:{storedId}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True once the launcher count reaches the limit; for example, a count equal to MAX_TILE
        /// already returns true.
        /// </summary>
        public bool IsMaxLauncherItemCount()
        {
            bool ret = false;
            Logger.Debug("");
            AppListManager appListManager = new AppListManager();
            int iCount = 0;
            appListManager.GetLauncherComponenetCount(ref iCount);
            if (iCount >= AppListManager.MAX_TILE)
            {
                ret = true;
            }
            Logger.Debug($"count:{iCount}, ret:{ret}");
            return ret;
        }

        /// <summary>
        /// Writes data to FILE_PATH + fileName only if the resolved path stays strictly inside
        /// FILE_PATH.
        /// </summary>
        public void FileWriter(string fileName, string data)
        {
            // The base gets a trailing separator so the prefix check cannot accept a sibling
            // directory whose name only starts with the same text.
            string basePath = IO.Path.GetFullPath(FILE_PATH);
            if (!basePath.EndsWith(IO.Path.DirectorySeparatorChar.ToString(), System.StringComparison.Ordinal))
            {
                basePath += IO.Path.DirectorySeparatorChar;
            }
            string path = IO.Path.GetFullPath(FILE_PATH + fileName);
            // A fileName such as "../x" resolves outside the base and is rejected. A null or empty
            // fileName resolves to the base itself, which is no longer than basePath, and is
            // rejected too.
            if (path.Length <= basePath.Length || !path.StartsWith(basePath, System.StringComparison.Ordinal))
            {
                Logger.Error($"invalid file name : {fileName}");
                return;
            }
            Logger.Debug($"file path : {path}");

            // Delete File
            IO.FileInfo fileInfo = new IO.FileInfo(path);
            // Removes any earlier result with this name so the rename below has a free target.
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            // File Writer
            string tempPath = path + ".temp";
            // A leftover temp file from an earlier write is deleted so the new data does not mix
            // with old bytes.
            IO.FileInfo tempFileInfo = new IO.FileInfo(tempPath);
            if (tempFileInfo.Exists)
            {
                tempFileInfo.Delete();
            }
            // Data goes into the temp file first and is renamed afterwards, so a client polling
            // for the final name does not find a half-written file.
            using (IO.Stream fs = tempFileInfo.Open(IO.FileMode.OpenOrCreate))
            {
                using (IO.StreamWriter sw = new IO.StreamWriter(fs))
                {
                    sw.Write(data);
                }
            }

            // Rename
            IO.File.Move( tempPath, path );

            if (tempFileInfo.Exists)
            {
                tempFileInfo.Delete();
            }

        }

    }
}
