/*
 * Client side of a request and reply exchange with the FirstScreen server.
 * InfoProvider.GetInstance creates one shared instance whose type fixes its role. In the User
 * role, each query builds a Bundle with a result file name, the client port name and a Define type
 * string, then sends it through ClientModule to the server port. The caller then polls
 * ServerModule.FILE_PATH for that file, reads "true" or "false" from it and deletes it. The
 * listener classes and Wait offer a semaphore-based way to await a message-port reply.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.ServiceProvider;
using IO = System.IO;

namespace Tizen.Tv.App.FirstScreen.ServiceProvider
{
    public class SPIpcListener
    {
        /// <summary>
        /// Starts at zero with a maximum count of ten, so Wait blocks until a callback calls
        /// Release; an eleventh pending Release would throw SemaphoreFullException.
        /// </summary>
        protected Semaphore sem = new Semaphore(0, 10);

        public virtual void MessageReceivedCallback(object sender, MessageReceivedEventArgs e) { }
        /// <summary>
        /// Returns false if no Release arrives within 2000 ms, and true if one does.
        /// </summary>
        public bool Wait()
        {
            return sem.WaitOne(2 * 1000);
        }
    }

    /// <summary>
    /// Wraps the client's own message port and sends requests to the server port in the FirstScreen
    /// package.
    /// </summary>
    public class ClientModule : SPIpcListener
    {
        private delegate void DelegateFunction(ref Bundle bundle, Bundle data);
        private Dictionary<string, DelegateFunction> dicFunction = new Dictionary<string, DelegateFunction>();
        private SPIpcListener handler = null;
        private FSMessagePort messagePort = null;

        public ClientModule()
        {
            // The port is created with a null name; Name() returns whatever name the port reports,
            // and that value goes into each request as "sender".
            messagePort = new FSMessagePort(null);
            messagePort.RegisterOnMessageReceived(MessageReceivedCallback);
        }

        /// <summary>
        /// The finalizer removes the callback registered in the constructor.
        /// </summary>
        ~ClientModule()
        {
            messagePort.UnregisterOnMessageReceived(MessageReceivedCallback);
        }

        public string Name()
        {
            return messagePort.Name;
        }

        /// <summary>
        /// Sending needs the server to have registered its port under ServerModule.NAME_SERVER in
        /// the FirstScreen package.
        /// </summary>
        public void SendToServer(Bundle bundle) {
            Logger.Debug("", "SendToServer");
            Logger.Debug($"PackageName.FIRST_SCREEN:{PackageName.FIRST_SCREEN} / ServerModule.NAME_SERVER:{ServerModule.NAME_SERVER}");
            messagePort.SendMessage(bundle, PackageName.FIRST_SCREEN, ServerModule.NAME_SERVER);
        }

        /// <summary>
        /// Hands every incoming message to the listener held in handler.
        /// </summary>
        public override void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
        {
            handler.MessageReceivedCallback(sender, e);
        }
    }


    /// <summary>
    /// Singleton front end that takes either the server role (Provider) or the client role (User).
    /// </summary>
    public class InfoProvider : SPApiBase
    {
        private static InfoProvider instance = null;
        private static readonly object autolock = new object();
        public enum Type
        {
            Provider,
            User,
        }
        private Type type;
        /// <summary>
        /// Only the first call creates the instance, so its type sets the role. Later calls get
        /// that same instance whatever type they pass.
        /// </summary>
        public static InfoProvider GetInstance(Type type)
        {
            lock (autolock)
            {
                if (instance == null)
                {
                    instance = new InfoProvider(type);
                }
                return instance;
            }
        }
        private ServerModule serverModule = null;
        private ClientModule clientModule = null;

        /// <summary>
        /// Provider builds only a ServerModule and User builds only a ClientModule, so the other
        /// field stays null. Any other enum value throws before type is set.
        /// </summary>
        public InfoProvider(Type type)
        {
            Logger.Debug("");
            if (type == Type.Provider)
            {
                serverModule = new ServerModule();
            }
            else if (type == Type.User)
            {
                clientModule = new ClientModule();
            }else
            {
                throw new Exception($"Unknown Type:{type}");
            }
            this.type = type;
        }

        /// <summary>
        /// Guards the query methods, which use clientModule, which exists only in the User role.
        /// </summary>
        private void CheckUser()
        {
            if (type != Type.User)
            {
                throw new Exception("You are not User");
            }
        }

        private void ThrowTimeout()
        {
            throw new TimeoutException("FirstScreen has no response. This is not error. Please try again later.");
        }

        /// <summary>
        /// Sets ret from the reply's "ret" item, then releases the semaphore to wake a thread
        /// blocked in Wait.
        /// </summary>
        private class ListenerIsAvailableAddTohome : SPIpcListener
        {
            public bool ret = false;
            public override void MessageReceivedCallback(object sender, MessageReceivedEventArgs e) {
                string strRet;
                e.Message.TryGetItem("ret", out  strRet);
                ret = strRet.Contains("true");
                sem.Release();
            }
        }

        /// <summary>
        /// Asks the server whether storedId can be added, then waits up to about two seconds for
        /// the server's result file. It returns false on a timeout as well as on a "false" answer.
        /// </summary>
        public bool IsAvailableAddToHome(string storedId) {
            Logger.Debug("CHECK");
            CheckUser();
            Bundle reqData = new Bundle();
            // The name combines the method name with Logger.CurrentTime(), so requests made at
            // different times look for different files.
            string fileName = $"{nameof(IsAvailableAddToHome)}-{Logger.CurrentTime()}";
            reqData.AddItem("fileName", fileName);
            // Tells the server which port the request came from.
            reqData.AddItem("sender", clientModule.Name());
            reqData.AddItem("type", Define.API_IS_AVAILABLE);
            reqData.AddItem("storedId", storedId);

            clientModule.SendToServer(reqData);

            bool ret = false; 
            Logger.Debug("Check File");
            {
                // 2000 ms budget checked every 100 ms gives at most 20 looks for the file before
                // giving up.
                const int FILE_WATING_TIME = 2000;
                const int DELAY = 100;
                int iTimeout = FILE_WATING_TIME;
                while( iTimeout > 0 )
                {
                    Logger.Debug("A");
                    // The server writes the file under this same path prefix, so both sides must
                    // agree on FILE_PATH.
                    IO.FileInfo fileInfo = new IO.FileInfo(ServerModule.FILE_PATH + fileName);
                    Logger.Debug("A" + fileInfo.Exists);
                    if( fileInfo.Exists )
                    {
                        // ret is true whenever the file text contains "true"; the server writes a
                        // JSON boolean, so the file holds either "true" or "false".
                        using (IO.Stream fs = fileInfo.Open(IO.FileMode.OpenOrCreate)) 
                        {
                            using (IO.StreamReader streamReader = new IO.StreamReader(fs))
                            {
                                string data = streamReader.ReadToEnd();
                                ret = data.Contains("true");
                                Logger.Debug("data:"+data);
                            }
                        }
                        // The file is deleted after reading so it does not pile up in the shared
                        // directory.
                        fileInfo.Delete();
                        break;
                    }
                    Thread.Sleep(DELAY);
                    iTimeout -= DELAY;
                }
                // A found file breaks out before iTimeout is reduced, so this error is logged only
                // when all 20 checks missed the file.
                if( iTimeout <= 0 && ret == false)
                {
                    Logger.Error("C#FS has no response...");
                }
            }

            return ret;
        }

        private class ListnerIsMaxLauncherItemCount : SPIpcListener
        {
            public bool ret = false;
            public override void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
            {
                string strRet;
                e.Message.TryGetItem("ret", out strRet);
                ret = strRet.Contains("true");
                sem.Release();
            }
        }

        /// <summary>
        /// Same request and file-polling exchange as IsAvailableAddToHome, but with no storedId and
        /// with the max-launcher type.
        /// </summary>
        public bool IsMaxLauncherItemCount() {
            Logger.Debug("CHECK");
            CheckUser();
            Bundle reqData = new Bundle();
            string fileName = $"{nameof(IsMaxLauncherItemCount)}-{Logger.CurrentTime()}";
            reqData.AddItem("fileName", fileName);
            reqData.AddItem("sender", clientModule.Name());
            reqData.AddItem("type", Define.API_IS_MAXLAUNCHER);
            clientModule.SendToServer(reqData);

            bool ret = false;
            Logger.Debug("Check File");
            {
                const int FILE_WATING_TIME = 2 * 1000;
                const int DELAY = 100;
                int iTimeout = FILE_WATING_TIME;
                // Polls at 100 ms steps until the result file shows up or the 2000 ms budget runs
                // out.
                while (iTimeout > 0)
                {
                    IO.FileInfo fileInfo = new IO.FileInfo(ServerModule.FILE_PATH + fileName);
                    if (fileInfo.Exists)
                    {
                        using (IO.Stream fs = fileInfo.Open(IO.FileMode.OpenOrCreate))
                        {
                            using (IO.StreamReader streamReader = new IO.StreamReader(fs))
                            {
                                string data = streamReader.ReadToEnd();
                                ret = data.Contains("true");
                                Logger.Debug("data:" + data);
                            }
                        }
                        fileInfo.Delete();
                        break;
                    }
                    Thread.Sleep(DELAY);
                    iTimeout -= DELAY;
                }
                if (iTimeout <= 0 && ret == false)
                {
                    Logger.Error("C#FS has no response...");
                }
            }
            return ret;
        }
    }
}
