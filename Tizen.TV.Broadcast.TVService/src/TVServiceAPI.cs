/*
 * Serves as the single entry point that hands out the broadcast control objects, all sharing one
 * native IPC connection. Instance() lazily builds one TVServiceAPI through the nested holder class
 * and runs a privilege check on every call. Each Create method passes the shared connection to its
 * bridge's InitTVSConnection and then returns that bridge's Instance. Screen-scoped methods also
 * wrap the profile and screen id in a TVSHandle. The finalizer clears the signal callback and
 * destroys the connection.
 */
using System;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Bridges = Tizen.TV.Broadcast.TVService.API.Bridges;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;

namespace Tizen.TV.Broadcast.TVService
{
    public class TVServiceAPI
    {
        /// <summary>
        /// The one connection handed to every bridge. It is set to null once the finalizer has
        /// destroyed it.
        /// </summary>
        private TVServiceAPIConnection pTVSConnection;
        /// <summary>
        /// Checked on every call to Instance(), not only when the singleton is first built.
        /// </summary>
        private Privilege privilege = new Privilege();

        internal TVServiceAPI()
        {
            // These two names identify the signal interface and object that the native connection
            // is created for.
            string signalInterfaceName = "com.quavilor.TVService.SignalIFace";
            string signalObjectName = "/com/quavilor/TVService/SignalObject";

            // The third argument sets up the native connection with the main loop.
            pTVSConnection = new TVServiceAPIConnection(signalInterfaceName, signalObjectName, true);
        }

        /// <summary>
        /// Runs once, when the singleton is collected. The signal callback is unset before the
        /// connection it was registered through is destroyed.
        /// </summary>
        ~TVServiceAPI()
        {
            Bridges. SignalSubscriber.UnsetCallback();
            if (pTVSConnection != null)
            {
                Logger.Fatal("pTVSConnection.Destroy(), release the connection");
                pTVSConnection.Destroy();
                pTVSConnection=null;
            }
        }

        /// <summary>
        /// The runtime runs this holder's type initializer once, so only one TVServiceAPI is ever
        /// constructed, and the construction is deferred until Nested is touched.
        /// </summary>
        private class Nested
        {
            internal static readonly TVServiceAPI instance = new TVServiceAPI();
        }

        public static TVServiceAPI Instance()
        {
            // Reading Nested.instance to reach its privilege field builds the singleton first, so
            // on the first call the constructor runs before Check.
            Nested.instance.privilege.Check();

            return Nested.instance;
        }

        public IServiceNavigation CreateServiceNavigation(Profile profileId, UInt16 subId)
        {
            Logger.Debug("Create ServiceNavigation profileId=" + profileId + ", subid=" + subId);
            // The bridge receives the shared connection before its Instance is requested.
            Bridges. ServiceNavigation.InitTVSConnection(pTVSConnection);
            Logger.Debug("return ServiceNavigation.Instance(profileId, subId);");
            return Bridges. ServiceNavigation.Instance(profileId, subId);
        }

        public IServiceGuide CreateServiceGuide()
        {
            Logger.Debug("Create ServiceGuide");
            Bridges. ServiceGuide.InitTVSConnection(pTVSConnection);
            Logger.Debug("return ServiceGuide.Instance();");
            return Bridges. ServiceGuide.Instance();
        }

        public ISourceControl CreateSourceControl(Profile profileId, UInt16 subId)
        {
            Logger.Debug("Create SourceControl profileId=" + profileId + ", subid=" + subId);
            Bridges. SourceControl.InitTVSConnection(pTVSConnection);
            Logger.Debug("return SourceControl.Instance();");
            return Bridges. SourceControl.Instance(profileId, subId);
        }

        public IService CreateService()
        {
            Logger.Debug("Create Service");
            Bridges. Service.InitTVSConnection(pTVSConnection);
            Logger.Debug("return Service.Instance();");
            return Bridges. Service.Instance();
        }

        public IUtil CreateUtil()
        {
            Logger.Debug("Create Util");
            Bridges. Util.InitTVSConnection(pTVSConnection);
            return Bridges. Util.Instance();
        }

        public ISignalSubscriber CreateSignalSubscriber(SignalCallbackObject callbackobj)
        {
            Logger.Debug("Create SignalSubscriber");
            Bridges. SignalSubscriber.InitTVSConnection(pTVSConnection);
            // The callback object goes to the bridge before the subscriber is returned.
            Bridges. SignalSubscriber.SetCallback(callbackobj);
            return Bridges. SignalSubscriber.Instance();
        }

        public IVideoControl CreateVideoControl(Profile profileId, UInt16 screenId)
        {
            Logger.Debug("Create VideoControl profileId=" + profileId + ", screenId=" + screenId);
            Bridges. VideoControl.InitTVSConnection(pTVSConnection);
            // The connection's match-rule methods read profileId and subId from a handle of this
            // type.
            TVSHandle tvsHandle = new TVSHandle(profileId, screenId);
            return Bridges. VideoControl.Instance(tvsHandle);
        }

        public IReferenceCount CreateReferenceCount(Profile profileId, UInt16 screenId)
        {
            Logger.Debug("Create ReferenceCount profileId=" + profileId + ", screenId=" + screenId);
            Bridges. ReferenceCount.InitTVSConnection(pTVSConnection);
            TVSHandle tvsHandle = new TVSHandle(profileId, screenId);
            return Bridges. ReferenceCount.Instance(tvsHandle);
        }

        public IAVControl CreateAVControl(Profile profileId, UInt16 screenId)
        {
            Logger.Debug("Create AVControl profileId=" + profileId + ", screenId=" + screenId);
            Bridges. AVControl.InitTVSConnection(pTVSConnection);
            TVSHandle tvsHandle = new TVSHandle(profileId, screenId);
            return Bridges. AVControl.Instance(tvsHandle);
        }

        public IDataControl CreateDataControl(Profile profileId, UInt16 screenId)
        {
            Logger.Debug("Create DataControl profileId=" + profileId + ", screenId=" + screenId);
            Bridges. DataControl.InitTVSConnection(pTVSConnection);
            TVSHandle tvsHandle = new TVSHandle(profileId, screenId);
            return Bridges. DataControl.Instance(tvsHandle);
        }

        public IServiceOperatorSpecControl CreateServiceOperatorSpecControl()
        {
            Logger.Debug("Create ServiceOperatorSpecControl");
            Bridges. ServiceOperatorSpecControl.InitTVSConnection(pTVSConnection);
            return Bridges. ServiceOperatorSpecControl.Instance();
        }

        public IServiceDataAux CreateServiceDataAux(Profile profileId, UInt16 screenId)
        {
            Logger.Debug("Create ServiceDataAux profileId=" + profileId + ", screenId=" + screenId);
            Bridges. ServiceDataAux.InitTVSConnection(pTVSConnection);
            TVSHandle tvsHandle = new TVSHandle(profileId, screenId);
            return Bridges. ServiceDataAux.Instance(tvsHandle);
        }

        public IServiceDataUtility CreateServiceDataUtility(Profile profileId, UInt16 screenId)
        {
            Logger.Debug("Create ServiceDataUtility profileId=" + profileId + ", screenId=" + screenId);
            TVSHandle tvsHandle = new TVSHandle(profileId, screenId);
            // Unlike its siblings, this method hands no connection to the bridge; it only builds
            // the handle and returns the bridge instance.
            return Bridges. ServiceDataUtility.Instance(tvsHandle);
        }

    }
}
